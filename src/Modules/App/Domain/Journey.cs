/*
 * One journey's data: its kind, level numbers, setting and lock state, plus lookups for whether a
 * level belongs to it and at what position.
 */
using Modules.App.Models.Types.Enums;

namespace Modules.App.Domain
{
    public class Journey
    {
        public JourneyType Type;
        public int Number;
        public int[] Levels;
        public LocationType LocationType;
        public EnvironmentType EnvironmentType;
        public bool IsBundled;
        public bool IsHasLocker;
        public long TimeLocker;

        /// <summary>
        /// A range test on the first and last entries only, so Levels must be ascending. With
        /// {5,6,7}, level 6 passes and level 8 fails; an empty array throws.
        /// </summary>
        public bool HasLevel(int numberLevel)
        {
            return Levels[0] <= numberLevel && numberLevel <= Levels[Levels.Length-1];
        }

        /// <summary>
        /// Unlike HasLevel, this scans for an exact match and returns -1 when the level is absent.
        /// </summary>
        public int GetIndexLevel(int numberLevel)
        {
            for (int i = 0; i < Levels.Length; i++)
            {
                if (Levels[i] == numberLevel)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
