using System.Linq;
using m3core.v3.cmp;
using m3core.v3.type;
using Xunit;

namespace Game.Tests.InGame
{
    // Boosters made by long and crossed matches, and combos of two boosters swapped together.
    public class BoosterTests
    {
        [Theory]
        // Four in a row: a line booster.
        [InlineData("Match4Task", new[] { 2, 0, 2, 1, 2, 3 }, TypePower.BOOSTER_LINE_HOR, TypePower.BOOSTER_LINE_VER)]
        // Five in a row: a super booster.
        [InlineData("Match5Task", new[] { 2, 0, 2, 1, 2, 3, 2, 4 }, TypePower.BOOSTER_SUPER, TypePower.BOOSTER_SUPER)]
        // A row of three crossing a column of three (T; an L takes the same task): a bomb.
        [InlineData("MatchLTTask", new[] { 2, 1, 2, 3, 0, 2, 1, 2 }, TypePower.BOOSTER_BOMB_3x3, TypePower.BOOSTER_BOMB_3x3)]
        public void LongOrCrossedMatchMakesABooster(string task, int[] cells, TypePower power, TypePower otherPower)
        {
            var game = InGameHarness.Started();
            var xCells = Enumerable.Range(0, cells.Length / 2).Select(k => (cells[2 * k], cells[2 * k + 1])).Append((3, 2));
            game.Paint(xCells);

            // The colour below (2, 2) moves up into the gap.
            game.Swipe(new PVector2(3, 2), new PVector2(2, 2));
            Assert.True(game.RunUntil(() => game.Turn == 2 && game.IsPlayerTurn));

            Assert.Contains(task, game.Tasks);
            var powers = game.Context.ServiceScope.CoreProviderService.GetElements().Select(e => e.power).ToList();
            Assert.True(powers.Contains(power) || powers.Contains(otherPower));
        }

        [Theory]
        [InlineData(TypePower.BOOSTER_LINE_HOR, TypePower.BOOSTER_BOMB_3x3, "HVBComboTask")]
        [InlineData(TypePower.BOOSTER_LINE_VER, TypePower.BOOSTER_LINE_HOR, "HVHVComboTask")]
        public void TwoBoostersSwappedPlayTheirCombo(TypePower first, TypePower second, string task)
        {
            var game = InGameHarness.Started();
            var field = game.Context.ModelScope.CoreModel.CoreLogic.field;
            field.getBox(new PVector2(2, 2)).element.power = first;
            field.getBox(new PVector2(3, 2)).element.power = second;
            int moves = game.Moves;

            game.Swipe(new PVector2(3, 2), new PVector2(2, 2));
            Assert.True(game.RunUntil(() => game.Turn == 2 && game.IsPlayerTurn));

            Assert.Contains(task, game.Tasks);
            Assert.Equal(moves - 1, game.Moves);
        }
    }
}
