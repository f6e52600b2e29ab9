/*
 * Drives the rules engine directly, with no scene or view. Level 1 is loaded through
 * CoreConfigurator, its field is repainted into known colours, and swaps are fed to
 * CoreLoop.input. Cascade then activates and refills the way the game does, and the tests read the
 * resulting packages, the field, the target and the level state. The tests cover a played swap,
 * move-limit progress, match shapes and the boosters they leave, a line booster stopped by a gag,
 * refused swaps, shuffling, and a power-up used on a booster.
 */
using System.Collections.Generic;
using System.Linq;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game;
using m3core.v3.impl;
using m3core.v3.type;
using Xunit;

namespace Game.Tests.RulesEngine
{
    public class RulesEngineTests
    {
        // Level 1 loaded the way LoadingInGameState loads it, then restarted as the game starts a level.
        static CoreConfigurator StartLevel1()
        {
            LevelConfig levelConfig = LoaderLevelDataFromResource.LoadLevel(1, 0);
            CoreConfigurator configurator = new CoreConfigurator();
            configurator.loadPointerToConfig("GameData/configPath");
            configurator.loadLevelConfig(levelConfig, false);
            // After the restart the tests below expect a full field with 20 moves left.
            configurator.loop.restartGameLevel(true);
            return configurator;
        }

        // Runs the cascade as the game does: activate, refill, until nothing is left to activate.
        static List<Package> Cascade(CoreLoop loop)
        {
            List<Package> all = new List<Package>();
            List<IPackage> packages;
            // activateMatches returns null once nothing is left to activate, which ends the loop.
            // fillGameField refills the cleared cells, so the next call can find matches made by
            // the new pieces.
            while ((packages = loop.activateMatches()) != null)
            {
                // Packages are kept in the order they were produced, so index 0 is the swap's own
                // match. The cast throws if any package is not a Package.
                all.AddRange(packages.Cast<Package>());
                loop.fillGameField();
            }
            return all;
        }

        // A field with no match and no move: colour (i + 2j) mod 5, plus the cells given in colour 6
        // (not in level 1's palette, so refills never match it).
        static void Paint(CoreLogic core, params (int i, int j)[] six)
        {
            for (int i = 0; i < core.field.size.i; i++)
                for (int j = 0; j < core.field.size.j; j++)
                {
                    IElement e = core.field.boxes[i, j].element;
                    // The index i is the row and j the column. Along a row the colour steps by 2
                    // mod 5, and down a column it steps by 1, so no three neighbours in a line
                    // share a colour. For example, (0,0), (0,1) and (0,2) get 1, 3 and 5, while
                    // (0,0), (1,0) and (2,0) get 1, 2 and 3.
                    e.color = (i + 2 * j) % 5 + 1;
                    // Boosters left by the start are cleared, so every repainted cell is a plain
                    // piece.
                    e.power = TypePower.NO_POWER;
                }
            // These cells are painted after the pattern, so a cell listed here always ends with
            // colour 6.
            foreach (var p in six) core.field.boxes[p.i, p.j].element.color = 6;
        }

        static PVector2 P(int i, int j) => new PVector2(i, j);

        static bool IsFull(IField field)
        {
            for (int i = 0; i < field.size.i; i++)
                for (int j = 0; j < field.size.j; j++)
                    if (field.boxes[i, j].element == null) return false;
            // IsFull returns false at the first empty box and true only when no box is empty.
            return true;
        }

        [Fact]
        public void Level1_LoadsAndPlaysASwap()
        {
            CoreConfigurator configurator = StartLevel1();
            CoreLoop loop = configurator.loop;
            Assert.True(IsFull(configurator.core.field));
            // Level 1 starts with 20 moves; the swap below must take exactly one of them.
            Assert.Equal(20, loop.target.limitation.currentValue);

            // as the game does: no move on the field, shuffle
            if (loop.findStepMatches() == null) loop.shufflingField();
            StepMatch step = loop.findStepMatches()[0];
            PVector2 a = new PVector2(step.actionElements.parent.position);
            // b is the neighbour of a in the step's direction, so a and b form the swap the step
            // names.
            PVector2 b = configurator.core.field.getPositionByDirectionRect(step.actionDirection, a);
            Assert.Equal(TypeInputResult.CORRECT, loop.input(a, b));

            List<Package> packages = Cascade(loop);
            Package match = packages[0];
            Assert.Equal(TypeActionPackage.MATCH, match.typePackage);
            // Deleted units are those marked DELETE; at least three are needed for any match.
            List<int> gone = match.packageUnits.Where(u => u.typeModified == TypeModified.DELETE).Select(u => u.element.id).ToList();
            Assert.True(gone.Count >= 3);
            var onField = configurator.core.getGElements().Select(e => e.id).ToList();
            // None of the deleted ids may still be on the field, even after the refills.
            Assert.Empty(gone.Intersect(onField));
            Assert.True(IsFull(configurator.core.field));
            Assert.Equal(19, loop.target.limitation.currentValue);
            Assert.True(loop.target.findSetting(TypeTrSetting.USER_SCORE).collected > 0);
            // One swap out of 20 leaves the level still being played.
            Assert.Equal(LevelState.STILL_PLAYING, loop.isLevelComplete);
        }

        // A move limit's part of the progress grows with the moves used, from none to all of it.
        [Fact]
        public void MoveLimit_ProgressIsItsPartTimesTheMovesUsed()
        {
            var limit = new TrLimitation { baseValue = 20, currentValue = 20 };
            // With 20 of 20 moves left, no move is used, so the progress is 0. With 10 of 20 left,
            // it is 0.5 × 10/20 = 0.25.
            Assert.Equal(0, limit.calculateProgress(0.5), 6);
            limit.currentValue = 10;
            Assert.Equal(0.25, limit.calculateProgress(0.5), 6);
        }

        // The shape built by one swap of (2,2) down to (3,2), and the booster it leaves there.
        [Theory]
        [InlineData(new[] { 3, 0, 3, 1 }, TypeMatchShape.MASK_MATCH3, TypePower.NO_POWER)]
        [InlineData(new[] { 3, 0, 3, 1, 3, 3 }, TypeMatchShape.MASK_MATCH4_HOR, TypePower.BOOSTER_LINE_VER)]
        [InlineData(new[] { 3, 0, 3, 1, 3, 3, 3, 4 }, TypeMatchShape.MASK_MATCH5_HOR, TypePower.BOOSTER_SUPER)]
        [InlineData(new[] { 3, 0, 3, 1, 4, 2, 5, 2 }, TypeMatchShape.MASK_L, TypePower.BOOSTER_BOMB_3x3)]
        [InlineData(new[] { 3, 1, 3, 3, 4, 2, 5, 2 }, TypeMatchShape.MASK_T, TypePower.BOOSTER_BOMB_3x3)]
        public void MatchShapes_ScoreAndMakeTheirBooster(int[] cells, TypeMatchShape shape, TypePower booster)
        {
            CoreConfigurator configurator = StartLevel1();
            CoreLogic core = configurator.core;
            // (2,2) holds colour 6 and moves down to (3,2) with the swap, joining the listed
            // cells. Row 3 gets (3,0), (3,1) and (3,2) for three pieces, and adding (3,3) and
            // (3,4) makes five. The L adds (4,2) and (5,2) below (3,2), and the T centres the row
            // on (3,2) instead.
            var six = new List<(int, int)> { (2, 2) };
            for (int k = 0; k < cells.Length; k += 2) six.Add((cells[k], cells[k + 1]));
            Paint(core, six.ToArray());

            Assert.Equal(TypeInputResult.CORRECT, configurator.loop.input(P(2, 2), P(3, 2)));
            Package match = (Package)configurator.loop.activateMatches()[0];

            Assert.Equal(shape, match.typeMatch);
            // Every colour-6 cell, including the moved piece, is deleted, so the count equals the
            // length of the list.
            Assert.Equal(six.Count, match.packageUnits.Count(u => u.typeModified == TypeModified.DELETE));
            // The user score equals this match's score alone, so nothing else scored between the
            // restart and this match.
            Assert.Equal(match.score, core.target.findSetting(TypeTrSetting.USER_SCORE).collected);
            Assert.True(match.score > 0);
            // SingleOrDefault allows at most one created unit: none for a plain three, one for
            // each booster shape.
            ActionUnit created = match.packageUnits.SingleOrDefault(u => u.typeModified == TypeModified.CREATE);
            if (booster == TypePower.NO_POWER)
            {
                Assert.Null(created);
                return;
            }
            Assert.Equal(booster, created.element.power);
            // The booster is on the field, at the position its created unit names.
            Assert.Equal(booster, core.field.getBox(created.element.position).element.power);
        }

        [Fact]
        public void LineBoosterFromAFourMatch_ClearsItsColumnUpToAStopperWhenMatched()
        {
            CoreConfigurator configurator = StartLevel1();
            CoreLogic core = configurator.core;
            // Swapping (2,2) down makes (3,0) to (3,3) one line of four, which the shape table
            // maps to BOOSTER_LINE_VER.
            Paint(core, (2, 2), (3, 0), (3, 1), (3, 3));
            configurator.loop.input(P(2, 2), P(3, 2));
            Cascade(configurator.loop);
            // Refills never bring colour 6, so after the cascade the only piece of that colour is
            // the booster. Single throws if there is none or more than one.
            IBox boosterBox = core.field.boxes.Cast<IBox>().Single(b => b.element.color == 6);
            Assert.Equal(TypePower.BOOSTER_LINE_VER, boosterBox.element.power);

            // match the booster with two more of its colour: (r, c+1) stays, (r±1, c+2) swaps in
            int r = boosterBox.position.i, c = boosterBox.position.j, d = c + 2 < 7 ? 1 : -1, row = r > 0 ? r - 1 : r + 1;
            Paint(core, (r, c), (r, c + d), (row, c + 2 * d));
            // Paint cleared the booster's power, so it is set again.
            boosterBox.element.power = TypePower.BOOSTER_LINE_VER;
            // a gag two rows away stops the line: it is hit, what lies beyond it stays
            int gag = r >= 3 ? r - 2 : r + 2;
            IBox gagBox = core.field.boxes[gag, c];
            // The box is emptied first, so createElement can place the gag in it.
            gagBox.element = null;
            core.sCreateElements.createElement(TypeElement.GAG, gagBox);
            Assert.Equal(TypeInputResult.CORRECT, configurator.loop.input(P(row, c + 2 * d), P(r, c + 2 * d)));

            List<IPackage> packages = configurator.loop.activateMatches();
            // The match sets off exactly one chained package, and it must be the vertical line.
            Package line = ((Package)packages[0]).findChainPackages().Single();
            Assert.Equal(TypePower.BOOSTER_LINE_VER, line.typePower);
            for (int i = 0; i < 7; i++)
            {
                // No refill runs after this activation, so column c is empty up to and including
                // the gag. For r = 3 and gag = 1, only row 0 keeps its element.
                bool beyond = gag < r ? i < gag : i > gag;
                Assert.Equal(beyond, core.field.boxes[i, c].element != null);
            }
        }

        [Fact]
        public void SwapThatMakesNoMatch_IsRefusedAndCostsNoMove()
        {
            CoreConfigurator configurator = StartLevel1();
            CoreLogic core = configurator.core;
            Paint(core);
            // A snapshot of the colours, to show that the refused swap left every piece where it
            // was.
            int[] before = core.field.getColorsState();

            // The cells are neighbours, but the swap makes no line, so it is refused as IDLING and
            // no move is spent.
            Assert.Equal(TypeInputResult.IDLING, configurator.loop.input(P(2, 2), P(3, 2)));
            Assert.Equal(before, core.field.getColorsState());
            Assert.Equal(20, core.target.limitation.currentValue);
            // The refused swap left nothing to activate.
            Assert.Null(configurator.loop.activateMatches());
            // cells that are not neighbours are no swap at all
            Assert.Equal(TypeInputResult.ERROR, configurator.loop.input(P(2, 2), P(4, 2)));
        }

        [Fact]
        public void FieldWithNoMoveLeft_IsShuffledIntoOneWithAMoveAndNoMatch()
        {
            CoreConfigurator configurator = StartLevel1();
            CoreLogic core = configurator.core;
            Paint(core);
            Assert.Null(configurator.loop.findStepMatches());
            // The colours are sorted and compared as a multiset: a shuffle moves pieces but must
            // keep the same colours.
            var colours = core.field.getColorsState().OrderBy(x => x).ToList();

            // shufflingField returns a non-empty result for this field.
            Assert.NotEmpty(configurator.loop.shufflingField());

            Assert.NotNull(configurator.loop.findStepMatches());
            // the moves it sets up are three-piece ones: none is a line already
            Assert.Null(configurator.loop.activateMatches());
            Assert.Equal(colours, core.field.getColorsState().OrderBy(x => x).ToList());
            // The shuffle does not end the level.
            Assert.Equal(LevelState.STILL_PLAYING, core.levelState);
        }

        // A power-up used on a booster keeps that piece as its package's cursor.
        [Fact]
        public void PowerUpOnABooster_KeepsItAsTheCursor()
        {
            CoreLogic core = StartLevel1().core;
            // A 3x3 bomb booster is placed at (3,3), the cell the net power-up is then used on.
            core.field.boxes[3, 3].element.power = TypePower.BOOSTER_BOMB_3x3;
            core.buildPowerUpActionPackage(TypePower.POWER_UP_NET, P(3, 3));
            // Index 0 is the power-up's package.
            var package = (Package)core.sDeletionMatches.activation()[0];
            // There must be exactly one cursor unit, and it must still carry the bomb power.
            Assert.Equal(TypePower.BOOSTER_BOMB_3x3, package.cursorsUnits.Single().element.power);
        }
    }
}
