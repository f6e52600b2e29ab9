/*
 * Each effect label gets a second constant named after its effect. Every member is a const bound
 * to another const, so its value is fixed at compile time and equals the EntityLabels value
 * exactly. That makes either name usable in comparisons, switch case labels and attribute
 * arguments.
 */
using Modules.Game.Core.Data.Types.Const.Entity;

namespace Modules.Game.Core.Data.Types.Const
{
    /// <summary>
    /// The labels the effect provider puts on each effect, by effect name; the values are the
    /// FX labels of EntityLabels.
    /// </summary>
    public class AnimationConst
    {
        /// <summary>
        /// Crash labels, one per obstacle or element kind from jar to stopper; LockCrashEffect
        /// takes its value from LockedCrashFX.
        /// </summary>
        public const int JarCrashEffect             = EntityLabels.JarCrashFX;
        public const int BaseCrashEffect            = EntityLabels.BaseCrashFX;
        public const int StoneCrashEffect           = EntityLabels.StoneCrashFX;
        public const int FreezeCrashEffect          = EntityLabels.FreezeCrashFX;
        public const int LockCrashEffect            = EntityLabels.LockedCrashFX;
        public const int PlagueCrashEffect          = EntityLabels.PlagueCrashFX;
        /// <summary>
        /// This is a spawn label, not a crash label, though it sits among the plague entries.
        /// </summary>
        public const int PlagueSpawnEffect          = EntityLabels.PlagueSpawnFX;
        public const int StopperCrashEffect         = EntityLabels.StopperCrashFX;
        /// <summary>
        /// Flash labels exist for the HVB, C and S boosters. The activation labels split by kind: a
        /// ray for HV, an explosion for B and a swirl for S.
        /// </summary>
        public const int HVBBoosterAppFlashEffect   = EntityLabels.HVBBoosterAppFlashFX;
        public const int CBoosterAppFlashEffect     = EntityLabels.CBoosterAppFlashFX;
        public const int SBoosterAppFlashEffect     = EntityLabels.SBoosterAppFlashFX;
        public const int HVBoosterActRayEffect      = EntityLabels.HVBoosterActRayFX;
        public const int BBoosterActExplosionEffect = EntityLabels.BBoosterActExplosionFX;
        public const int SBoosterActSwirlEffect     = EntityLabels.SBoosterActSwirlFX;
        public const int FrobscottleBubbleEffect    = EntityLabels.FrobbscottleBubbleFX;
        public const int SnozzcumberSplashEffect    = EntityLabels.SnozzcumberSplashFX;
        /// <summary>
        /// The three LORVOZA labels are named case, net and trumpet; the score and hint labels
        /// close the list.
        /// </summary>
        public const int LORVOZACaseEffect          = EntityLabels.LORVOZACaseFX;
        public const int LORVOZANetEffect           = EntityLabels.LORVOZANetFX;
        public const int LORVOZATrumpetEffect       = EntityLabels.LORVOZATrumpetFX;
        public const int ScoresEffect               = EntityLabels.ScoresFX;
        public const int HintDreamEffect            = EntityLabels.HintDreamFX;
    }
}
