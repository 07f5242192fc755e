// A stand-in for the game: only the members that the mod, example and tests call.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Verse;

namespace Verse
{
    public class StaticConstructorOnStartup : Attribute
    {
    }

    public class Def
    {
        public string defName;
        public List<DefModExtension> modExtensions;

        public bool HasModExtension<T>() where T : DefModExtension => GetModExtension<T>() != null;

        public T GetModExtension<T>() where T : DefModExtension => (T)modExtensions?.Find(e => e is T);
    }

    public class DefModExtension
    {
    }

    public class SoundDef : Def
    {
    }

    public class ImpactSoundTypeDef : Def
    {
        public bool playOnlyIfHitPawn;
    }

    public class DamageDef : Def
    {
        public ImpactSoundTypeDef impactSoundType;
    }

    public struct DamageInfo
    {
        public DamageDef Def;
    }

    public class StuffProperties
    {
        public SoundDef soundImpactStuff;
    }

    public class ThingDef : Def
    {
        public StuffProperties stuffProps;
        public SoundDef soundImpactDefault;
    }

    public interface IThingHolder
    {
    }

    public class Pawn_ApparelTracker : IThingHolder
    {
    }

    public class Map
    {
    }

    public struct IntVec3
    {
        public int x, y, z;

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct TargetInfo
    {
        public IntVec3 Cell;
        public Map Map;

        public TargetInfo(IntVec3 cell, Map map) => (Cell, Map) = (cell, map);
    }

    public class Thing
    {
        public ThingDef def;
        public ThingDef Stuff;
        public IThingHolder ParentHolder;
        public IntVec3 Position;
        public Map Map;

        public IntVec3 PositionHeld => Position;

        public Map MapHeld => Map;
    }

    public class Pawn : Thing
    {
        public bool Dead;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Kill(DamageInfo? dinfo) => Dead = true;
    }

    public class Pawn_HealthTracker
    {
        private Pawn pawn;

        public Pawn_HealthTracker(Pawn pawn) => this.pawn = pawn;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MakeDowned(DamageInfo? dinfo)
        {
        }
    }

    public static class Log
    {
        public static void Warning(string text) => Console.WriteLine("Warning: " + text);
    }
}

namespace Verse.Sound
{
    public struct SoundInfo
    {
        public TargetInfo Target;

        public static SoundInfo InMap(TargetInfo target) => new SoundInfo { Target = target };

        public static implicit operator SoundInfo(TargetInfo target) => InMap(target);
    }

    public static class SoundStarter
    {
        public static void PlayOneShot(this SoundDef soundDef, SoundInfo info) =>
            Console.WriteLine($"{soundDef.defName} at {info.Target.Cell}" + (info.Target.Map == null ? " with no map" : ""));

        /// <summary>
        /// This stub checks only for null, while the game also treats a sound def marked undefined
        /// as missing.
        /// </summary>
        public static bool NullOrUndefined(this SoundDef soundDef) => soundDef == null;
    }
}

namespace RimWorld
{
    public static class SoundDefOf
    {
        public static SoundDef BulletImpact_Ground = new SoundDef { defName = "BulletImpact_Ground" };
    }

    public static class ImpactSoundUtility
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void PlayImpactSound(Thing hitThing, ImpactSoundTypeDef ist, Map map) =>
            Console.WriteLine("The game's own impact sound ran.");
    }
}
