/*
 * Holds seven read-only flags, all true, one for each packet-processing kind that EntityLabels
 * numbers 105 to 111; being static readonly, they are read at run time.
 */
namespace Modules.Game.Core.Data.Types.Const.Task
{
    public class TaskConfigs
    { 
        public static readonly bool ProcessFillTaskUseThread = true;
        public static readonly bool ProcessShuffleTaskUseThread = true;
        public static readonly bool ProcessMatchesTaskUseThread = true;
        public static readonly bool ProcessBoostersTaskUseThread = true;
        public static readonly bool ProcessFireworksTaskUseThread = true;
        public static readonly bool ProcessPossibleStepsTaskUseThread = true;
        public static readonly bool ProcessInputTaskUseThread = true;
    }
}
