/*
 * Uses each power-up button of the test view. The test picks the power-up, taps tile (3,3) or
 * swipes from it, approves, and waits for the player's next turn. The power-up's task must have
 * started, and the move count must be unchanged.
 */
using m3core.v3.cmp;
using m3core.v3.type;
using Xunit;

namespace Game.Tests.InGame
{
    // Power-ups from the view's buttons: pick one, touch the field, approve.
    public class PowerUpTests
    {
        [Theory]
        [InlineData("snozzcumberPowerUp", "SnozzcumberPowerUpTask")]
        [InlineData("frobscottlePowerUp", "FrobscottlePowerUpTask")]
        [InlineData("casePowerUp", "CasePowerUpTask")]
        [InlineData("netPowerUp", "NetPowerUpTask")]
        public void PowerUpPlaysWithoutTakingAMove(string button, string task)
        {
            var game = InGameHarness.Started();
            int moves = game.Moves;

            game.Click(button);
            // Clicking the button alone already sets the active power-up.
            Assert.NotEqual(TypePower.NO_POWER, game.Context.ModelScope.PowerUpModel.ActivePowerUp);
            game.Tap(new PVector2(3, 3));
            game.Click("approveInput");
            Assert.True(game.RunUntil(() => game.Turn == 2 && game.IsPlayerTurn));

            Assert.Contains(task, game.Tasks);
            // A power-up costs no move, unlike a swap.
            Assert.Equal(moves, game.Moves);
            // Once its task has played, the active power-up is cleared back to NO_POWER.
            Assert.Equal(TypePower.NO_POWER, game.Context.ModelScope.PowerUpModel.ActivePowerUp);
        }

        [Fact]
        public void DreamTrumpetPlaysAlongASwipe()
        {
            var game = InGameHarness.Started();
            int moves = game.Moves;

            game.Click("dreamTrumpetPowerUp");
            // This power-up takes a swipe instead of a tap: from (3,3) onto its neighbour (3,4).
            game.Swipe(new PVector2(3, 3), new PVector2(3, 4));
            game.Click("approveInput");
            Assert.True(game.RunUntil(() => game.Turn == 2 && game.IsPlayerTurn));

            Assert.Contains("DreamTrumpetPowerUpTask", game.Tasks);
            Assert.Equal(moves, game.Moves);
        }
    }
}
