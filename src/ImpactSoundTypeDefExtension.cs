/*
 * Holds sounds attached to impact sound types for pawn hits and fatal blows.
 */
using Verse;

namespace EnhancedCombatSounds
{
    public class ImpactSoundTypeDefExtension : DefModExtension
    {
        public SoundDef pawnImpactSound;
        public SoundDef groundImpactSound;
        public SoundDef pawnFatalImpactSound;
    }
}
