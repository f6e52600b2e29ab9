/*
 * Counts player actions in an SqProgress record and reports achievement progress to
 * SocialGameService as a percentage. Initialize must run first: it takes both services from
 * AppContext and loads the record, creating and storing a new one if none exists. Most counters
 * report count / max * 100, capped at 100, and some report only when the total is even or a
 * multiple of ten. Release saves the record before dropping the references that the save needs.
 */
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.App.Services.SQLite;
using Modules.App.Services.SQLite.Wrap;

namespace Modules.App.Services
{
    public class AchievementService
    {
        private const string AchievementGloriumptious = "ACHIEVEMENT_ID_1";
        private const string AchievementTheDreamCatcher = "ACHIEVEMENT_ID_2";
        private const string
            AchievementScrumdiddlyumptious = "ACHIEVEMENT_ID_3";
        private const string Achievement100000 = "ACHIEVEMENT_ID_4";
        private const string AchievementGlummy = "ACHIEVEMENT_ID_5";
        private const string AchievementWhoopseysplunkers = "ACHIEVEMENT_ID_6";
        private const string AchievementSweetAndJumbly = "ACHIEVEMENT_ID_7";

        /// <summary>
        /// Counts at which each achievement reaches 100 percent. MaxRemovedStone also serves as the
        /// 100 multiplier in every percentage.
        /// </summary>
        private const int MaxActivateTheDreamCatcher = 10;
        private const int MaxCreatedColorBomb = 10;
        private const int MaxScoreInALevel = 100000;
        private const int MaxActivateSnozzcumber = 3;
        private const int MaxRemovedStone = 100;
        private const int MaxActivateFrobbscottle = 5;

        private SQLGameService _sqlGameService;
        private SocialGameService _socialGameService;
        private SqProgress _sqProgress;

        public AchievementService()
        {
        }

        public void Initialize()
        {
            _sqlGameService = MonoSingleton<AppContext>.Instance.SQLGameService;
            _socialGameService = MonoSingleton<AppContext>.Instance.SocialGameService;
            LoadSqProgress();
        }

        public void Release()
        {
            SaveSqProgress();
            _sqlGameService = null;
            _socialGameService = null;
            _sqProgress = null;
        }

        public void CompleteDreamLevel(bool state)
        {
            // Once the level is marked complete, later calls return at once. A false argument
            // therefore never clears the flag, and the 100 percent report goes out only on the
            // first true call.
            if (_sqProgress.completeDreamLevel == true)
            {
                return;
            }

            _sqProgress.completeDreamLevel = state;
            if (_sqProgress.completeDreamLevel == true)
            {
                _socialGameService.ActivateAchievment(AchievementGloriumptious, 100);
            }
        }

        public void ActivateTheDreamCatcher(int value)
        {
            _sqProgress.numberOfActionTheNet += value;
            // Reports only when the running total is even. Increments of 1 report at 2, 4 and 6 as
            // 20, 40 and 60 percent, while an increment of 3 from 2 reaches 5 and sends nothing.
            if (_sqProgress.numberOfActionTheNet % 2 == 0)
            {
                double res = (double) _sqProgress.numberOfActionTheNet / MaxActivateTheDreamCatcher * MaxRemovedStone;
                if (res > 100)
                {
                    res = 100;
                }

                _socialGameService.ActivateAchievment(AchievementTheDreamCatcher, res);
            }
        }

        public void CreateColorBombo(int value)
        {
            _sqProgress.numberOfActionColorBomb += value;
            SDKLog.logToFile(_sqProgress.numberOfActionColorBomb + string.Empty);
            // Follows the same even-total rule as the dream-catcher counter, against a max of 10.
            if (_sqProgress.numberOfActionColorBomb % 2 == 0)
            {
                double res = (double) _sqProgress.numberOfActionColorBomb / MaxCreatedColorBomb * MaxRemovedStone;
                if (res > 100)
                {
                    res = 100;
                }

                _socialGameService.ActivateAchievment(AchievementScrumdiddlyumptious, res);
            }
        }

        /// <summary>
        /// Reports 100 percent when this level's score reaches the threshold, then stores the
        /// score.
        /// </summary>
        public void SetScoreByLevel(int score)
        {
            if (score >= MaxScoreInALevel)
            {
                _socialGameService.ActivateAchievment(Achievement100000, 100);
            }

            // Each call overwrites the stored score, so it keeps the latest score rather than the
            // best.
            _sqProgress.numberScoreInALevel = score;
        }

        public void ActivateSnozzcumber(int value)
        {
            _sqProgress.numberOfActionTheSnozzcumber += value;
            // Reports on every call: one activation gives 1 / 3 * 100, about 33.3 percent.
            double res = (double) _sqProgress.numberOfActionTheSnozzcumber / MaxActivateSnozzcumber * MaxRemovedStone;
            if (res > 100)
            {
                res = 100;
            }

            _socialGameService.ActivateAchievment(AchievementGlummy, res);
        }

        public void RemoveStone(int value)
        {
            _sqProgress.numberOfRemovedStone += value;
            // The multiple-of-ten test is applied to the total, so adding 3 each time first
            // reports at 30. Because max and multiplier are both 100, the percent equals the
            // count.
            if (_sqProgress.numberOfRemovedStone % 10 == 0)
            {
                double res = (double) _sqProgress.numberOfRemovedStone / MaxRemovedStone * MaxRemovedStone;
                if (res > 100)
                {
                    res = 100;
                }

                _socialGameService.ActivateAchievment(AchievementWhoopseysplunkers, res);
            }
        }

        public void ActivateFrobscottle(int value)
        {
            _sqProgress.numberOfActionTheFrobbscottle += value;
            // Reports on every call: two activations give 2 / 5 * 100 = 40 percent.
            double res = (double) _sqProgress.numberOfActionTheFrobbscottle / MaxActivateFrobbscottle * MaxRemovedStone;
            if (res > 100)
            {
                res = 100;
            }

            _socialGameService.ActivateAchievment(AchievementSweetAndJumbly, res);
        }

        public void SaveSqProgress()
        {
            // Skips when no record is loaded, as after Release.
            if (_sqProgress != null)
            {
                _sqlGameService.SetProgressByAchievement(_sqProgress);
            }
        }

        private void LoadSqProgress()
        {
            _sqProgress = _sqlGameService.GetProgressByAchievement();
            if (_sqProgress == null)
            {
                _sqProgress = new SqProgress();
                _sqlGameService.SetProgressByAchievement(_sqProgress);
            }
        }
    }
}
