namespace Modules.App.Domain
{
    public class Level
    {
        public int LevelNumber;
        /// <summary>
        /// May differ from LevelNumber, so several levels can share one config.
        /// </summary>
        public int LevelConfigNumber;
        public int AmountStars;
        public bool IsLevelSelected;
        public bool IsLevelCompleted;
        public bool IsLevelDifficult;
        public bool IsLevelGiant;
    }
}
