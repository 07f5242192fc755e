/*
 * Runs the mod's code outside the game. StartUp runs the marked class constructors of the mod's
 * assembly, and it must come first. Main then sends a bullet impact at a pawn, at a thing with
 * steel as its stuff and at a plain thing, and then downs and kills that pawn with bullet damage.
 * Bullet carries the extension that holds a pawn impact sound and a fatal one, and the tests share
 * both Bullet and StartUp.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using EnhancedCombatSounds;
using RimWorld;
using Verse;

public static class Program
{
    /// <summary>
    /// The Bullet impact sound type as Patches/ extends it.
    /// </summary>
    public static readonly ImpactSoundTypeDef Bullet = new ImpactSoundTypeDef
    {
        modExtensions = new List<DefModExtension>
        {
            new ImpactSoundTypeDefExtension
            {
                pawnImpactSound = new SoundDef { defName = "ECS_PawnImpact" },
                pawnFatalImpactSound = new SoundDef { defName = "ECS_PawnFatalImpact" }
            }
        }
    };

    /// <summary>
    /// Runs, as the game does, the class constructor of each [StaticConstructorOnStartup] type of the mod.
    /// </summary>
    public static void StartUp()
    {
        foreach (Type type in typeof(ImpactSoundTypeDefExtension).Assembly.GetTypes())
        {
            // The false argument ignores inherited attributes, so a type runs only when it carries
            // the marker itself.
            if (type.IsDefined(typeof(StaticConstructorOnStartup), false))
            {
                // The runtime runs a static constructor at most once, so calling StartUp again, as
                // each test does, repeats nothing.
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }
        }
    }

    private static void Main()
    {
        StartUp();
        var pawn = new Pawn { Position = new IntVec3 { x = 3, z = 4 }, Map = new Map() };
        var steel = new ThingDef { stuffProps = new StuffProperties { soundImpactStuff = new SoundDef { defName = "BulletImpact_Metal" } } };
        // There are three targets: the pawn, a thing whose stuff gives a steel impact sound, and a
        // thing with neither stuff nor a default sound.
        foreach (Thing thing in new[] { pawn, new Thing { def = new ThingDef(), Stuff = steel }, new Thing { def = new ThingDef() } })
        {
            ImpactSoundUtility.PlayImpactSound(thing, Bullet, pawn.Map);
        }

        // One damage serves both calls, and its impact type is the extended Bullet.
        var dinfo = new DamageInfo { Def = new DamageDef { impactSoundType = Bullet } };
        new Pawn_HealthTracker(pawn).MakeDowned(dinfo);
        pawn.Kill(dinfo);
    }
}
