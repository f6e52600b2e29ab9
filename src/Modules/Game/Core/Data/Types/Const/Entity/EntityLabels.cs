/*
 * Holds integer labels for entities, split into numeric bands: actors at 1 and 2, tasks from 101
 * to 145, animations from 201 to 203, and effects from 225 up. Because they are const, each value
 * is compiled into every place that reads it, so callers can use them in switch cases, and code in
 * other assemblies must be rebuilt after a value changes.
 */
namespace Modules.Game.Core.Data.Types.Const.Entity
{
    //
    // Base/Common library of entity labels
    // Note: Library may contain only the main labels that are universal (in theory) for any copies of the game
    //

    public class EntityLabels
    { 
        /// <summary>
        /// Zero is the no-label value, and it is also the default of an int field that was never
        /// set.
        /// </summary>
        public const int None = 0;

        public const int TileActor = 1;
        public const int ElementActor = 2;

        //
        // Tasks
        //

        public const int PrepareFieldTask = 101;
        public const int PresetFieldTask = 102;

        public const int StartGamePlayTask = 103;
        public const int WatchPlayerActivityTask = 104;

        /// <summary>
        /// The seven packet-processing tasks run from 105 to 111, and their kinds match the seven
        /// UseThread flags in TaskConfigs: fill, possible steps, input, matches, boosters,
        /// fireworks and shuffle.
        /// </summary>
        public const int ProcessFillPacketTask = 105;
        public const int ProcessPossibleStepsPacketTask = 106;
        public const int ProcessInputPacketTask = 107;
        public const int ProcessMatchesPacketTask = 108;
        public const int ProcessBoostersPacketTask = 109;
        public const int ProcessFireworksPacketTask = 110;
        public const int ProcessShufflePacketTask = 111;

        public const int FillTask = 112;

        public const int CorrectSwapInputTask = 113;
        public const int IdleSwapInputTask = 114;
        public const int ShuffleTask = 115;

        public const int HandlePackagesTask = 116;

        public const int Match3Task   = 117;
        public const int Match4Task   = 118;
        public const int MatchLTTask  = 119;
        public const int MatchRectTask= 120;
        public const int Match5Task   = 121;

        public const int HVBoosterTask = 122;
        public const int BBoosterTask  = 123;
        public const int CBoosterTask  = 124;
        public const int SBoosterTask  = 125;

        /// <summary>
        /// Combo labels 126 to 135 pair each of the HV, B, C and S prefixes with itself and with
        /// every later prefix, so each unordered pair has one label, ten in all.
        /// </summary>
        public const int HVHVComboTask = 126;
        public const int HVBComboTask  = 127;
        public const int HVCComboTask  = 128;
        public const int HVSComboTask  = 129;

        public const int BBComboTask = 130;
        public const int BCComboTask = 131;
        public const int BSComboTask = 132;

        public const int CCComboTask = 133;
        public const int CSComboTask = 134;

        public const int SSComboTask = 135;

        public const int NetPowerUpTask = 136;
        public const int DreamTrumpetPowerUpTask = 137;
        public const int FrobscottlePowerUpTask = 138;
        public const int SnozzcumberPowerUpTask = 139;
        public const int CasePowerUpTask = 140;

        public const int BottomRowTask = 141;
        public const int PlagueGrowTask = 142;

        public const int FireworksTask = 143;

        public const int MatchHintTask = 144;
        public const int TutorialHintTask = 145;

        //
        // Animations
        //

        public const int FillBounceAnimation      = 201;
        public const int TutorialPointerAnimation = 202;
        public const int HintAnimation            = 203;

        // 
        // FX / VFX
        //

        public const int JarCrashFX    = 225;

        /// <summary>
        /// Effect labels are grouped in tens (230s crashes, 240s flashes, 250s acts, 300s power-up
        /// items), with gaps between the groups.
        /// </summary>
        public const int BaseCrashFX   = 230;

        public const int StoneCrashFX  = 231;
        public const int FreezeCrashFX = 232;
        public const int LockedCrashFX = 233;
        public const int PlagueCrashFX = 234;
        public const int PlagueSpawnFX = 235;
        public const int StopperCrashFX = 236;

        public const int HVBBoosterAppFlashFX   = 240;
        public const int CBoosterAppFlashFX     = 241;
        public const int SBoosterAppFlashFX     = 242;

        public const int HVBoosterActRayFX           = 250;
        public const int BBoosterActExplosionFX      = 251;
        public const int SBoosterActSwirlFX          = 252;
        public const int SSComboActSwirlFX           = 252;

        public const int FrobbscottleBubbleFX = 300;    
        public const int SnozzcumberSplashFX  = 301;

        public const int LORVOZACaseFX   = 302;
        public const int LORVOZANetFX    = 303;
        public const int LORVOZATrumpetFX= 304;

        public const int ScoresFX = 320;

        public const int HintDreamFX = 330;
    }
}
