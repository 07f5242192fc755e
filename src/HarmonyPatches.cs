/*
 * Replaces the game's impact sound playback and adds sounds for when a pawn is downed or killed,
 * with all patches applied once at startup. An impact sound is taken from the hit thing's stuff
 * first, then from the damage type's extension if a pawn was hit, then from the thing's default.
 * Downing and killing both play the extension's fatal sound at the pawn's held position, and only
 * when the damage's impact type carries that extension.
 */
using HarmonyLib;
using RimWorld;
using Verse;
using Verse.Sound;

namespace EnhancedCombatSounds
{
    [StaticConstructorOnStartup]
    static class HarmonyPatches
    {
        static HarmonyPatches()
        {
            // PatchAll applies every [HarmonyPatch] class in this assembly, and the
            // StaticConstructorOnStartup attribute makes this constructor run when the game
            // starts.
            new Harmony("fenneren.EnhancedCombatSounds").PatchAll();
        }

        [HarmonyPatch(typeof(ImpactSoundUtility), "PlayImpactSound")]
        private class PatchImpactSounds
        {
            /// <summary>
            /// Returning false makes Harmony skip the original method, and every path here returns
            /// false, so the original never runs.
            /// </summary>
            private static bool Prefix(Thing hitThing, ImpactSoundTypeDef ist, Map map)
            {
                if (ist == null)
                {
                    return false;
                }

                if (ist.playOnlyIfHitPawn && !(hitThing is Pawn))
                {
                    return false;
                }

                if (map == null)
                {
                    Log.Warning("Can't play impact sound because map is null.");
                    return false;
                }

                SoundDef soundDef;
                // Things made from stuff always use their material's impact sound, so the
                // pawn-specific sound is only considered for things without stuff.
                if (hitThing.Stuff != null)
                {
                    soundDef = hitThing.Stuff.stuffProps.soundImpactStuff;
                }
                else
                {
                    // The extension's pawn sound is used only when the hit thing is a pawn;
                    // anything else falls back to its def's default impact sound.
                    if (ist.HasModExtension<ImpactSoundTypeDefExtension>() && hitThing is Pawn)
                    {
                        soundDef = ist.GetModExtension<ImpactSoundTypeDefExtension>().pawnImpactSound;
                    } else
                    {
                        soundDef = hitThing.def.soundImpactDefault;
                    }
                }

                // Missing or undefined sounds fall back to the ground bullet sound, which is
                // played only for things that are neither pawns nor worn by one.
                if (soundDef.NullOrUndefined())
                {
                    /* bullet impact sound */
                    soundDef = SoundDefOf.BulletImpact_Ground;

                    if (!(hitThing is Pawn) && !(hitThing.ParentHolder is Pawn_ApparelTracker))
                    {
                        soundDef.PlayOneShot(new TargetInfo(hitThing.PositionHeld, map));
                    }
                } else
                {
                    soundDef.PlayOneShot(new TargetInfo(hitThing.PositionHeld, map));
                }

                return false;
            }
        }

        [HarmonyPatch(typeof(Pawn_HealthTracker), "MakeDowned")]
        public static class PatchDownSounds
        {
            /// <summary>
            /// This is a postfix, so it runs after the pawn has been downed; the pawn comes from
            /// the tracker's private field, read through Traverse.
            /// </summary>
            private static void Postfix(Pawn_HealthTracker __instance, DamageInfo? dinfo)
            {
                if (dinfo.HasValue && dinfo.Value.Def.impactSoundType != null && dinfo.Value.Def.impactSoundType.HasModExtension<ImpactSoundTypeDefExtension>())
                {
                    Traverse trav = Traverse.Create(__instance);
                    Pawn pawn = trav.Field("pawn").GetValue<Pawn>();
                    var soundDef = dinfo.Value.Def.impactSoundType.GetModExtension<ImpactSoundTypeDefExtension>().pawnFatalImpactSound;
                    var soundInfo = SoundInfo.InMap(new TargetInfo(pawn.PositionHeld, pawn.MapHeld));
                    soundDef.PlayOneShot(soundInfo);
                }
            }
        }

        [HarmonyPatch(typeof(Pawn), "Kill")]
        public static class PatchKillSounds
        {
            /// <summary>
            /// The fatal sound plays before the original Kill runs, and returning true lets Kill
            /// then go ahead as normal.
            /// </summary>
            private static bool Prefix(Pawn __instance, DamageInfo? dinfo)
            {
                if (dinfo.HasValue && dinfo.Value.Def.impactSoundType != null && dinfo.Value.Def.impactSoundType.HasModExtension<ImpactSoundTypeDefExtension>())
                {
                    Traverse trav = Traverse.Create(__instance);
                    IntVec3 positionHeld = trav.Property("PositionHeld").GetValue<IntVec3>();
                    Map mapHeld = trav.Property("MapHeld").GetValue<Map>();
                    var soundDef = dinfo.Value.Def.impactSoundType.GetModExtension<ImpactSoundTypeDefExtension>().pawnFatalImpactSound;
                    var soundInfo = SoundInfo.InMap(new TargetInfo(positionHeld, mapHeld));
                    soundDef.PlayOneShot(soundInfo);
                }

                return true;
            }
        }
    }
}
