/*
 * Decides how many new tiles of each colour to spawn so that colour counts on the field move
 * toward per-colour targets. chooseColorsOnTheBalanceSheet first rescales the targets by how full
 * the field is compared with a first measurement. It then counts the colours on the field and
 * passes the tile count through four stages in a fixed order, each placing some tiles and
 * returning the rest. The stages share and alter one count table, and the first stage needs that
 * table still in colour order. Recent palettes sit in a ring buffer, and a repeat is shifted by
 * one tile.
 */
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.service.intellij
{
    public class SColorize
    {
        /// <summary>
        /// Baseline per-colour count of open cells, taken once on the first correction; zero means
        /// not taken yet. Because the average adds 1, once set it is at least 1, so the ratio in
        /// correctionAverageValue never divides by zero.
        /// </summary>
        private int avarangeTilesOnField;
        private readonly int MATCH2_SIZE = 2;
        private readonly int MATCH3_SIZE = 3;
        private readonly int MATCH4_SIZE = 4;

        private readonly float PERCENT_HALF_LIMIT = 0.5f;
        private readonly float PERCENT_PART_ELEMENTS = 0.75f;
        /// <summary>
        /// One flag per colour at index colour - 1; flagged colours are skipped or given fewer
        /// tiles by the stages.
        /// </summary>
        public bool[] colorsInvolved;
        public IField field;
        /// <summary>
        /// validStep holds the unscaled per-colour targets; tuningStep is its clone with rescaled
        /// targets, and every stage reads tuningStep.
        /// </summary>
        public TuningStep validStep;
        private TuningStep tuningStep;

        /// <summary>
        /// Divides the open-cell count in both averages, so it must be nonzero before any palette
        /// is chosen.
        /// </summary>
        public int maxColorsInLevel;
        public PaletteConfig palette;
        /// <summary>
        /// idxResult is the next buffer row to overwrite; numberSaveResult is the row count used
        /// when lastResult is first allocated.
        /// </summary>
        public int idxResult;
        public int numberSaveResult;
        public int[,] lastResult;

        /// <summary>
        /// Must run before any palette is chosen: saveResult sizes the buffer from
        /// numberSaveResult, and the stages index colorsInvolved.
        /// </summary>
        public void initService()
        {
            colorsInvolved = new bool[PaletteConfig.MAX_COLORS];
            lastResult = null;
            numberSaveResult = 4;
            idxResult = 0;
        }

        /// <summary>
        /// Rescales every target by the current open cells per colour over the baseline. Example:
        /// baseline 8, now 4, target 10 gives ratio 0.5, then 10 * 0.5 = 5, plus 1 = 6. Each result
        /// is kept between 1 and its unscaled target.
        /// </summary>
        public void correctionAverageValue()
        {
            // The first call clones validStep so tuningStep exists before the loop writes into it,
            // and it fixes the baseline from the field as it is then.
            if (avarangeTilesOnField == 0)
            {
                tuningStep = validStep.Clone();
                avarangeTilesOnField = avarangeElementsInField();
            }

            var currentAvarangeOnFieldWithBlocker = avarangeElementsInFieldWithBlocker();
            var percents = (float) currentAvarangeOnFieldWithBlocker / avarangeTilesOnField;
            for (var i = 0; i < validStep.colourBalance.Length; i++)
            {
                tuningStep.colourBalance[i] = (int) (validStep.colourBalance[i] * percents) + 1;
                if (tuningStep.colourBalance[i] == 0)
                {
                    tuningStep.colourBalance[i] = 1;
                }
                else if (tuningStep.colourBalance[i] > validStep.colourBalance[i])
                {
                    tuningStep.colourBalance[i] = validStep.colourBalance[i];
                }
            }
        }

        /// <summary>
        /// Colours are 1-based; 0 and values above MAX_COLORS are ignored.
        /// </summary>
        public void activateInvolvedColor(int color)
        {
            if (color == 0 || color > PaletteConfig.MAX_COLORS) return;
            colorsInvolved[color - 1] = true;
        }

        /// <summary>
        /// Recreates the array when it is null, so this also works before initService.
        /// </summary>
        public void resetColorsInvolved()
        {
            if (colorsInvolved == null)
                colorsInvolved = new bool[PaletteConfig.MAX_COLORS];

            for (var idx = 0; idx < PaletteConfig.MAX_COLORS; idx++)
            {
                colorsInvolved[idx] = false;
            }
        }

        /// <summary>
        /// Returns the id of the most common colour on the field. Rows start in ascending id order
        /// and the sort swaps only on a strictly greater count, so on a tie the higher id ends last
        /// and wins.
        /// </summary>
        public int getMaximumColor()
        {
            var rColors = countColorOnField();

            sortColorArray(rColors);

            return rColors[PaletteConfig.MAX_COLORS - 1, 0];
        }

        /// <summary>
        /// The parameter shadows the palette field; it is indexed by colour - 1 and needs
        /// MAX_COLORS entries. One unit moves from the entry with the largest positive count to the
        /// most common field colour other than that entry's colour. Example: palette [1,4,2] with
        /// field counts 5, 9, 3 picks index 1. Colour 2 is skipped, and colour 1 receives the unit,
        /// giving [2,3,2].
        /// </summary>
        public void replaceColor(int[] palette)
        {
            var rColors = countColorOnField();
            sortColorArray(rColors);

            var minValusrIdx = 0;
            var minValue = palette[minValusrIdx];
            for (var i = 0; i < PaletteConfig.MAX_COLORS; i++)
            {
                if (palette[i] > 0 && palette[i] > minValue)
                {
                    minValusrIdx = i;
                    minValue = palette[i];
                }
            }

            for (var i = PaletteConfig.MAX_COLORS - 1; i >= 0; i--)
            {
                if (rColors[i, 0] != minValusrIdx + 1)
                {
                    palette[minValusrIdx]--;
                    palette[rColors[i, 0] - 1]++;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns tiles to spawn per colour, indexed by colour - 1, summing to at most
        /// numberElements.
        /// </summary>
        public int[] chooseColorsOnTheBalanceSheet(int numberElements)
        {
            // Refreshes tuningStep first, since every stage reads its targets.
            correctionAverageValue();

            var rPalette = new int[PaletteConfig.MAX_COLORS];
            // Rows hold a colour id and its field count, in colour order until the second stage
            // sorts them.
            var cPalette = countColorOnField();

            // The order is fixed: stage one indexes cPalette by colour and marks served colours
            // with -1. Stage two skips those marks and sorts. Stages three and four walk the
            // sorted rows.
            numberElements = chooseColorsForLessThan50P(numberElements, rPalette, cPalette);
            numberElements = chooseColorsForLessThanLimit(numberElements, rPalette, cPalette);
            numberElements = chooseColorsNoBiggestLimit(numberElements, rPalette, cPalette);
            chooseColorsSuccessively(numberElements, rPalette, cPalette);

            // A palette equal to any buffered one is shifted by one tile and not stored; a new
            // palette is stored.
            if (isEqualsResult(rPalette))
                correctionResult(rPalette, cPalette);
            else
            {
                saveResult(rPalette);
            }

            return rPalette;
        }

        /// <summary>
        /// Inside the loop, equals is set when a value differs, so a row with no difference returns
        /// true. With no buffer yet, the palette is stored and reported as new. Unfilled rows are
        /// all zeros, so an all-zero palette matches them.
        /// </summary>
        private bool isEqualsResult(int[] rPalette)
        {
            if (lastResult == null)
            {
                saveResult(rPalette);
                return false;
            }

            var equals = false;
            for (var i = 0; i < lastResult.GetLength(0); i++)
            {
                equals = false;
                for (var j = 0; j < rPalette.Length; j++)
                {
                    if (lastResult[i, j] != rPalette[j])
                    {
                        equals = true;
                        break;
                    }
                }

                if (!equals) return true;
            }

            return false;
        }

        /// <summary>
        /// Moves one tile from the first active colour that got tiles to the first active colour
        /// that got none, then stops. Example: [0,3,0,2] with all colours active becomes [0,2,1,2].
        /// The &gt; 0 tests on indexes also pass over index 0, so colour 1 neither gives nor
        /// receives. If no pair is found, rPalette is unchanged.
        /// </summary>
        private void correctionResult(int[] rPalette, int[,] cPalette)
        {
            var zeroOnResult = findZeroInResult(rPalette);
            var nonZeroInCurrent = findNonValueInCurrentP(rPalette, cPalette);
            for (var i = 0; i < nonZeroInCurrent.Length; i++)
            {
                if (nonZeroInCurrent[i] > 0 && rPalette[nonZeroInCurrent[i]] > 0)
                    for (var j = 0; j < zeroOnResult.Length; j++)
                    {
                        if (zeroOnResult[j] == -1 || !palette.activeColors[zeroOnResult[j]]) continue;

                        if (rPalette[nonZeroInCurrent[i]] == 0) break;
                        if (zeroOnResult[j] > 0 && rPalette[zeroOnResult[j]] == 0)
                        {
                            rPalette[zeroOnResult[j]]++;
                            rPalette[nonZeroInCurrent[i]]--;
                            return;
                        }
                    }
            }
        }

        /// <summary>
        /// Entry i is i when colour i + 1 is active and got no tiles, else -1.
        /// </summary>
        private int[] findZeroInResult(int[] rPalette)
        {
            var findZero = new int[PaletteConfig.MAX_COLORS];
            for (var i = 0; i < PaletteConfig.MAX_COLORS; i++)
            {
                if (palette.activeColors[i] && rPalette[i] == 0)
                    findZero[i] = i;
                else
                    findZero[i] = -1;
            }

            return findZero;
        }

        /// <summary>
        /// Entry i is i when colour i + 1 is active and got tiles, else -1.
        /// </summary>
        private int[] findNonValueInCurrentP(int[] rPalette, int[,] cPalette)
        {
            var findZero = new int[PaletteConfig.MAX_COLORS];
            for (var i = 0; i < PaletteConfig.MAX_COLORS; i++)
            {
                if (palette.activeColors[i] && rPalette[i] > 0)
                    findZero[i] = i;
                else
                    findZero[i] = -1;
            }

            return findZero;
        }

        /// <summary>
        /// Writes into slot idxResult and advances it, wrapping to 0, so the oldest of
        /// numberSaveResult palettes is overwritten.
        /// </summary>
        private void saveResult(int[] rPalette)
        {
            if (lastResult == null)
            {
                lastResult = new int[numberSaveResult, PaletteConfig.MAX_COLORS];
            }

            for (var i = 0; i < rPalette.Length; i++)
            {
                lastResult[idxResult, i] = rPalette[i];
            }

            idxResult++;
            if (idxResult >= lastResult.GetLength(0)) idxResult = 0;
        }

        /// <summary>
        /// Serves active, uninvolved colours whose field count is at most half their target. The
        /// share is 75% of the count, at least 1, split evenly. Integer division can make it 0, and
        /// then those colours get nothing. Example: 8 tiles and 2 colours give 6 / 2 = 3, so a
        /// colour with 1 on the field gets 3 - 1 = 2, leaving 6.
        /// </summary>
        private int chooseColorsForLessThan50P(int numberColors, int[] rPalette, int[,] cPalette)
        {
            if (numberColors == 0) return numberColors;
            var limitColors = countColorsLessThan50P(cPalette);
            if (limitColors == 0) return numberColors;
            var shapeOnelColor = collectColorsLessThan50P(limitColors, cPalette);
            var coefValue = (int) (numberColors * PERCENT_PART_ELEMENTS);
            if (coefValue == 0) coefValue = 1;
            if (limitColors > 1) coefValue /= limitColors;
            for (var i = 0; i < shapeOnelColor.Length; i++)
            {
                var shapeValue = coefValue;
                // Shares above 4 become 4, or 2 when 4 plus the field count would pass the target.
                if (shapeValue > MATCH4_SIZE)
                {
                    shapeValue = MATCH4_SIZE;
                    if (shapeValue + cPalette[shapeOnelColor[i] - 1, 1] > tuningStep.colourBalance[shapeOnelColor[i] - 1])
                    {
                        shapeValue = MATCH2_SIZE;
                    }
                }

                var addValue = shapeValue;
                if (shapeValue > cPalette[shapeOnelColor[i] - 1, 1])
                {
                    addValue = shapeValue - cPalette[shapeOnelColor[i] - 1, 1];
                }

                if (addValue <= 0) addValue = shapeValue;
                numberColors -= addValue;
                // On overdraw, only what was left is given and the remainder ends at 0.
                if (numberColors < 0)
                {
                    addValue = numberColors + addValue;
                    numberColors = 0;
                }

                // -1 marks the colour as served so stage two skips it; as the smallest count it
                // also sorts to the front there.
                cPalette[shapeOnelColor[i] - 1, 1] = -1;
                rPalette[shapeOnelColor[i] - 1] += addValue;
                if (numberColors == 0) break;
            }

            return numberColors;
        }

        /// <summary>
        /// Tops up each active, unmarked colour still below target, least common first. rd is half
        /// the gap, halved again for involved colours; 3 or more becomes 2 and 0 becomes 1.
        /// Example: target 10 and count 3 give 3, so 2 tiles; when involved, 3 halves to 1.
        /// </summary>
        private int chooseColorsForLessThanLimit(int numberColors, int[] rPalette, int[,] cPalette)
        {
            if (numberColors == 0) return numberColors;


            // After sorting, rows no longer follow colour order, so per-colour arrays are reached
            // through cPalette[i, 0] - 1.
            sortColorArray(cPalette);

            for (var i = 0; i < PaletteConfig.MAX_COLORS; i++)
            {
                if (numberColors <= 0) break;
                if (!palette.isActiveColor(cPalette[i, 0]) || cPalette[i, 1] == -1 ||
                    cPalette[i, 1] >= tuningStep.colourBalance[cPalette[i, 0] - 1]) continue;
                var rd = (int) ((tuningStep.colourBalance[cPalette[i, 0] - 1] - cPalette[i, 1]) * PERCENT_HALF_LIMIT);
                if (colorsInvolved[cPalette[i, 0] - 1]) rd = (int) (rd * PERCENT_HALF_LIMIT) ;
                if (rd >= MATCH3_SIZE) rd = MATCH2_SIZE;
                if (rd == 0) rd = 1;
                numberColors -= rd;
                if (numberColors < 0)
                {
                    rd = numberColors + rd;
                    numberColors = 0;
                }

                // Raising the field count makes later checks see the planned tiles.
                cPalette[i, 1] += rd;
                rPalette[cPalette[i, 0] - 1] += rd;
                // When a colour took two tiles, the last sorted row (highest count at sort time)
                // also gets one if it is active and unmarked.
                if (numberColors > 0 && rd == MATCH3_SIZE - 1)
                {
                    if (palette.isActiveColor(cPalette[PaletteConfig.MAX_COLORS - 1, 0]) &&
                        cPalette[PaletteConfig.MAX_COLORS - 1, 1] != -1)
                    {
                        if (numberColors - 1 >= 0) numberColors--;
                        cPalette[PaletteConfig.MAX_COLORS - 1, 1]--;
                        rPalette[cPalette[PaletteConfig.MAX_COLORS - 1, 0] - 1]++;
                        
                    }
                }
            }

            return numberColors;
        }

        /// <summary>
        /// Hands out rounds from the highest field count down, one tile per active, uninvolved
        /// colour whose planned total is at most its target, so a colour can end one above it. It
        /// stops when tiles run out or a round places none.
        /// </summary>
        private int chooseColorsNoBiggestLimit(int numberColors, int[] rPalette, int[,] cPalette)
        {
            var notExt = false;
            while (numberColors > 0)
            {
                notExt = false;
                for (var i = PaletteConfig.MAX_COLORS - 1; i >= 0; i--)
                {
                    if (!palette.isActiveColor(cPalette[i, 0]) || colorsInvolved[cPalette[i, 0] - 1]) continue;
                    if (numberColors - 1 >= 0)
                    {
                        if (rPalette[cPalette[i, 0] - 1] <= tuningStep.colourBalance[cPalette[i, 0] - 1])
                        {
                            numberColors--;
                            rPalette[cPalette[i, 0] - 1]++;
                            notExt = true;
                        }
                    }
                    else
                        break;
                }

                if (!notExt) break;
            }

            return numberColors;
        }

        /// <summary>
        /// Same rounds without the target check. The second loop runs only when no active colour is
        /// uninvolved, and then involved colours share the rest. With no active colour, the
        /// remainder is dropped, and the caller ignores the return.
        /// </summary>
        private int chooseColorsSuccessively(int numberColors, int[] rPalette, int[,] cPalette)
        {
            var notExt = false;
            while (numberColors > 0)
            {
                notExt = false;
                for (var i = PaletteConfig.MAX_COLORS - 1; i >= 0; i--)
                {
                    if (!palette.isActiveColor(cPalette[i, 0]) || colorsInvolved[cPalette[i, 0] - 1]) continue;
                    if (numberColors - 1 >= 0)
                    {
                        notExt = true;
                        numberColors--;
                        rPalette[cPalette[i, 0] - 1]++;
                    }
                    else
                        break;
                }

                if (!notExt) break;
            }

            while (numberColors > 0)
            {
                notExt = false;
                for (var i = PaletteConfig.MAX_COLORS - 1; i >= 0; i--)
                {
                    if (!palette.isActiveColor(cPalette[i, 0])) continue;
                    if (numberColors - 1 >= 0)
                    {
                        notExt = true;
                        numberColors--;
                        rPalette[cPalette[i, 0] - 1]++;
                        continue;
                    }

                    break;
                }

                if (!notExt) break;
            }

            return numberColors;
        }

        /// <summary>
        /// Counts cells that are not hidden and are empty or hold a jewel, divides by
        /// maxColorsInLevel and adds 1. Example: 40 such cells and 5 colours give 9.
        /// </summary>
        public int avarangeElementsInFieldWithBlocker()
        {
            var count = 0;
            for (var i = 0; i < field.size.i; i++)
            for (var j = 0; j < field.size.j; j++)
            {
                var box = field.getBox(i, j);
                var tile = field.getTile(i, j);

                if (tile.typeTile != TypeTile.HIDE)
                    if (box.element == null || box.element.property.typeElement == TypeElement.JEWEL) count++;
            }

            return count / maxColorsInLevel + 1;
        }

        /// <summary>
        /// Same count, read once to set the baseline.
        /// </summary>
        private int avarangeElementsInField()
        {
            var count = 0;
            for (var i = 0; i < field.size.i; i++)
            for (var j = 0; j < field.size.j; j++)
            {
                var box = field.getBox(i, j);
                var tile = field.getTile(i, j);

                if (tile.typeTile != TypeTile.HIDE)
                    if (box.element == null || box.element.property.typeElement == TypeElement.JEWEL) count++;
            }

            return count / maxColorsInLevel + 1;
        }

        /// <summary>
        /// Rows hold a colour id and its count; cells with no element or colour 0 are skipped, and
        /// colours must lie in 1..MAX_COLORS.
        /// </summary>
        private int[,] countColorOnField()
        {
            var colorsOnField = new int[PaletteConfig.MAX_COLORS, 2];

            for (var i = 0; i < PaletteConfig.MAX_COLORS; i++)
            {
                colorsOnField[i, 0] = i + 1;
            }

            for (var i = 0; i < field.size.i; i++)
            for (var j = 0; j < field.size.j; j++)
            {
                var box = field.getBox(i, j);
                if (box.element == null || box.element.color == 0) continue;

                colorsOnField[box.element.color - 1, 1] += 1;
            }

            return colorsOnField;
        }

        /// <summary>
        /// Uses the same filter as collectColorsLessThan50P, whose array is sized by this count.
        /// The half-target limit truncates, so a target of 5 gives 2.
        /// </summary>
        private int countColorsLessThan50P(int[,] colors)
        {
            var count = 0;
            var limitValue = 0;

            for (var i = 0; i < PaletteConfig.MAX_COLORS; i++)
            {
                if (colorsInvolved[i] || !palette.isActiveColor(i+1)) continue;

                limitValue = (int) (tuningStep.colourBalance[i] * PERCENT_HALF_LIMIT);
                if (colors[i, 1] <= limitValue)
                    count++;
            }

            return count;
        }

        private int[] collectColorsLessThan50P(int size, int[,] colors)
        {
            var one = new int[size];
            var limitValue = 0;

            for (int i = 0, d = 0; i < PaletteConfig.MAX_COLORS; i++)
            {
                if (colorsInvolved[i] || !palette.isActiveColor(i+1)) continue;

                limitValue = (int) (tuningStep.colourBalance[i] * PERCENT_HALF_LIMIT);
                if (colors[i, 1] <= limitValue)
                {
                    one[d] = colors[i, 0];
                    d++;
                }
            }

            return one;
        }

        /// <summary>
        /// Bubble sort ascending by count that swaps both columns and only swaps on a strictly
        /// greater count, so equal counts keep their order.
        /// </summary>
        private void sortColorArray(int[,] colors)
        {
            for (var i = 0; i < PaletteConfig.MAX_COLORS - 1; i++)
            {
                for (var j = 0; j < PaletteConfig.MAX_COLORS - i - 1; j++)
                {
                    if (colors[j, 1] > colors[j + 1, 1])
                    {
                        var rd = colors[j, 0];
                        colors[j, 0] = colors[j + 1, 0];
                        colors[j + 1, 0] = rd;

                        rd = colors[j, 1];
                        colors[j, 1] = colors[j + 1, 1];
                        colors[j + 1, 1] = rd;
                    }
                }
            }
        }
    }
}
