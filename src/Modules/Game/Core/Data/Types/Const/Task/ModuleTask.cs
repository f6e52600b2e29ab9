/*
 * Each task label gets a constant named after its task, bound to the EntityLabels const. So
 * ModuleTask.Fill and EntityLabels.FillTask hold the same value at compile time, and either works
 * in comparisons or switch cases. The names here drop suffixes such as PacketTask and Task, and a
 * few are renamed outright, as Firework is from FireworksTask.
 */
using Modules.Game.Core.Data.Types.Const.Entity;

namespace Modules.Game.Core.Data.Types.Const.Task
{
    /// <summary>
    /// The labels the task provider puts on each task, by task name; the values are the task
    /// labels of EntityLabels.
    /// </summary>
    public class ModuleTask
    {
        /// <summary>
        /// Round setup tasks: preparing and presetting the field, starting play, then watching the
        /// player's activity.
        /// </summary>
        public const int PrepareField         = EntityLabels.PrepareFieldTask;
        public const int PresetField          = EntityLabels.PresetFieldTask;
        public const int StartGamePlay        = EntityLabels.StartGamePlayTask;
        public const int WatchPlayerActivity  = EntityLabels.WatchPlayerActivityTask;
        /// <summary>
        /// These six are the packet tasks. Each name drops the PacketTask suffix of its
        /// EntityLabels name, so ProcessFill is ProcessFillPacketTask.
        /// </summary>
        public const int ProcessFill          = EntityLabels.ProcessFillPacketTask;
        public const int ProcessPossibleSteps = EntityLabels.ProcessPossibleStepsPacketTask;
        public const int ProcessInput         = EntityLabels.ProcessInputPacketTask;
        public const int ProcessMatches       = EntityLabels.ProcessMatchesPacketTask;
        public const int ProcessBoosters      = EntityLabels.ProcessBoostersPacketTask;
        public const int ProcessFireworks     = EntityLabels.ProcessFireworksPacketTask;
        public const int ProcessShuffle       = EntityLabels.ProcessShufflePacketTask;
        /// <summary>
        /// Tasks that play results on the field: the fill, a correct or idle swap, the shuffle and
        /// the handled packages.
        /// </summary>
        public const int Fill                 = EntityLabels.FillTask;
        public const int CorrectSwapInput     = EntityLabels.CorrectSwapInputTask;
        public const int IdleSwapInput        = EntityLabels.IdleSwapInputTask;
        public const int Shuffle              = EntityLabels.ShuffleTask;
        public const int HandlePackages       = EntityLabels.HandlePackagesTask;
        /// <summary>
        /// Match shape tasks: three and four in a line, LT, rectangle and five.
        /// </summary>
        public const int Match3               = EntityLabels.Match3Task;
        public const int Match4               = EntityLabels.Match4Task;
        public const int MatchLT              = EntityLabels.MatchLTTask;
        public const int MatchRect            = EntityLabels.MatchRectTask;
        public const int Match5               = EntityLabels.Match5Task;
        /// <summary>
        /// One task for each of the four single booster kinds: HV, B, C and S.
        /// </summary>
        public const int HVBooster            = EntityLabels.HVBoosterTask;
        public const int BBooster             = EntityLabels.BBoosterTask;
        public const int CBooster             = EntityLabels.CBoosterTask;
        public const int SBooster             = EntityLabels.SBoosterTask;
        /// <summary>
        /// Combos cover each unordered pair of the four booster kinds, a kind with itself included.
        /// That gives 4 same-kind pairs plus 6 mixed pairs, 10 in all. Pairs are written in the
        /// order HV, B, C, S, so BCCombo exists and CBCombo does not.
        /// </summary>
        public const int HVHVCombo            = EntityLabels.HVHVComboTask;
        public const int HVBCombo             = EntityLabels.HVBComboTask;
        public const int HVCCombo             = EntityLabels.HVCComboTask;
        public const int HVSCombo             = EntityLabels.HVSComboTask;
        public const int BBCombo              = EntityLabels.BBComboTask;
        public const int BCCombo              = EntityLabels.BCComboTask;
        public const int BSCombo              = EntityLabels.BSComboTask;
        public const int CCCombo              = EntityLabels.CCComboTask;
        public const int CSCombo              = EntityLabels.CSComboTask;
        public const int SSCombo              = EntityLabels.SSComboTask;
        /// <summary>
        /// There are five power-up tasks; unlike the booster and combo names, they keep the PowerUp
        /// suffix.
        /// </summary>
        public const int NetPowerUp           = EntityLabels.NetPowerUpTask;
        public const int DreamTrumpetPowerUp  = EntityLabels.DreamTrumpetPowerUpTask;
        public const int FrobscottlePowerUp   = EntityLabels.FrobscottlePowerUpTask;
        public const int SnozzcumberPowerUp   = EntityLabels.SnozzcumberPowerUpTask;
        public const int CasePowerUp          = EntityLabels.CasePowerUpTask;
        /// <summary>
        /// Tasks run outside a player move: the bottom row, the plague growth and the fireworks.
        /// </summary>
        public const int BottomRow            = EntityLabels.BottomRowTask;
        public const int PlagueGrow           = EntityLabels.PlagueGrowTask;
        public const int Firework             = EntityLabels.FireworksTask;
        /// <summary>
        /// Two hint tasks, one for a possible match and one for the tutorial.
        /// </summary>
        public const int MatchHint            = EntityLabels.MatchHintTask;
        public const int TutorialHint         = EntityLabels.TutorialHintTask;
    }
}
