/*
 * Best score per level with the three star thresholds recorded alongside it, and the star count
 * those values give.
 */
namespace Modules.App.Services.SQLite.Wrap
{
    public class SqLevelProgress
    {
        public SqLevelProgress()
        {
        }

        [global::SQLite.PrimaryKey]
        public int levelId { get; set; }
        public int hightScore { get; set; }
        public int scoreForOneStar { get; set; }
        public int scoreForTwoStar { get; set; }
        public int scoreForThreeStar { get; set; }

        /// <summary>
        /// Checks the highest threshold first; with thresholds 100, 200 and 300, a score of 250
        /// gives 2 and 50 gives 0.
        /// </summary>
        public int GetAmountStar()
        {
            if(hightScore >= scoreForThreeStar )
            {
                return 3;
            }
            if( hightScore >= scoreForTwoStar )
            {
                return 2;
            }
            if( hightScore >= scoreForOneStar )
            {
                return 1;
            }

            return 0;
        }
    }
}
