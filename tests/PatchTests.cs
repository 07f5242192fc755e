/*
 * Checks what sound is played for a hit, a downing and a kill by reading the text written to the
 * console. xUnit makes a new instance for each test, so the constructor runs StartUp and points
 * Console at a fresh StringWriter before every test body. Each assert compares the whole captured
 * text, so a single extra line fails the test. Hit fires an impact on the shared pawn's map, using
 * Bullet unless another impact type is given.
 */
using System;
using System.IO;
using RimWorld;
using Verse;
using Xunit;

public class PatchTests
{
    private static readonly DamageInfo dinfo = new DamageInfo { Def = new DamageDef { impactSoundType = Program.Bullet } };
    private readonly StringWriter output = new StringWriter();
    private readonly Pawn pawn = new Pawn { def = new ThingDef(), Position = new IntVec3 { x = 3, z = 4 }, Map = new Map() };

    public PatchTests()
    {
        Program.StartUp();
        Console.SetOut(output);
    }

    private void Hit(Thing hitThing, ImpactSoundTypeDef ist = null) =>
        ImpactSoundUtility.PlayImpactSound(hitThing, ist ?? Program.Bullet, pawn.Map);

    [Fact]
    public void PawnHitPlaysExtensionPawnSound()
    {
        Hit(pawn);
        // The pawn's cell, with x 3 and z 4, prints as (3, 0, 4) because y stays 0.
        Assert.Equal("ECS_PawnImpact at (3, 0, 4)\n", output.ToString());
    }

    [Fact]
    public void DownedPlaysFatalSoundAtPawn()
    {
        new Pawn_HealthTracker(pawn).MakeDowned(dinfo);
        Assert.Equal("ECS_PawnFatalImpact at (3, 0, 4)\n", output.ToString());
    }

    [Fact]
    public void KillPlaysFatalSoundAtPawnAndKills()
    {
        pawn.Kill(dinfo);
        Assert.Equal("ECS_PawnFatalImpact at (3, 0, 4)\n", output.ToString());
        Assert.True(pawn.Dead);
    }

    [Fact]
    public void ImpactPlaysNothingWhereTheRulesSaySo()
    {
        ImpactSoundUtility.PlayImpactSound(pawn, null, pawn.Map);
        Hit(new Thing { def = new ThingDef() }, new ImpactSoundTypeDef { playOnlyIfHitPawn = true });
        Hit(new Thing { def = new ThingDef(), ParentHolder = new Pawn_ApparelTracker() });
        Hit(pawn, new ImpactSoundTypeDef());
        ImpactSoundUtility.PlayImpactSound(pawn, Program.Bullet, null);
        // Of the five calls, only the one with a null map is expected to write anything. The null
        // type, the pawn-only type on a plain thing, the worn apparel and the type without the
        // extension must all stay silent.
        Assert.Equal("Warning: Can't play impact sound because map is null.\n", output.ToString());
    }

    [Fact]
    public void ImpactPicksStuffThenExtensionThenDefaultThenGroundSound()
    {
        Hit(new Pawn { Stuff = new ThingDef { stuffProps = new StuffProperties { soundImpactStuff = new SoundDef { defName = "Steel" } } } });
        Hit(new Thing { def = new ThingDef { soundImpactDefault = new SoundDef { defName = "Wood" } } });
        Hit(new Thing { def = new ThingDef() });
        Hit(new Pawn { def = new ThingDef { soundImpactDefault = new SoundDef { defName = "Flesh" } } }, new ImpactSoundTypeDef());
        // These things keep the default cell (0, 0, 0). The last hit expects a pawn, under a type
        // without the extension, to fall back to its def's default sound.
        Assert.Equal("Steel at (0, 0, 0)\nWood at (0, 0, 0)\nBulletImpact_Ground at (0, 0, 0)\nFlesh at (0, 0, 0)\n", output.ToString());
    }
}
