/*
 * Colors newly spawned, still-uncolored jewels on a match field so that the number of available
 * step matches follows a per-step tuning target, while avoiding immediate matches where the layout
 * passes allow it. initConfiguration supplies core and loop. initAnalysis then builds the
 * SColorize helper, picks the tuning step, and caches the low-priority match and step-match masks
 * that every placement check reads, so colorizeField must run only after both. Each colorizeField
 * call gathers the uncolored jewels and asks SColorize for a per-color count array. It then either
 * tries rotations of one fixed color sequence for five or fewer elements, or runs a chain of
 * layout passes that share and decrement that array. Element colors are palette indices plus one,
 * 0 means uncolored, and placement checks work by writing a trial color and reverting it to 0 on
 * rejection.
 */
using UnityEngine;
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game;
using m3core.v3.type;
using m3core.v3.service.intellij;

namespace m3core.v3.service
{
    public class ServiceIntellij
    {
        /// <summary>
        /// Reset to false by initAnalysis and flipped once at the end of every colorizeField call
        /// that gets past both early returns.
        /// </summary>
        public bool changeResetBlock;
        /// <summary>
        /// Points value of one element, set only by calculationCostOfOneElement; calcNumMatch
        /// multiplies it by SIZE_MATCH3 to get the size of one match.
        /// </summary>
        private int _costOfOneElement;
        /// <summary>
        /// Count of non-HIDE tiles, taken once in initAnalysis;
        /// layoutElementsComplexWithoutAnyLinks derives its starting color offset from it.
        /// </summary>
        private int _actionTilesInField;
        /// <summary>
        /// Value of limitation.howMuchTake seen by the last rebalancing call; initAnalysis sets -1
        /// so the first comparison differs from a non-negative counter.
        /// </summary>
        public int _lastBalancingStep;

        /// <summary>
        /// Immediate-match masks of LOW priority; isFindMatchMask iterates this list, so it cannot
        /// run before initAnalysis fills it.
        /// </summary>
        private List<MShape> _listMatchLowPriority;
        /// <summary>
        /// Step-match masks of LOW priority, read by isFindStepMatch and both hook searches; also
        /// filled only by initAnalysis.
        /// </summary>
        private List<MShapeStep> _listStepMatchLowPriority;
        //============================================
        public CoreLogic core;
        public CoreLoop loop;
        /// <summary>
        /// Active balancing entry; its numberMatches is the step-match total that colorizeField
        /// aims for, and rebalancing swaps it when the step counter equals an entry's numberStep.
        /// </summary>
        public TuningStep tuningStep;
        public SColorize sColorize;
        public ServiceFieldAnalyzer sFieldAnalyzer;
        /// <summary>
        /// Neither service is assigned inside this class; addingLowerRowsElements calls both on
        /// RECIPE_SPECIAL levels, so they must be set before colorizeField runs there.
        /// </summary>
        public ServiceCreateFieldElements sCreateElements;

        /// <summary>
        /// Color value, not palette index, that colorizeField turns into a TROGGLEHUMPERS element
        /// when the last slot of the count array is nonzero.
        /// </summary>
        private readonly int COLOR_TROGGLEHUMPERS = 7;
        /// <summary>
        /// Same-color neighbour count at which isHaveColorAround makes a placement restricted; with
        /// 1, a single matching neighbour is enough.
        /// </summary>
        private readonly int LIMIT_ELEMENTS_1 = 1;
        private readonly int SIZE_MATCH3 = 3;
        /// <summary>
        /// colorizeField uses the exhaustive rotation search only when the new elements number at
        /// most this value.
        /// </summary>
        private readonly int SIZE_MATCH5 = 5;

        private int maxColorsInLevel;

        /// <summary>
        /// Read through core on every access, so initConfiguration must run first; colorizeField
        /// declares a local array with the same name that hides this property inside that method.
        /// </summary>
        PaletteConfig palette { get { return core.levelConfig.paletteConfig; } }
        /// <summary>
        /// Ordered tuning steps from the level seed; rebalancing looks up an entry by exact
        /// numberStep.
        /// </summary>
        List<TuningStep> balancing { get { return core.levelConfig.seedConfig.balancing; } }

        public ServiceIntellij() { }

        /// <summary>
        /// Stores the references that every other member reaches the field, target and level config
        /// through; must precede initAnalysis.
        /// </summary>
        public void initConfiguration(CoreLogic core, CoreLoop loop)
        {
            this.core = core;
            this.loop = loop;
        }

        /// <summary>
        /// Order matters: SColorize must exist before rebalancing, because rebalancing writes
        /// sColorize.validStep, and both mask lists must be loaded before any placement check.
        /// </summary>
        public void initAnalysis()
        {
            changeResetBlock = false;
            _lastBalancingStep = -1;
            //--------------------- init -------------------
            maxColorsInLevel = palette.calcNumberActiveColors();
            // A new SColorize is built on every initAnalysis, which drops any state from the
            // previous one.
            sColorize = new SColorize();
            sColorize.field = core.field;
            sColorize.palette = palette;
            sColorize.maxColorsInLevel = maxColorsInLevel;
            sColorize.initService();
            //----------------------------------------------
            rebalancing();
            // Counted once here; later field changes do not update it.
            _actionTilesInField = countActionTileInField();
            //----------------------------------------------
            _listMatchLowPriority = core.sSearchMatch.findMaskByPriority(TypePriority.LOW);
            _listStepMatchLowPriority = core.sSearchSteps.getListMaskByPriority(TypePriority.LOW);
        }

        public void colorizeField()
        {
            // Picks up a new tuning step only if the step counter moved since the last call.
            rebalancing();

            List<IElement> addingElements = findAddingWhiteElements();
            // Nothing to color: the flag toggle and SColorize reset at the end are skipped too.
            if (addingElements.Count == 0) return;

            // May remove RECIPE_SPECIAL input-tile jewels from the list, which can empty it.
            addingLowerRowsElements(addingElements);
            if (addingElements.Count == 0) return;

            // Counts existing step matches on the field after deduplication, before any new
            // element is colored.
            int numberMatch = findAllStepMatchAndCount();
            // Per-color counts for exactly the number of new elements, indexed by color minus one;
            // the layout passes decrement entries as they place colors.
            int[] palette = sColorize.chooseColorsOnTheBalanceSheet(addingElements.Count);

            // A positive count in the last slot means some elements of color COLOR_TROGGLEHUMPERS
            // are to be converted after placement.
            bool troggleHumpers = palette[palette.Length - 1] > 0;

            // Turns the target into the number still missing, for example numberMatches 5 with 3
            // existing gives 2; a field that already has 6 gives -1, clamped to 0.
            numberMatch = tuningStep.numberMatches - numberMatch;
            if (numberMatch <= 0) numberMatch = 0;

            // Small batches try every rotation of one color sequence to find a layout with no
            // immediate match; the step-match budget is not used on this path.
            if (addingElements.Count <= SIZE_MATCH5)
            {
                if (!tryLayoutElementsWithBestCombo(palette, addingElements))
                {
                    // When no rotation avoids a match, SColorize swaps colors in the array and one
                    // more search runs; its result is ignored, so the last tried layout stays.
                    sColorize.replaceColor(palette);
                    tryLayoutElementsWithBestCombo(palette, addingElements);
                }
            }
            else
            {
                // Each pass returns the unspent step-match budget, which feeds the next pass.
                numberMatch = layoutElementsComplexWithoutAnyLinks(numberMatch, palette, addingElements);
                numberMatch = layoutElementsWithStepMatches(numberMatch, palette, addingElements);

                // These three passes work in order of relaxing constraints: no immediate match,
                // then no same-color neighbour, then any remaining slot with no check.
                layoutElementsWithoutMatches(palette, addingElements);
                layoutElementsWithoutAnyLinks(palette, addingElements);
                layoutElementsFinal(palette, addingElements);
            }

            // Runs after layout because only then do elements carry the color value being tested.
            if (troggleHumpers)
            {
                for (int i = 0; i < addingElements.Count; i++)
                    if (addingElements[i].color == COLOR_TROGGLEHUMPERS)
                        addingElements[i].property.typeElement = TypeElement.TROGGLEHUMPERS;
            }
            // Clears SColorize's record of colors used in this call so the next call starts fresh.
            sColorize.resetColorsInvolved();
            changeResetBlock = !changeResetBlock;
        }
        /// <summary>
        /// Builds the grid row by row, one bracket per box with its color or a blank, and writes it
        /// to the Unity console.
        /// </summary>
        private void debugField(string title)
        {
            IField field = core.field;
            string debug = title + "\nField [" + field.size.i + ", " + field.size.j + "] \n";
            for (int i = 0; i < field.size.i; i++)
            {
                for (int j = 0; j < field.size.j; j++)
                {
                    IElement el = field.boxes[i, j].element;
                    if (el != null)
                    {
                        debug += "[" + el.color + "] ";
                    }
                    else
                        debug += "[ ] ";
                }
                debug += "\n";
            }
            Debug.Log(debug);
        }

        /// <summary>
        /// Only for RECIPE_SPECIAL targets: uncolored jewels standing on INPUT_SPECIAL tiles are
        /// turned into elements of the type the field analyzer hands out, with color 0, and are
        /// dropped from the caller's list so later passes do not color them.
        /// </summary>
        public void addingLowerRowsElements(List<IElement> addingElements)
        {
            if (addingElements.Count == 0) return;

            if (core.target.type != TypeTarget.RECIPE_SPECIAL) return;

            List<IElement> linkedElements = new List<IElement>();

            foreach (var element in addingElements)
            {
                if (element.property.typeElement != TypeElement.JEWEL) continue;
                if (element.color > 0) continue;

                // The tile under the element's own box.
                ITile neighbor = core.field.getTile(element.parent);
                if (neighbor.typeTile != TypeTile.INPUT_SPECIAL) continue;

                TypeElement typeElement = sFieldAnalyzer.addedLowerRowElement();
                // NONE_ELEMENT means the analyzer has nothing more to add, so the remaining
                // candidates are left as ordinary jewels.
                if (typeElement == TypeElement.NONE_ELEMENT) break;

                element.color = 0;
                // Replaces the whole property list, so the element ends up with the new property
                // only.
                element.properties = new LinkedList<EProperty>();
                element.addProperty(sCreateElements.getProperty(typeElement));
                linkedElements.Add(element);
            }

            // Removal happens after the foreach because changing a List while enumerating it
            // throws.
            for (int i = 0; i < linkedElements.Count; i++)
                addingElements.Remove(linkedElements[i]);
        }
        /// <summary>
        /// Re-evaluates the tuning step only when the step counter changed. With no balancing data
        /// it builds a default step targeting 5 step matches, with an equal count for every color.
        /// Otherwise it takes the entry whose numberStep equals the counter, and when none matches
        /// the previous tuningStep stays in effect.
        /// </summary>
        private void rebalancing()
        {
            int changeCurStep = core.target.limitation.howMuchTake;

            // Early return keeps repeated calls within one step from doing any work.
            if (_lastBalancingStep != changeCurStep)
                _lastBalancingStep = changeCurStep;
            else return;

            if (balancing.Count == 0)
            {
                TuningStep step = new TuningStep();
                step.numberMatches = 5;
                step.numberStep = 0;
                step.colourBalance = new int[PaletteConfig.MAX_COLORS];
                // Every color gets the same balance value, derived from the visible tile count.
                int avg = avarangeElementsInField();
                for (int i = 0; i < PaletteConfig.MAX_COLORS; i++)
                {
                    step.colourBalance[i] = avg;
                }
                // Overrides the counter just stored, so a later call with any counter other than 0
                // rebuilds this default again.
                _lastBalancingStep = 0;
                tuningStep = step;
                sColorize.validStep = step;
            }
            else
            {
                // Takes the first exact match; entries are not interpolated between steps.
                for (int i = 0; i < balancing.Count; i++)
                {
                    if (changeCurStep == balancing[i].numberStep)
                    {
                        tuningStep = balancing[i];
                        sColorize.validStep = tuningStep;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Counts tiles that are not HIDE and returns count / 6 + 1 in integer math.
        /// </summary>
        private int avarangeElementsInField()
        {
            int elements = 0;
            for (int i = 0; i < core.field.size.i; i++)
            {
                for (int j = 0; j < core.field.size.j; j++)
                {
                    ITile tile = core.field.getTile(i, j);
                    if (tile.typeTile != TypeTile.HIDE) elements++;
                }
            }
            // For example 64 visible tiles give 64 / 6 = 10, plus 1 = 11; an all-hidden field
            // gives 1.
            return ((elements / 6) + 1);
        }

        #region GENERATE NEW ELEMENT METHOD
        /// <summary>
        /// Расстановка цветов по типу, противоположность "randomlyPositioningElements"
        /// </summary>
        private int layoutElementsComplexWithoutAnyLinks(int numberMatch, int[] palette, List<IElement> elements)
        {
            // Starting color index so different field sizes begin the color rotation at different
            // colors; it depends on visible tiles minus new elements.
            int shift = (_actionTilesInField - elements.Count) % PaletteConfig.MAX_COLORS;
            // Four cursors walk the list: from the front forward, from the back backward, and from
            // the middle outward both ways. With 8 elements they start at 0, 7, 4, 5 and next
            // visit 1, 6, 5, 4; indices already colored are skipped.
            int[] positions = { 0, (elements.Count - 1), (elements.Count / 2), (elements.Count / 2) + 1 };
            int[] step = { 1, -1, 1, -1 };
            int currentPosition = 0;
            int color = 0;
            for (int i = 0; i < elements.Count; i++)
            {
                for (int j = 0; j < positions.Length; j++)
                {
                    currentPosition = positions[j];
                    // Cursors run past the ends as the outer loop continues, so out-of-range
                    // positions are skipped instead of wrapped.
                    if (currentPosition < 0 || currentPosition > (elements.Count - 1)) continue;
                    if (elements[currentPosition].color != 0) continue;
                    for (int k = 0; k < palette.Length; k++)
                    {
                        // Tries colors in rotation from shift, so each position checks the same
                        // cyclic order and takes the first color that still has count and passes
                        // the checks below.
                        color = (k + shift) % PaletteConfig.MAX_COLORS;
                        if (palette[color] > 0)
                        {
                            elements[currentPosition].color = color + 1;
                            // A same-colored neighbour is accepted only if it forms a step match
                            // that the budget still pays for; otherwise the trial color is
                            // reverted and the next color is tried.
                            if (isHaveColorAround(elements[currentPosition], 8) >= LIMIT_ELEMENTS_1)// ограничнение до двух совпадений
                            {
                                if (isFindStepMatch(elements[currentPosition].parent) && numberMatch > 0)
                                {
                                    numberMatch--;
                                    palette[color]--;
                                    break;
                                }
                                else elements[currentPosition].color = 0;
                            }
                            else if (isFindStepMatch(elements[currentPosition].parent))
                            {
                                if (numberMatch > 0)
                                {
                                    numberMatch--;
                                    palette[color]--;
                                    break;
                                }
                                else elements[currentPosition].color = 0;
                            }
                            else
                            {
                                // A placement with no neighbour link and no step match is free of
                                // budget and only uses up one unit of that color.
                                palette[color]--;
                                break;
                            }
                        }
                    }
                }
                // Advances every cursor once per outer iteration, whether or not it placed a
                // color.
                for (int z = 0; z < positions.Length; z++)
                    positions[z] += step[z];
            }
            // Unspent budget goes on to layoutElementsWithStepMatches.
            return numberMatch;
        }

        /// <summary>
        /// For each uncolored element, tries the colors of its neighbours in link order and keeps
        /// the first one that forms a step match without an immediate match. Each success costs one
        /// budget unit and one unit of the most plentiful color.
        /// </summary>
        private int layoutElementsWithStepMatchesRecolors(int numberMatches, int[] palette, List<IElement> elements)
        {
            if (numberMatches <= 0) return numberMatches;
            for (int i = 0; i < elements.Count; i++)
            {
                if (numberMatches == 0) break;
                if (elements[i].color != 0) continue;
                // Holds one entry per linked neighbour with an element, so it can repeat colors
                // and include 0 for uncolored neighbours.
                List<int> twoNearestColors = getColorsAround(elements[i], 8);
                if (twoNearestColors.Count == 0) continue;
                IElement target = elements[i];
                for (int k = 0; k < twoNearestColors.Count; k++)
                {
                    target.color = twoNearestColors[k];
                    if (isFindStepMatch(target.parent) && !isFindMatchMask(target.parent) && numberMatches > 0)
                    {
                        numberMatches--;
                        decAnyColors(palette);
                        break;
                    }
                    else target.color = 0;
                }
            }
            return numberMatches;
        }

        /// <summary>
        /// Like layoutElementsWithStepMatchesRecolors, but looks for a hooked half shape of the
        /// trial color. When one is found, every uncolored element the shape gathers takes the same
        /// color, and each recolored link also costs one unit of the most plentiful color.
        /// </summary>
        private int layoutElementsWithStepMatchesRecolorsByHooks(int numberMatches, int[] palette, List<IElement> elements)
        {
            if (numberMatches <= 0) return numberMatches;
            for (int i = 0; i < elements.Count; i++)
            {
                if (numberMatches == 0) break;
                if (elements[i].color != 0) continue;
                List<int> twoNearestColors = getColorsAround(elements[i], 8);
                if (twoNearestColors.Count == 0)
                    continue;
                IElement target = elements[i];
                for (int k = 0; k < twoNearestColors.Count; k++)
                {
                    target.color = twoNearestColors[k];
                    MShapeStep step = findHalfShapeByHooks(target.parent);
                    if (step == null)
                    {
                        if (isFindMatchMask(target.parent))
                        {
                            target.color = 0;
                            continue;
                        }
                    }
                    // One budget unit per found shape, however many linked elements get colored.
                    numberMatches--;
                    decAnyColors(palette);

                    IElement[] links = step.gatheringElements(false);
                    for (int j = 0; j < links.Length; j++)
                    {
                        if (links[j].color == 0)
                        {
                            links[j].color = target.color;
                            decAnyColors(palette);
                        }
                    }
                    break;
                }
            }
            return numberMatches;
        }

        /// <param name="palette">палитра, цвет на 1 меньше в массиве</param>
        /// <returns>true - искомые матчи найдены</returns>
        private bool tryLayoutElementsWithBestCombo(int[] palette, List<IElement> elements)
        {
            // Expands the count array into a flat color sequence and assigns it to the elements in
            // list order. It rotates the sequence left one place after each failed try, for at
            // most as many tries as the sequence is long. It returns true as soon as an
            // arrangement yields no immediate match, and leaves the elements colored as last
            // tried.
            int maxElementsInPalette = 0;
            int numColor = 0;
            for (numColor = 0; numColor < PaletteConfig.MAX_COLORS; numColor++)
            {
                if (palette[numColor] > 0)
                    maxElementsInPalette += palette[numColor];
            }
            // For counts [2, 1, 0, ...] the sequence is [1, 1, 2], and the tries are [1, 1, 2],
            // [1, 2, 1], [2, 1, 1].
            int[] numColors = new int[maxElementsInPalette];

            int index = 0;
            for (numColor = 0; numColor < PaletteConfig.MAX_COLORS; numColor++)
            {
                if (palette[numColor] > 0)
                    for (int n = 0; n < palette[numColor]; n++)
                    {
                        numColors[index] = numColor + 1;
                        index++;
                    }
            }

            // The count array itself is not decremented on this path.
            for (int j = 0; j < numColors.Length; j++)
            {
                recolorizeEleemnts(numColors, elements);
                if (countNumberMatch(elements) == 0)
                {
                    return true;
                }
                scrollArray(numColors);
            }
            return false;
        }

        /// <summary>
        /// Rotates left by one in place, so [a, b, c] becomes [b, c, a]; callers here only reach it
        /// with a non-empty array.
        /// </summary>
        private void scrollArray(int[] array)
        {
            int last = array[0];
            for (int j = 1; j < array.Length; j++)
            {
                array[j - 1] = array[j];
            }
            array[array.Length - 1] = last;
        }
        /// <summary>
        /// Writes one color per sequence slot, so the element list must be at least as long as the
        /// sequence; extra elements keep whatever color they already had.
        /// </summary>
        private void recolorizeEleemnts(int[] palette, List<IElement> elements)
        {
            for (int i = 0; i < palette.Length; i++)
            {
                elements[i].color = palette[i];
            }
        }
        /// <summary>
        /// Counts new elements whose box now completes any low-priority immediate match.
        /// </summary>
        private int countNumberMatch(List<IElement> elements)
        {
            int numberMatch = 0;
            for (int i = 0; i < elements.Count; i++)
            {
                if (isFindMatchMask(elements[i].parent))
                    numberMatch++;
            }
            return numberMatch;
        }


        /// <param name="numberMatches">количество матчей</param>
        /// <param name="palette">цвета из палитры массив номер цвета на 1 больше</param>
        /// <param name="elements">элементы для расстановки</param>
        /// <returns> возвращает оставшееся количество матчей после расстановки, НЯ</returns>
        private int layoutElementsWithStepMatches(int numberMatches, int[] palette, List<IElement> elements)
        {
            // Gives each color with remaining count at most one placement that forms a step match
            // without an immediate match, spending one budget unit and one unit of that color per
            // success.
            for (int i = 0; i < PaletteConfig.MAX_COLORS; i++)
            {
                if (palette[i] == 0)
                    continue;
                if (numberMatches > 0 && tryPositionColorsWithStepMatch((i + 1), elements))
                {
                    numberMatches--;
                    palette[i]--;
                }
            }
            return numberMatches;
        }

        /// <summary>
        /// Wraps the round-robin placement that avoids immediate matches.
        /// </summary>
        private void layoutElementsWithoutMatches(int[] palette, List<IElement> elements)
        {
            tryPositionColorsWithoutMatchMethod2(palette, elements);
        }
        /// <summary>
        /// Gives each uncolored element the first color from 1 upward that creates neither a step
        /// match nor an immediate match; the unit is taken from the most plentiful color rather
        /// than the chosen one.
        /// </summary>
        private void layoutElementsWithoutMatchesRecolors(int[] palette, List<IElement> elements)
        {
            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i].color != 0)
                    continue;
                for (int r = 1; r <= PaletteConfig.MAX_COLORS; r++)
                {
                    elements[i].color = r;
                    // Rejects step matches as well as immediate ones, so accepted colors add no
                    // new moves.
                    if (isFindStepMatch(elements[i].parent)
                        || isFindMatchMask(elements[i].parent)
                        ) elements[i].color = 0;
                    else
                    {
                        decAnyColors(palette);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Places colors that have no same-colored neighbour; each attempt targets the first
        /// still-uncolored element in list order, and a rejected one is cleared back to 0.
        /// </summary>
        private void layoutElementsWithoutAnyLinks(int[] palette, List<IElement> elements)
        {
            for (int color = 0; color < PaletteConfig.MAX_COLORS; color++)
            {
                if (palette[color] <= 0)
                    continue;
                for (int mCOl = 0; mCOl < palette[color]; mCOl++)
                {
                    // A null result means every element already has a color, so this color and the
                    // ones after it have nothing left to fill.
                    IElement e = findWhiteElement(elements);
                    if (e == null) break;
                    e.color = color + 1;
                    if (isHaveColorAround(e, 8) >= LIMIT_ELEMENTS_1)// ограничнение до двух совпадений
                        e.color = 0;
                    else
                        palette[color]--;
                }
            }
        }


        /// <summary>
        /// Fills the remaining uncolored elements in list order with whatever counts are left,
        /// without any match or neighbour check and without decrementing the counts.
        /// </summary>
        private void layoutElementsFinal(int[] palette, List<IElement> elements)
        {
            for (int color = 0; color < PaletteConfig.MAX_COLORS; color++)
            {
                if (palette[color] <= 0)
                    continue;
                for (int mCOl = 0; mCOl < palette[color]; mCOl++)
                {
                    IElement e = findWhiteElement(elements);
                    if (e == null) break;
                    e.color = color + 1;

                }
            }
        }
        /// <summary>
        /// Decrements the largest count, preferring the lowest index on ties; when the largest
        /// count is 0, nothing changes. For example [2, 4, 4] becomes [2, 3, 4].
        /// </summary>
        private void decAnyColors(int[] palette)
        {
            int indColor = 0;
            int maxCount = palette[0];
            for (int i = 1; i < palette.Length; i++)
            {
                if (palette[i] > maxCount) { indColor = i; maxCount = palette[i]; }
            }
            if (maxCount != 0)
                palette[indColor]--;
        }

        /// <summary>
        /// Counts linked neighbours, over the first sides link directions, whose element has the
        /// same color as this element; missing links, boxes or elements are skipped.
        /// </summary>
        private int isHaveColorAround(IElement element, int sides = 8)
        {
            int count = 0;
            IBox target = element.parent;
            ITile tTile = core.field.getTile(target);
            for (int i = 0; i < sides; i++)
            {
                if (tTile.links[i] == null) continue;
                IBox branch = core.field.getBox(tTile.links[i].tile);
                if (branch == null || branch.element == null) continue;
                if (element.color == branch.element.color)
                    count++;
            }
            return count;
        }
        /// <summary>
        /// Collects neighbour colors in link order for the recolor passes to try.
        /// </summary>
        private List<int> getColorsAround(IElement element, int sides = 8)
        {
            List<int> colors = new List<int>();
            IBox target = element.parent;
            ITile tTile = core.field.getTile(target);
            for (int i = 0; i < sides; i++)
            {
                if (tTile.links[i] == null) continue;

                IBox branch = core.field.getBox(tTile.links[i].tile);
                if (branch.element == null) continue;
                colors.Add(branch.element.color);
            }
            return colors;
        }
        /// <summary>
        /// Returns the tile linked in direction dir, or null when that link is absent.
        /// </summary>
        private ITile actionNextTileByDir(int dir, ITile tile)
        {
            if (tile.links[dir] == null)
            {
                return null;
            }
            else
            {
                return tile.links[dir].tile;
            }
        }
        /// <summary>
        /// Colors the first uncolored element whose trial color forms a step match without an
        /// immediate match and returns true; every rejected trial is reverted, so a false result
        /// leaves all elements as they were.
        /// </summary>
        private bool tryPositionColorsWithStepMatch(int color, List<IElement> elements)
        {
            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i].color != 0)
                    continue;
                elements[i].color = color;
                if (isFindStepMatch(elements[i].parent) && !isFindMatchMask(elements[i].parent))
                {
                    return true;
                }
                else
                {
                    elements[i].color = 0;
                }
            }
            return false;
        }
        /// <summary>
        /// Finds the first uncolored element where the color forms a hooked half shape without an
        /// immediate match. It then colors every element the shape gathers, but only if the count
        /// for that color covers the element plus all its uncolored links.
        /// </summary>
        private bool tryPositionColorsWithStepMatchHook(int color, int[] palette, List<IElement> elements)
        {
            IElement card = null;
            MShapeStep step = null;
            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i].color != 0) continue;
                elements[i].color = color;
                step = findHalfShapeByHooks(elements[i].parent);
                if (step == null)
                {
                    elements[i].color = 0;
                    continue;
                }
                if (isFindMatchMask(elements[i].parent))
                {
                    elements[i].color = 0;
                    continue;
                }
                card = elements[i];
                break;
            }

            if (step == null)
            {
                if (card != null) card.color = 0;
                return false;
            }
            // Counts the chosen element plus each uncolored link; for example two uncolored links
            // need 3, so a remaining count of 2 rejects and clears the element.
            int needPositions = 1;
            IElement[] links = step.gatheringElements(false);
            for (int i = 0; i < links.Length; i++)
                if (links[i].color == 0) needPositions++;

            if (palette[color - 1] < needPositions)
            {
                card.color = 0;
                return false;
            }

            palette[color - 1] -= needPositions;

            // Colors every gathered link, including any already colored, although only the
            // uncolored ones were charged.
            for (int i = 0; i < links.Length; i++)
                links[i].color = color;

            return true;
        }



        /// <summary>
        /// Places up to the remaining count of one color, each at the first uncolored element where
        /// it creates no step match and has fewer than two same-colored neighbours; one full scan
        /// without a placement ends the loop.
        /// </summary>
        private void tryToPositionColors(int color, int[] palette, List<IElement> elements)
        {
            bool same = false;
            for (int n = 0; n < palette[color - 1]; n++)
            {
                same = false;
                for (int i = 0; i < elements.Count; i++)
                {
                    if (elements[i].color > 0) continue;
                    elements[i].color = color;

                    bool stepMatch = false;
                    stepMatch = isFindStepMatch(elements[i].parent);
                    // The limit here is two neighbours, not LIMIT_ELEMENTS_1.
                    if (stepMatch || isHaveColorAround(elements[i], 8) >= 2)
                        elements[i].color = 0;
                    else
                    {
                        same = true;
                        palette[color - 1]--;
                        break;
                    }

                }
                if (!same) break;
            }
        }

        /// <summary>
        /// Skips the palette index colorId and places a single element of the first other color
        /// with count that forms no immediate match, then returns.
        /// </summary>
        private void tryPositionColorsWithoutMatch(int colorId, int[] palette, List<IElement> elements)
        {
            for (int i = 0; i < PaletteConfig.MAX_COLORS; i++)
            {
                if (i == colorId || palette[i] == 0)
                    continue;
                for (int j = 0; j < elements.Count; j++)
                {
                    if (elements[j].color > 0)
                        continue;
                    elements[j].color = (i + 1);
                    if (isFindMatchMask(elements[j].parent))
                        elements[j].color = 0;
                    else
                    {
                        palette[i]--;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Round-robin fill: each pass lets every color with count place at most one element at the
        /// first uncolored slot that forms no immediate match, so colors alternate instead of one
        /// color filling a run.
        /// </summary>
        private void tryPositionColorsWithoutMatchMethod2(int[] palette, List<IElement> elements)
        {
            bool searching = true;
            // Repeats while the last pass placed anything; each placement lowers a count and
            // colors an element, so the loop ends once a full pass places nothing.
            while (searching)
            {
                searching = false;
                for (int i = 0; i < PaletteConfig.MAX_COLORS; i++)
                {
                    if (palette[i] == 0)
                        continue;

                    for (int j = 0; j < elements.Count; j++)
                    {
                        if (elements[j].color > 0)
                            continue;
                        elements[j].color = (i + 1);
                        if (isFindMatchMask(elements[j].parent))
                            elements[j].color = 0;
                        else
                        {
                            palette[i]--;
                            searching = true;
                            break;
                        }
                    }
                }
            }
        }
        #endregion


        #region SEARCH METHODS
        /// <summary>
        /// Returns the uncolored elements that would complete an immediate match if given this
        /// color; each trial is reverted, so the elements keep color 0.
        /// </summary>
        public List<IElement> findMatchForColor(int color, List<IElement> elements)
        {
            List<IElement> results = new List<IElement>();
            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i].color > 0) continue;
                elements[i].color = color;
                if (isFindMatchMask(elements[i].parent))
                    results.Add(elements[i]);
                elements[i].color = 0;
            }
            return results;
        }


        /// <summary>
        /// True when any LOW-priority step mask fits at this box with the current trial colors.
        /// </summary>
        public bool isFindStepMatch(IBox box)
        {
            for (int m = 0; m < _listStepMatchLowPriority.Count; m++)
            {
                if (_listStepMatchLowPriority[m].isFindShape(core.field, box, true))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the first step mask whose hooked half shape fits the box's element color, or
        /// null; the box must hold an element.
        /// </summary>
        private MShapeStep findHalfShapeByHooks(IBox box)
        {
            for (int m = 0; m < _listStepMatchLowPriority.Count; m++)
            {
                if (_listStepMatchLowPriority[m].isFindHalfShapeByHooks(box.element.color, core.field, new IBox[] { box }))
                    return _listStepMatchLowPriority[m];
            }
            return null;
        }

        /// <summary>
        /// True when any LOW-priority immediate-match mask fits at this box.
        /// </summary>
        public bool isFindMatchMask(IBox box)
        {
            for (int m = 0; m < _listMatchLowPriority.Count; m++)
            {
                if (_listMatchLowPriority[m].isFindShape(core.field, box, false))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Boolean form of findHalfShapeByHooks with the same mask order.
        /// </summary>
        private bool isFindHalfShapeByHooks(IBox box)
        {
            for (int m = 0; m < _listStepMatchLowPriority.Count; m++)
            {
                if (_listStepMatchLowPriority[m].isFindHalfShapeByHooks(box.element.color, core.field, new IBox[] { box }))
                    return true;
            }
            return false;
        }


        /// <summary>
        /// True when no element has color 0, including for an empty list.
        /// </summary>
        private bool isAllColorizeElemenets(List<IElement> elements)
        {
            for (int i = 0; i < elements.Count; i++)
                if (elements[i].color == 0) return false;
            return true;
        }

        /// <returns>Возвращает первый элемент цвет которого равен 0</returns>
        private IElement findWhiteElement(List<IElement> elements)
        {
            // Scans in list order, so the colored/uncolored order of the list decides which
            // element is filled next.
            for (int i = 0; i < elements.Count; i++)
                if (elements[i].color == 0)
                    return elements[i];
            return null;
        }

        /// <summary>
        /// Counts every step match on the field at all priorities after duplicates are merged; a
        /// null or empty search result counts as 0.
        /// </summary>
        private int findAllStepMatchAndCount()
        {
            List<StepMatch> list = core.sSearchSteps.findAllStepMatch(false, TypePriority.ALL);
            if (list != null && list.Count > 0)
            {
                // The dedupe pass nulls entries in the list it receives.
                list = removeDuplicateStepMatch(list);
                return list.Count;
            }
            return 0;
        }

        /// <summary>
        /// Same count that avarangeElementsInField divides; initAnalysis stores it in
        /// _actionTilesInField.
        /// </summary>
        private int countActionTileInField()
        {
            int count = 0;
            for (int i = 0; i < core.field.size.i; i++)
            {
                for (int j = 0; j < core.field.size.j; j++)
                {
                    ITile tile = core.field.getTile(i, j);
                    if (tile.typeTile != TypeTile.HIDE)
                        count++;
                }
            }
            return count;
        }
        /// <summary>
        /// Visible tiles per color, rounded down, plus one, based on the count cached by
        /// initAnalysis.
        /// </summary>
        private int countAvarangeElementsInField()
        {
            return ((_actionTilesInField / PaletteConfig.MAX_COLORS) + 1);
        }
        #endregion

        #region UTIL GENERATE NEW ELEMENTS

        /// <summary>
        /// Picks, in row-major order, elements flagged as newly created that are plain jewels with
        /// color 0; these are the only elements colorizeField colors.
        /// </summary>
        private List<IElement> findAddingWhiteElements()
        {
            List<IElement> list = new List<IElement>();
            for (int i = 0; i < core.field.size.i; i++)
            {
                for (int j = 0; j < core.field.size.j; j++)
                {
                    IBox box = core.field.getBox(i, j);
                    if (box.element == null || !box.element.create || box.element.color > 0
                        || box.element.property.typeElement != TypeElement.JEWEL)
                        continue;
                    list.Add(box.element);
                }
            }
            return list;
        }

        /// <summary>
        /// Groups step matches and keeps one per direction inside each group; entries consumed by a
        /// group are set to null in the input list, so later iterations skip them.
        /// </summary>
        private List<StepMatch> removeDuplicateStepMatch(List<StepMatch> stepMatches)
        {
            List<StepMatch> result = new List<StepMatch>();
            for (int i = 0; i < stepMatches.Count; i++)
            {
                if (stepMatches[i] == null) continue;
                searchAndRemoveDuplicate(stepMatches[i], stepMatches, result);
            }
            return result;
        }
        /// <summary>
        /// Keeps stepMatch and every other entry whose elements all sit on stepMatch's positions,
        /// but only the first one for each action direction. For example, three entries on the same
        /// cells moving Up, Left and Up keep the first Up and the Left.
        /// </summary>
        private void searchAndRemoveDuplicate(StepMatch stepMatch, List<StepMatch> steps, List<StepMatch> result)
        {
            // A step whose acting element is an uncolored, powerless jewel is dropped and starts
            // no group.
            if (stepMatch.actionElements.color == 0
                && stepMatch.actionElements.power == 0
                && stepMatch.actionElements.property.typeElement == TypeElement.JEWEL
                )
            {
                return;
            }

            List<Direction> listDir = new List<Direction>();
            listDir.Add(stepMatch.actionDirection);
            // The group leader itself is not nulled here; the outer loop moves past it instead.
            result.Add(stepMatch);
            for (int i = 0; i < steps.Count; i++)
            {
                if (steps[i] == null)
                    continue;
                if (steps[i].actionElements.color == 0
                    && steps[i].actionElements.power == 0
                    && steps[i].actionElements.property.typeElement == TypeElement.JEWEL
                    )
                {
                    steps[i] = null;
                    continue;
                }
                // Entries with elements outside the leader's positions stay in the list for a
                // later group.
                if (isСhildStepmatch(stepMatch, steps[i]))
                {
                    if (isHaveDirection(steps[i].actionDirection, listDir))
                    {
                        steps[i] = null;
                        continue;
                    }
                    else
                    {
                        listDir.Add(steps[i].actionDirection);
                        result.Add(steps[i]);
                        steps[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// True when every element of child sits on a position of parent; the same reference is
        /// never its own child, and a child with no elements counts as one.
        /// </summary>
        private bool isСhildStepmatch(StepMatch parent, StepMatch child)
        {
            if (parent == child)
                return false;
            for (int i = 0; i < child.elements.Count; i++)
            {
                if (!isHavePosition(child.elements[i].parent.position, parent))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Linear membership test on the directions already kept for the current group.
        /// </summary>
        private bool isHaveDirection(Direction dir, List<Direction> listDir)
        {
            for (int i = 0; i < listDir.Count; i++)
            {
                if (dir == listDir[i])
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Position equality uses PVector2.Equals on the element's box position.
        /// </summary>
        private bool isHavePosition(PVector2 pos, StepMatch step)
        {
            for (int i = 0; i < step.elements.Count; i++)
            {
                PVector2 p = step.elements[i].parent.position;
                if (pos.Equals(p))
                    return true;
            }
            return false;
        }
        #endregion

        #region SHORTAGE POINTS CALCULATION - УПРАВЛЕНИЕ КОЛИЧЕСТВОМ СТЕП-МАЧТЕЙ МЕНТОДОМ ДИФФИРЕНЦИАЦИИ
        /// <summary>
        /// Возвращает очков не хватает
        /// </summary>
        private int diffCheckPoint(ITarget target, CheckPoint point)
        {
            // Positive means points still missing to reach the checkpoint; zero or negative means
            // it is reached.
            return (point.value - target.calculationProgressValue());
        }

        /// <summary>
        /// Turns missing progress into a match count: score and recipe targets count whole matches
        /// of SIZE_MATCH3 elements at _costOfOneElement each, special recipes give 0, and
        /// clear-floor passes the value through. The chunk size depends on
        /// calculationCostOfOneElement having set a positive cost first.
        /// </summary>
        private int calcNumMatch(int value, ITarget target)
        {
            int size = (SIZE_MATCH3 * _costOfOneElement);
            int numMatch = 0;
            switch (target.type)
            {
                case TypeTarget.HIGHT_SCORE:
                case TypeTarget.RECIPE:
                    // Counts only full chunks: with cost 10 the chunk is 30, and 70 goes to 40 and
                    // then 10, counting 2, then -20 stops without counting.
                    while (value > 0)
                    {
                        value -= size;
                        if (value >= 0)
                            numMatch++;
                    }
                    return numMatch;
                case TypeTarget.RECIPE_SPECIAL: return 0;
                // For clear-floor targets the value is used directly as the match count.
                case TypeTarget.CLEAR_FLOOR: return value;
            }
            return 0;
        }

        /// <summary>
        /// Score targets take the point value of a JEWEL from the designs connector, the other
        /// listed target types use 1, and any other type leaves the previous cost unchanged.
        /// </summary>
        private void calculationCostOfOneElement()
        {
            switch (core.target.type)
            {
                case TypeTarget.HIGHT_SCORE:
                    _costOfOneElement = core.sConnectorDesigns.findPointsPreProperty(TypeElement.JEWEL);
                    break;
                case TypeTarget.RECIPE:
                    _costOfOneElement = 1;
                    break;
                case TypeTarget.RECIPE_SPECIAL:
                    _costOfOneElement = 1;
                    break;
                case TypeTarget.CLEAR_FLOOR:
                    _costOfOneElement = 1;
                    break;
            }
        }
        #endregion
    }
}
