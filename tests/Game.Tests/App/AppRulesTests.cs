/*
 * Runs xUnit facts against the app's domain rules: how a level's seed types rotate, the power-up
 * balances kept on a Player, level unlocking through the data service, the SQLite player row and
 * best scores, and the journey model's chapter list. The two pure facts build their objects
 * directly. The others call AppRun.Start first, reach the services through AppRun.Context and the
 * current player through AppRun.Player, set fields on that player and read the effect back from
 * the services.
 */
using System;
using System.Linq;
using m3core.v3.type;
using Modules.App.Domain;
using Modules.App.Services.Network.Response;
using Modules.App.Services.SQLite.Wrap;
using Xunit;

namespace Game.Tests.App
{
    // The rules the app's jobs rest on: power-up balances, level unlocking, and the player's record
    // in SQLite.
    public class AppRulesTests
    {
        /// <summary>
        /// A player at Player.MaxLives with level 1 unlocked, built without AppRun so the power-up
        /// fact needs no service.
        /// </summary>
        static Player FullPlayer() => new Player { AmountLives = Player.MaxLives, LastUnlockLevel = 1 };

        // A level's seed types are taken in turn, the last one included.
        [Fact]
        public void SeedTypes_TakenInTurn_TheLastIncluded()
        {
            var complexity = new SqComplexity(new[] { 5, 6, 7 }.Select(t => new ResponseLevelComplexity { level_id = 4, seed_type = t }).ToArray());
            // Three rows for level 4 with seed types 5, 6, 7: indexes 1 to 3 give 5, 6, 7 and
            // index 4 wraps back to 5, so the index is one-based.
            Assert.Equal(new[] { 5, 6, 7, 5 }, new[] { 1, 2, 3, 4 }.Select(complexity.GetTypeSeed));
        }

        [Fact]
        public void PowerUps_UsingOneTakesItsOwnBalance_NeverBelowZero()
        {
            var player = FullPlayer();
            player.AmountPowerupDreamTrumpet = 1;

            // The horizontal trumpet draws on the trumpet balance just set to 1, while the net,
            // never set, reads as empty.
            Assert.True(player.HasPowerupBalance(TypePower.POWER_UP_TRUMPET_HOR));
            Assert.False(player.HasPowerupBalance(TypePower.POWER_UP_NET));
            // Two trumpet deductions from a balance of 1: the first reaches 0 and the second must
            // leave it at 0; the NO_POWER deduction touches no balance.
            player.DedactedPowerupBalance(TypePower.POWER_UP_TRUMPET);
            player.DedactedPowerupBalance(TypePower.POWER_UP_TRUMPET);
            player.DedactedPowerupBalance(TypePower.NO_POWER);
            Assert.Equal(0, player.AmountPowerupDreamTrumpet);
            Assert.False(player.HasPowerupBalance(TypePower.POWER_UP_TRUMPET));
        }

        [Fact]
        public void Unlocking_TheFrontierLevelOpensTheNext_AReplayDoesNot_AChapterEndWaitsForItsLock()
        {
            AppRun.Start();
            var data = AppRun.Context.DataService;
            var player = AppRun.Player;

            // Level 1 is the frontier, so finishing it at its own target moves LastUnlockLevel
            // from 1 to 2; the replay that follows is behind the frontier and changes nothing.
            data.SetLevelComplete(1, data.GetTarget(1));
            Assert.Equal(2, player.LastUnlockLevel);
            data.SetLevelComplete(1, data.GetTarget(1));
            Assert.Equal(2, player.LastUnlockLevel);

            // Level 3 ends the first chapter, which is locked: the next one opens when its timer runs out.
            player.LastUnlockLevel = 3;
            // At the chapter end the unlock stays at 3 and a nonzero open time is set, which
            // UpdateTimerLocation returns as a real time while it is pending.
            data.SetLevelComplete(3, data.GetTarget(3));
            Assert.Equal(3, player.LastUnlockLevel);
            Assert.NotEqual(0, player.TimeToOpenNewLocation);
            Assert.NotEqual(DateTime.MinValue, data.UpdateTimerLocation());

            // One below the current time makes the timer already expired, so the next
            // UpdateTimerLocation opens level 4 and resets the timer to 0.
            player.TimeToOpenNewLocation = player.GetCurrentTime() - 1;
            data.UpdateTimerLocation();
            Assert.Equal(4, player.LastUnlockLevel);
            Assert.Equal(0, player.TimeToOpenNewLocation);
        }

        [Fact]
        public void Record_ThePlayerRowKeepsEveryField_AndALevelKeepsItsBestScore()
        {
            AppRun.Start();
            var sql = AppRun.Context.SQLGameService;
            var player = AppRun.Player;
            player.AmountCoins = 120;
            player.AmountPowerupCase = 3;
            player.LastUnlockLevel = 7;
            player.LastCompleteLevel = 6;
            // One life taken, so the row must hold 4 lives and the refill time RemoveLife leaves
            // on the player.
            player.RemoveLife();
            player.IsFreeCoinsShowed = true;
            sql.UpdatePlayer(player);

            var row = sql.GetPlayer();
            Assert.Equal((120, 3, 7, 6, 4, player.TimeToFullRefillLives, true),
                (row.coins, row.powerUpCase, row.lastUnlockLevel, row.lastCompleteLevel, row.lives, row.timeToFullLifes, row.isFreeCoinsShowed));

            // Level 2 scores 900, then 500 (900 kept), then 1500 (raised): only a higher score
            // replaces the stored best.
            sql.SetLevelProgress(2, 900, 1, 2, 3);
            sql.SetLevelProgress(2, 500, 4, 5, 6);
            Assert.Equal(900, sql.GetLevelProgress(2).hightScore);
            sql.SetLevelProgress(2, 1500, 4, 5, 6);
            Assert.Equal(1500, sql.GetLevelProgress(2).hightScore);
        }
    
        [Fact]
        public void Chapters_SevenInMapOrder_EachLevelOnceAndShippingItsData()
        {
            AppRun.Start();
            var journeys = AppRun.Context.JourneyModel.Journeys;

            // Seven chapters whose levels, read in order, count 1, 2, 3… with no gap or repeat,
            // each with a GameData/lv<n>/config resource and a target.
            Assert.Equal(7, journeys.Count);
            int expected = 1;
            foreach (var journey in journeys)
                foreach (int level in journey.Levels)
                {
                    Assert.Equal(expected++, level);
                    Assert.NotNull(UnityEngine.Resources.Load<UnityEngine.TextAsset>("GameData/lv" + level + "/config"));
                    Assert.NotNull(AppRun.Context.DataService.GetTarget(level));
                }
            Assert.False(journeys[journeys.Count - 1].IsHasLocker);
        }
    }
}
