using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.type;

namespace m3core.v3.service
{
    public class ServiceShufflingField
    {
        // The minimum number of tiles per match.
        private const int MATCH_KITTEN = 3;

        private List<ShuffleUnit> shuffleInfoList;
        public ITarget target;
        public ServiceIntellij sIntellij;
        public ServiceSearchStepMatch sSearchStepMatch;

        public ServiceShufflingField()
        {
            
        }

        private IField _field { get; set; }
        public IField field
        {
            get { return _field; }
            set { _field = value; }
        }

        public TypeTarget typeTarget
        {
            get { return target.type; }
        }

        /// <summary>
        /// Entry point for an animated reshuffle. Returns one ShuffleUnit per shuffleable plain
        /// piece: swapped pieces get their start and finish spots, every other one gets a unit
        /// whose start equals finish, so the caller can animate the whole board from one list.
        /// </summary>
        public List<ShuffleUnit> shuffleFieldWithInfo(int matchesCount)
        {
            shuffleInfoList = new List<ShuffleUnit>();

            // One more ready move than matches is requested, so that after the requested matches
            // clear at least one move is still left.
            int stepMatchCount = matchesCount + 1;

            //shuffle field with shuffleInfoList;

            shufflingFieldWithMatches(matchesCount, stepMatchCount);

            for (var i = 0; i < field.size.i; i++)
            {
                for (var j = 0; j < field.size.j; j++)
                {
                    // Spots already recorded by a swap are skipped so no piece is listed twice.
                    // Exists scans the whole list per cell, so this is quadratic in board size.
                    if (shuffleInfoList.Exists(x => x.startPos.equalsPosition(i, j)
                                                      || x.finishPos.equalsPosition(i, j)))
                    {
                        continue;
                    }

                    IBox box = field.getBox(i, j);
                    if (box.element == null || 
                        box.element.power != TypePower.NO_POWER ||
                        !box.element.property.shuffling)
                    {
                        continue; 
                    }
                    
                    ShuffleUnit shuffleUnit = new ShuffleUnit();
                    shuffleUnit.startPos = box.position;
                    shuffleUnit.finishPos = box.position;
                    shuffleUnit.gElementA = GElement.convertToGObject(box.element);
                    shuffleInfoList.Add(shuffleUnit);
                }
            }
            
            return shuffleInfoList;
        }

        /// <summary>
        /// With zero or fewer matches requested, one pass is made with a single match and
        /// MATCH_KITTEN ready moves instead of the caller's numbers.
        /// </summary>
        private void shufflingFieldWithMatches(int matchCount, int stepMatchCount)
        {
            if (matchCount > 0)
            {
                shuffleElements(matchCount, stepMatchCount);
            }
            else
            {
                shuffleElements(1, MATCH_KITTEN);
            }
        }

        public List<IElement> shufflingFieldByTarget(int matchesCount)
        {
            shufflingFieldByTarget(0, matchesCount);
            List<IElement> result = addElements();
            return result;
        }

        /// <summary>
        /// matchesCount is ignored here; only ready moves are set up, with no matches.
        /// </summary>
        public List<IElement> shufflingFieldByTarget(int matchesCount, int stepmatchesCount)
        {
            shuffleElements(0, stepmatchesCount);
            List<IElement> result = addElements();
            return result;
        }

        /// <summary>
        /// Clears the active marks before and after. Inside the pass active means already placed
        /// this shuffle; leaving marks set afterwards would make the next shuffle treat those
        /// pieces as locked.
        /// </summary>
        private void shuffleElements(int match, int matchStep)
        {
            resetActive();
            shuffleByTarget(typeTarget, matchStep, match);
            resetActive();
        }

        /// <summary>
        /// Order matters: matches and ready moves are placed first and mark their pieces active, so
        /// the row and column mirror passes that follow only swap the remaining pieces.
        /// </summary>
        private void shuffle(int match, int matchStep)
        {
            if (match > 0)
            {
                setMatch(match);
            }

            setStepMatch(matchStep);
            shuffleByRows();
            shuffleByColumn();
        }

        /// <summary>
        /// Mirrors each row around its middle, pairing column j with column size.j-1-j. For a width
        /// of 7, columns 0-6, 1-5 and 2-4 are paired and column 3 stays.
        /// </summary>
        private void shuffleByRows()
        {
            for (int i = 0; i < field.size.i; i++)
            {
                for (int j = 0; j < field.size.j/2; j++)
                {
                    IBox boxA = field.getBox(i, j);
                    IBox boxB = field.getBox(i, field.size.j - j - 1);

                    checkReplaceBoxes(boxA, boxB);
                }
            }
        }

        /// <summary>
        /// Same mirror along columns: row i pairs with row size.i-1-i, and a middle row of an odd
        /// height is left in place.
        /// </summary>
        private void shuffleByColumn()
        {
            for (int i = 0; i < field.size.i/2; i++)
            {
                for (int j = 0; j < field.size.j; j++)
                {
                    IBox boxA = field.getBox(i, j);
                    IBox boxB = field.getBox(field.size.i - i - 1, j);

                    checkReplaceBoxes(boxA, boxB);
                }
            }
        }

        /// <summary>
        /// Pairs (i, j) with (j, i), so it assumes a square board; on a non-square one getBox
        /// receives indices outside the board.
        /// </summary>
        private void shuffleByRowColumn()
        {
            for (int i = 0; i < field.size.i; i++)
            {
                for (int j = 0; j < field.size.j; j++)
                {
                    IBox boxA = field.getBox(i, j);
                    IBox boxB = field.getBox(j,i);

                    checkReplaceBoxes(boxA, boxB);
                }
            }
        }
        
        /// <summary>
        /// Swaps two pieces only if the swap creates neither a match nor a ready move at either
        /// spot. Colours are swapped tentatively, tested and always swapped back before the real
        /// element swap, so the board is unchanged whenever this returns false.
        /// </summary>
        private bool checkReplaceBoxes(IBox boxA, IBox boxB)
        {
            if (!isValidElement(boxA) || !isValidElement(boxB))
            {
                return false;
            }

            if (boxA.element.color == boxB.element.color)
            {
                return false;
            }
            // A neighbour of A already holding B's colour (or the reverse) would make a pair next
            // to the moved piece, so such swaps are refused before the costlier match searches.
            bool isHaveColorAroundA = isHaveColorAround(boxA, boxB.element.color);
            bool isHaveColorAroundB = isHaveColorAround(boxB, boxA.element.color);

            if (isHaveColorAroundA || isHaveColorAroundB)
            {
                return false;
            }

            bool check1, check2;
            int color = boxA.element.color;

            boxA.element.color = boxB.element.color;
            boxB.element.color = color;

            check1 = isMatchBox(boxA);
            check2 = isMatchBox(boxB);
            
            // These results are unused; isMatchStepBox below repeats the same search.
            getMatchStepElements(boxA);
            getMatchStepElements(boxB);

            bool check3 = isMatchStepBox(boxA);
            bool check4 = isMatchStepBox(boxB);

            // Restores the original colours before any decision; replaceElements then moves the
            // whole elements, so the colours must be back on their own pieces first.
            boxB.element.color = boxA.element.color;
            boxA.element.color = color;

            /*check min result with match*/
            if (check1 || check2)
            {
                return false;
            }

            if (check4 || check3)
            {
                return false;
            }

           bool result = replaceElements(boxA, boxB);
           return result;
        }

        /// <summary>
        /// Swaps the piece in box with its neighbour in the move's action direction. Returns false
        /// when there is no direction, no neighbour, or either piece may not be moved.
        /// </summary>
        private bool setMatchFromStep(StepMatch matchStep, IBox box)
        {
            Direction direction = matchStep.actionDirection;
            ITile tile = field.getTile(box);

            if (direction == Direction.DIR_NON)
            {
                return false;
            }
            ITileLink<ITile> link = tile.links[(int)direction];
            if (link == null)
            {
                return false;
            }
            ITile replaceTile = link.tile;
            IBox replaceBox = field.getBox(replaceTile);

            if(!isValidElement(box) || !isValidElement(replaceBox))
            {
                return false;
            }

            replaceElements(box, replaceBox);
            return true;
        }
        
        private bool isMatchBox(IBox box)
        {
            return sIntellij.isFindMatchMask(box);
        }

        private bool isMatchStepBox(IBox box)
        {
            StepMatch stepResult = getMatchStepElements(box);
            return stepResult != null;
        }

        private List<IBox> getBoxes(List<List<IBox>> boxes)
        {
            List<IBox> result = new List<IBox>();
            if (boxes == null)
            {
                return result;
            }
            for (int i = 0, iCount = boxes.Count; i < iCount; i++)
            {
                var part = boxes[i];
                if (part != null && part.Count > 0)
                {
                    for (int j = 0, jCount = part.Count; j < jCount; j++)
                    {
                        IBox box = part[j];
                        result.Add(box);
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Refuses when a match was found and either none was wanted or the wanted count is already
        /// reached; any other case is allowed.
        /// </summary>
        private bool checMatchesAvailable(int matches, int currentMatches,
                                          bool matchA, bool matchB)
        {
            if (matches == 0)
            {
                if (matchA || matchB)
                {
                    return false;
                }
            }
            
            if (matches == currentMatches)
            {
                if (matchA || matchB)
                {
                    return false;
                }
            }

            return true;
        }

        private StepMatch getMatchStepElements(IBox box)
        {
            return sSearchStepMatch.findStepMatch(box.position, false);
        }

        public List<IElement> shuffleWithMatches(int matchesCount)
        {
            shuffle(matchesCount, 0);
            List<IElement> result = addElements();
            resetActive();
            return result;
        }

        public List<IElement> shuffleWithMatchStep(int matchesStepsCount)
        {
            shuffle(0, matchesStepsCount);
            List<IElement> result = addElements();
            resetActive();
            return result;
        }

        /// <summary>
        /// Swaps the pieces of two boxes and fixes their parent links, refusing when either piece
        /// is already active or not shuffleable. Both pieces are marked active so no later step
        /// moves them again within the same shuffle.
        /// </summary>
        private bool replaceElements(IBox box, IBox replaceBox)
        {
            if (box != null && replaceBox != null)
            {
                IElement replaceElement = replaceBox.element;
                IElement element = box.element;
                if (replaceElement.active || element.active ||
                    !replaceElement.property.shuffling ||
                    !element.property.shuffling)
                {
                    return false;
                }

                // The shuffle info is recorded before the swap so each unit's start position and
                // element describe the piece before it moves.
                setShuffleInfo(box, replaceBox);
                replaceBox.element = box.element;
                box.element = replaceElement;
                replaceBox.element.parent = replaceBox;
                box.element.parent = box;
                setActive(box, true);
                setActive(replaceBox, true);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Only records while a list exists; it is created in shuffleFieldWithInfo, so the other
        /// public shuffles swap pieces without recording them.
        /// </summary>
        private void setShuffleInfo(IBox box, IBox replaceBox)
        {
            if (shuffleInfoList != null)
            {
                ShuffleUnit shuffleUnitFirst = new ShuffleUnit();
                shuffleUnitFirst.startPos = box.position;
                shuffleUnitFirst.finishPos = replaceBox.position;
                shuffleUnitFirst.gElementA = GElement.convertToGObject(box.element);
                
                ShuffleUnit shuffleUnitSecond = new ShuffleUnit();
                shuffleUnitSecond.startPos = replaceBox.position;
                shuffleUnitSecond.finishPos = box.position;
                shuffleUnitSecond.gElementA = GElement.convertToGObject(replaceBox.element);

                shuffleInfoList.Add(shuffleUnitFirst);
                shuffleInfoList.Add(shuffleUnitSecond);
            }
        }

        /// <summary>
        /// A box can take part only when it holds a plain (POWER_NON) shuffleable piece not yet
        /// placed in this shuffle.
        /// </summary>
        private bool isValidElement(IBox box)
        {
            if (box == null || box.element == null)
            {
                return false;
            }

            if (!box.element.property.shuffling)
            {
                return false;
            }
            if (box.element.active)
            {
                return false;
            }
            if(box.element.power != TypePower.NO_POWER)
            {
                return false;
            }
            return true;
        }

        private void resetActive()
        {
            for (int i = 0; i < field.size.i; i++)
            {
                for (int j = 0; j < field.size.j; j++)
                {
                    IBox box = field.getBox(i, j);
                    setActive(box, false);
                }
            }
        }

        private void setActive(IBox box, bool value)
        {
            if (box != null && box.element != null)
            {
                IElement ele = box.element;
                ele.active = value;
            }
        }

        private void setActive(List<IElement> elementsList, bool value)
        {
            for (int i = 0, iCount = elementsList.Count; i < iCount; i++)
            {
                IElement ele = elementsList[i];
                ele.active = value;
            }
        }

        private void setActive(IElement[] elementsList, bool value)
        {
            for (int i = 0, iCount = elementsList.Length; i < iCount; i++)
            {
                IElement ele = elementsList[i];
                ele.active = value;
            }
        }

        private void setActive(List<IBox> boxList, bool value)
        {
            if (boxList == null)
            {
                return;
            }
            for (int i = 0, iCount = boxList.Count; i < iCount; i++)
            {
                IBox box = boxList[i];
                setActive(box, value);
            }
        }

        private List<IElement> addElements()
        {
            List<IElement> result = new List<IElement>();
            for (int i = 0; i < field.size.i; i++)
            {
                for (int j = 0; j < field.size.j; j++)
                {
                    IBox box = field.boxes[i, j];
                    if (box == null || box.element == null)
                    {
                        continue;
                    }
                    if(box.element.power != TypePower.NO_POWER)
                    {
                        continue;
                    }
                    if (box.element.property.shuffling)
                    {
                        result.Add(box.element);
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Looks at the four direct neighbours through the tile links; empty links and empty boxes
        /// are ignored.
        /// </summary>
        private bool isHaveColorAround(IBox box, int color)
        {
            ITile tile = field.getTile(box);

            for (int i = 0; i < 4; i++)
            {
                if (tile.links[i] == null)
                {
                    continue;
                }

                IBox boxAround = field.getBox(tile.links[i].tile);

                if (boxAround == null || boxAround.element == null)
                {
                    continue;
                }

                if (color == boxAround.element.color)
                {
                    return true;
                }
            }

            return false;
        }

        /***************************************************/
        /******************SHUFFLE BY TARGET*****************/
        /***************************************************/

        private void shuffleByTarget(TypeTarget type, int stepCount, int matchesCount)
        {
            if (matchesCount > 0)
            {
                shuffleMakeMatches(type, matchesCount);
            }
            int count = shuffleMakeStep(type, stepCount);
            shuffle(0, count);
        }

        private int shuffleMakeStep(TypeTarget type, int count)
        {
            int resultCount = 0;
            switch (type)
            {
                case TypeTarget.RECIPE:
                    resultCount = setStepMatchByRecipe(count);
                    break;
                case TypeTarget.RECIPE_SPECIAL:
                    resultCount = setStepMatchByRecipeSpecial(count);
                    break;
                case TypeTarget.CLEAR_FLOOR:
                    resultCount = setStepMatchByClearFloor(count);
                    break;
                case TypeTarget.HIGHT_SCORE:
                    resultCount = setStepMatchByHighScore(count);
                    break;
            }

            return resultCount;
        }

        /// <summary>
        /// Returns how many matches could not be placed. For HIGHT_SCORE the result is always 0
        /// because that case does not report a count.
        /// </summary>
        private int shuffleMakeMatches(TypeTarget type,
            int count)
        {
            int resultCount = 0;
            switch (type)
            {
                case TypeTarget.RECIPE:
                    resultCount = setMatchByRecipe(count, TypePriority.LOW);
                    break;
                case TypeTarget.RECIPE_SPECIAL:
                    resultCount = setMatchByRecipeSpecial(count);
                    break;
                case TypeTarget.CLEAR_FLOOR:
                    resultCount = setMatchByClearFloor(count);
                    break;
                case TypeTarget.HIGHT_SCORE:
                    setMatchByHighScore(count);
                    break;
            }

            return resultCount;
        }

        /// <summary>
        /// Tries the target colours, least collected first, one ready move per colour, until count
        /// is reached. Returns the missing amount, which can be negative when more were placed.
        /// With no target colours the full count is returned.
        /// </summary>
        private int setStepMatchByRecipe(int count)
        {
            int elementsCount = MATCH_KITTEN;
            int[] targetColors = getTargetsColors(true);
            int color = 0;

            int result = 0;
            for (int i = 0, iCount = targetColors.Length; i < iCount; i++)
            {
                color = targetColors[i];
                result += replaceByColor(elementsCount, color);
                if (result >= count)
                {
                    break;
                }
            }

            return count - result;
        }

        private int setMatchByRecipe(int count, TypePriority priority)
        {
            int elementsCount = MATCH_KITTEN;
            int[] targetColors = getTargetsColors(true);
            int color = 0;

            int result = 0;
            for (int i = 0, iCount = targetColors.Length; i < iCount; i++)
            {
                color = targetColors[i];
                result += replaceMatchByColor(elementsCount, color);
                if (result >= count)
                {
                    break;
                }
            }

            return count - result;
        }


        /// <summary>
        /// Places ready moves next to the pieces right below grab pieces, or below the special
        /// input tiles when there are none.
        /// </summary>
        private int setStepMatchByRecipeSpecial(int count)
        {
            int elementsCount = MATCH_KITTEN;
            List<IElement> boots = getBootsBottomElements();
            int resultCount = 0;
            for (int i = 0; i < count; i++)
            {
                resultCount += replaceElementsByElements(elementsCount, boots);
            }
            return count - resultCount;
        }

        /// <summary>
        /// When the board holds no grab pieces, falls back to the special input tiles and takes the
        /// pieces one step along their main link.
        /// </summary>
        private List<IElement> getBootsBottomElements()
        {
            List<IElement> boots = getBootsElements();
            if (boots == null || boots.Count == 0)
            {
                List<ITile> inputSpecialTiles = getInputSpecialTiles();
                List<IElement> result = getBootsElementsMainLink(inputSpecialTiles);
                return result;
            }

            return getBootsElementsMainLink(boots);
        }

        private List<IElement> getBootsElementsMainLink(List<ITile> boots)
        {
            List<IElement> bootsBottom = new List<IElement>();
            foreach (var boot in boots)
            {
                ITileLink<ITile> mainLink = boot.findMainLink();
                if (mainLink != null && mainLink.tile != null)
                {
                    ITile bottom = mainLink.tile;
                    IBox box = field.getBox(bottom);
                    IElement element = box.element;
                    if (element != null)
                    {
                        bootsBottom.Add(element);
                    }
                }
            }

            return bootsBottom;
        }

        public List<IElement> getBootsElementsMainLink(List<IElement> boots)
        {
            List<IElement> bootsBottom = new List<IElement>();
            foreach (var boot in boots)
            {
                IBox bootBox = boot.parent;
                ITile tileBoot = field.getTile(bootBox);
                ITileLink<ITile> mainLink = tileBoot.findMainLink();
                if (mainLink != null && mainLink.tile != null)
                {
                    ITile bottom = mainLink.tile;
                    IBox box = field.getBox(bottom);
                    IElement element = box.element;
                    if (element != null)
                    {
                        bootsBottom.Add(element);
                    }
                }
            }

            return bootsBottom;
        }

        private List<IElement> getBootsElements()
        {
            List<IElement> result = new List<IElement>();
            for (int i = 0; i < field.size.i; i++)
            {
                for (int j = 0; j < field.size.j; j++)
                {
                    IBox box = field.getBox(i, j);
                    IElement element = box.element;
                    if (element != null && element.property.grab)
                    {
                        result.Add(element);
                    }
                }
            }

            return result;
        }

        private List<ITile> getInputSpecialTiles()
        {
            List<ITile> inputTiles = field.getInputTiles();
            List<ITile> result = new List<ITile>();
            for (int i = 0; i < inputTiles.Count; i++)
            {
                if (inputTiles[i].typeTile == TypeTile.INPUT_SPECIAL)
                {
                    result.Add(inputTiles[i]);
                }
            }

            return result;
        }

        private int setMatchByRecipeSpecial(int count)
        {
            int elementsCount = MATCH_KITTEN;
            List<IElement> boots = getBootsBottomElements();
            int result = 0;
            for (int i = 0; i < count; i++)
            {
                result += replaceMatchElementsByElements(elementsCount, boots);
            }
            return count - result;
        }

        private int setStepMatchByHighScore(int count)
        {
            int elementsCount = MATCH_KITTEN;
            int result = 0;
            for (int i = 0; i < count; i++)
            {
                IElement[] elements = getElementsByColor(elementsCount);
                ShufflePlaceType type = getTypePlace(i);
                StepMatch stepMatch = getPlaceStepMatch(type);
                if (stepMatch != null && elements != null && elements.Length >= 3)
                {
                    int color = elements[0].color;
                    bool resultReplace = replaceElements(elements, stepMatch.elements, color);
                    if (resultReplace)
                    {
                        result++;
                    }
                }
            }

            return count - result;
        }

        /// <summary>
        /// Spreads moves across the board corners by index. 0, 4 and 8 go to right-bottom, 3 and 9
        /// to left-bottom, 2, 6 and 10 to right-top, and 1, 5 and 7 to left-top. Zero is a multiple
        /// of 4, so the first move always goes right-bottom.
        /// </summary>
        private ShufflePlaceType getTypePlace(int count)
        {
            if (count%4 == 0)
            {
                return ShufflePlaceType.PLACE_RIGHT_BOTTOM;
            }
            if (count%3 == 0)
            {
                return ShufflePlaceType.PLACE_LEFT_BOTTOM;
            }
            if (count%2 == 0)
            {
                return ShufflePlaceType.PLACE_RIGHT_TOP;
            }

            return ShufflePlaceType.PLACE_LEFT_TOP;
        }

        /// <summary>
        /// Same as the ready-move version, but the mover's swap partner takes the action piece's
        /// place in the pattern, so after recolouring the pattern is already a match instead of a
        /// move.
        /// </summary>
        private void setMatchByHighScore(int count)
        {
            int elementsCount = MATCH_KITTEN;
            for (int i = 0; i < count; i++)
            {
                IElement[] elements = getElementsByColor(elementsCount);
                ShufflePlaceType type = getTypePlace(i);
                StepMatch stepMatch = getPlaceStepMatch(type);
                if (stepMatch == null)
                {
                    continue;
                }

                IElement swapElement = getSwapElement(stepMatch);
                // Removing actionElements and adding the piece it would swap with makes the
                // recoloured set lie in a line, which turns the ready move into a standing match.
                stepMatch.elements.Remove(stepMatch.actionElements);
                stepMatch.elements.Add(swapElement);
                if (stepMatch != null && elements != null && elements.Length >= 3)
                {
                    int color = elements[0].color;
                    replaceElements(elements, stepMatch.elements, color);
                }
            }
        }

        private int setStepMatchByClearFloor(int count)
        {
            int elementsCount = MATCH_KITTEN;
            int result = 0;
            List<IElement> substrateElements = getSubstrateElements();
            for (int i = 0; i < count; i++)
            {
                result += replaceElementsByElements(elementsCount, substrateElements);
            }
            return count - result;
        }

        public List<IElement> getSubstrateElements()
        {
            List<IElement> result = new List<IElement>();
            for (int i = 0; i < field.size.i; i++)
            {
                for (int j = 0; j < field.size.j; j++)
                {
                    IBox box = field.getBox(i, j);
                    IElement element = box.element;
                    if (element != null && box.substrate != null && box.substrate.numberLayer > 0)
                    {
                        result.Add(element);
                    }
                }
            }

            return result;
        }

        private int setMatchByClearFloor(int count)
        {
            int elementsCount = MATCH_KITTEN;
            int result = 0;
            List<IElement> substrateElements = getSubstrateElements();
            for (int i = 0; i < count; i++)
            {
                result += replaceMatchElementsByElements(elementsCount, substrateElements);
            }
            return count - result;
        }

        /// <summary>
        /// Places one ready move at a special piece using the first colour with at least three free
        /// pieces. Returns 1 on success and 0 otherwise, so callers can sum the results.
        /// </summary>
        private int replaceElementsByElements(int elementsCount, List<IElement> specialElements)
        {
            IElement[] elements = getElementsByColor(elementsCount);

            StepMatch stepMatch = getPlaceStepMatch(specialElements);
            if (stepMatch != null && elements != null && elements.Length >= 3)
            {
                int color = elements[0].color;
                bool resultReplace = replaceElements(elements, stepMatch.elements, color);
                if (resultReplace)
                {
                    return 1;
                }
            }

            return 0;
        }

        private int replaceMatchElementsByElements(int elementsCount, List<IElement> specialElements)
        {
            IElement[] elements = getElementsByColor(elementsCount);

            StepMatch stepMatch = getPlaceStepMatch(specialElements);
            if (stepMatch != null && elements != null && elements.Length >= 3)
            {
                IElement swapElement = getSwapElement(stepMatch);
                stepMatch.elements.Remove(stepMatch.actionElements);
                stepMatch.elements.Add(swapElement);
                int color = elements[0].color;
                bool resultReplace = replaceElements(elements, stepMatch.elements, color);
                if (resultReplace)
                {
                    return 1;
                }
            }

            return 0;
        }

        private void setStepMatch(int count)
        {
            int elementsCount = MATCH_KITTEN;
            for (int i = 0; i < count; i++)
            {
                IElement[] elements = getElementsByColor(elementsCount);
                ShufflePlaceType type = getTypePlace(i);
                StepMatch stepMatch = getPlaceStepMatch(type);
                // Requires exactly three pieces, where the other callers accept three or more;
                // getElementsByColor returns a fixed length, so both are the same here.
                if (stepMatch != null && elements != null && elements.Length == 3)
                {
                    int color = elements[0].color;
                    replaceElements(elements, stepMatch.elements, color);
                }
            }
        }

        private void setMatch(int count)
        {
            int elementsCount = MATCH_KITTEN;
            for (int i = 0; i < count; i++)
            {
                IElement[] elements = getElementsByColor(elementsCount);
                ShufflePlaceType type = getTypePlace(i);
                StepMatch stepMatch = getPlaceStepMatch(type);
                if (stepMatch != null)
                {
                    IElement swapElement = getSwapElement(stepMatch);
                    stepMatch.elements.Remove(stepMatch.actionElements);
                    stepMatch.elements.Add(swapElement);
                    if (elements != null && elements.Length >= 3 &&
                        isValidElements(stepMatch.elements))
                    {
                        int color = elements[0].color;
                        replaceElements(elements, stepMatch.elements, color);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first ready move found from a free plain jewel in the list. An empty or null
        /// list falls back to the left-top board scan, but a list with no usable jewel returns null
        /// without that fallback.
        /// </summary>
        private StepMatch getPlaceStepMatch(List<IElement> elements)
        {
            StepMatch result = null;
            if (elements != null && elements.Count > 0)
            {
                for (int i = 0; i < elements.Count; i++)
                {
                    IElement element = elements[i];
                    if (element.active == false &&
                        element.property.typeElement == TypeElement.JEWEL &&
                        element.power == TypePower.NO_POWER)
                    {
                        result = sSearchStepMatch.findStepMatch(element.parent.position, false);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }
            }
            else
            {
                result = getPlaceStepMatch();
            }

            return result;
        }

        private int replaceByColor(int elementsCount, int color)
        {
            IElement[] elements = getElementsByColor(elementsCount, color);
            StepMatch stepMatch = getPlaceStepMatch();
            if (stepMatch != null && elements != null &&
                elements.Length >= 3)
            {
                bool resultReplace = replaceElements(elements, stepMatch.elements, color);
                if (resultReplace)
                {
                    return 1;
                }
            }

            return 0;
        }

        private int replaceMatchByColor(int elementsCount, int color)
        {
            IElement[] elements = getElementsByColor(elementsCount, color);
            StepMatch stepMatch = getPlaceStepMatch();
            if (stepMatch != null && elements != null &&
                elements.Length >= 3)
            {
                IElement swapElement = getSwapElement(stepMatch);
                stepMatch.elements.Remove(stepMatch.actionElements);
                stepMatch.elements.Add(swapElement);
                bool resultReplace = replaceElements(elements, stepMatch.elements, color);
                if (resultReplace)
                {
                    return 1;
                }
            }

            return 0;
        }
        
        /// <summary>
        /// Returns the piece the action piece would swap with, one step in the action direction.
        /// </summary>
        private IElement getSwapElement(StepMatch stepMatch)
        {
            IElement element = stepMatch.actionElements;
            Direction direction = stepMatch.actionDirection;
            PVector2 position = field.getPositionByDirectionRect(direction, element.parent.position);
            return field.getBox(position).element;
        }

        private StepMatch getPlaceStepMatch(ShufflePlaceType type = ShufflePlaceType.PLACE_LEFT_TOP)
        {
            switch (type)
            {
                case ShufflePlaceType.PLACE_LEFT_TOP:
                    return placeStepMatchLeftTop();
                case ShufflePlaceType.PLACE_RIGHT_TOP:
                    return placeStepMatchRightTop();
                case ShufflePlaceType.PLACE_LEFT_BOTTOM:
                    return placeStepMatchLeftBottom();
                case ShufflePlaceType.PLACE_RIGHT_BOTTOM:
                    return placeStepMatchRightBottom();
                default:
                    return null;
            }
        }

        /// <summary>
        /// The four scans differ only in scan order, which decides the corner where the first
        /// usable pattern is found.
        /// </summary>
        private StepMatch placeStepMatchLeftTop()
        {
            for (int i = 0; i < field.size.i; i++)
            {
                for (int j = 0; j < field.size.j; j++)
                {
                    IBox box = field.getBox(i, j);

                    StepMatch result = getStep(box);
                    if (result != null && isValidElements(result.elements))
                    {
                        return result;
                    }
                }
            }

            return null;
        }

        private StepMatch placeStepMatchRightTop()
        {
            for (int i = 0; i < field.size.i; i++)
            {
                for (int j = field.size.j - 1; j >= 0; j--)
                {
                    IBox box = field.getBox(i, j);

                    StepMatch result = getStep(box);
                    if (result != null && isValidElements(result.elements))
                    {
                        return result;
                    }
                }
            }

            return null;
        }

        private StepMatch placeStepMatchLeftBottom()
        {
            for (int i = field.size.i - 1; i >= 0; i--)
            {
                for (int j = 0; j < field.size.j; j++)
                {
                    IBox box = field.getBox(i, j);

                    StepMatch result = getStep(box);
                    if (result != null && isValidElements(result.elements))
                    {
                        return result;
                    }
                }
            }

            return null;
        }

        private StepMatch placeStepMatchRightBottom()
        {
            for (int i = field.size.i - 1; i >= 0; i--)
            {
                for (int j = field.size.j - 1; j >= 0; j--)
                {
                    IBox box = field.getBox(i, j);

                    StepMatch result = getStep(box);
                    if (result != null && isValidElements(result.elements))
                    {
                        return result;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Looks for a ready-move shape at the box regardless of colour. The shape is kept only if
        /// all its pieces can still be moved.
        /// </summary>
        private StepMatch getStep(IBox box)
        {
            if (isValidElement(box))
            {
                StepMatch result = sSearchStepMatch.findStepMatchWithoutColor(box);
                if (result != null && isValidElements(result.elements))
                {
                    return result;
                }
            }

            return null;
        }

        private bool isValidElements(List<IElement> elements)
        {
            IBox box;
            for (int i = 0, iCount = elements.Count; i < iCount; i++)
            {
                box = elements[i].parent;
                if (!isValidElement(box))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds a pattern so every piece in stepElements ends up with the given colour, by
        /// swapping each off-colour piece with one from elements. Returns false when elements is
        /// too short to cover an off-colour slot at index i, which can leave earlier swaps already
        /// applied. On success every involved piece is marked active so later passes in the same
        /// shuffle leave them alone.
        /// </summary>
        private bool replaceElements(IElement[] elements, List<IElement> stepElements,
            int color)
        {
            if (elements == null || stepElements == null)
            {
                return false;
            }

            for (int i = 0; i < stepElements.Count; i++)
            {
                if (stepElements[i].color == color)
                {
                    continue;
                }

                // Index i of the pattern is paired with index i of the colour pool, so a pattern
                // longer than the pool cannot be completed even if the pool has unused pieces
                // elsewhere.
                if (elements.Length <= i || elements[i] == null)
                {
                    return false;
                }

                for (int j = 0; j < elements.Length; j++)
                {
                    IElement element = elements[j];
                    // Pieces already sitting in the pattern are skipped, otherwise a piece could
                    // be swapped with its own slot or moved out of a spot that is already correct.
                    if (stepElements.Contains(element))
                    {
                        continue;
                    }

                    bool result = replaceElements(stepElements[i].parent, element.parent);
                    if (result)
                    {
                        break;
                    }
                    // Stops trying further pool pieces once the slot already forms a ready move,
                    // so the pattern is not disturbed any more than needed.
                    if (sIntellij.isFindStepMatch(stepElements[i].parent))
                    {
                        break;
                    }
                }
            }
            setActive(elements, true);
            setActive(stepElements, true);
            return true;
        }

        /// <summary>
        /// Returns pieces of the lowest colour number that has count free pieces, trying colours 1
        /// to MAX_COLORS. Returns null when no colour has enough.
        /// </summary>
        private IElement[] getElementsByColor(int count)
        {
            IElement[] result = null;
            if(sIntellij.core.target.type == TypeTarget.RECIPE)
            {
                // The result is thrown away, so this call does not change which colour is picked.
                getTargetsColors(true);
            }
            for (int i = 1; i <= PaletteConfig.MAX_COLORS; i++)
            {
                result = getElementsByColor(count, i);
                if (result != null)
                {
                    return result;
                }
            }

            return result;
        }

        public bool isTargetColor(int color, int[] targetsColors)
        {
            for (int i = 0, iCount = targetsColors.Length; i < iCount; i++)
            {
                int targetColor = targetsColors[i];
                if (targetColor == color)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Lists the colours of element targets, least collected first. With isComplete, finished
        /// targets are left out, so the result can be empty.
        /// </summary>
        private int[] getTargetsColors(bool isComplete = false)
        {
            /*Put componentLvl. collected is Count*/
            List<TrSetting> complList = new List<TrSetting>();
            for (int i = 0, iCount = sIntellij.core.target.configuration.Count; i < iCount; i++)
            {
                TrSetting component = sIntellij.core.target.configuration[i];
                if (component.type == TypeTrSetting.ELEMENT)
                {
                    if (isComplete && component.complete)
                    {
                        continue;
                    }
                    complList.Add(component);
                }
            }
            complList.Sort(sortColorsByCount);
            int[] colors = new int[complList.Count];
            for (int i = 0; i < complList.Count; i++)
            {
                colors[i] = complList[i].component.color;
            }

            return colors;
        }

        /// <summary>
        /// Sorts by collected count, smallest first. A null sorts after a non-null only when it is
        /// the first argument; a null second argument also returns 1, so nulls do not sort the same
        /// way in both positions.
        /// </summary>
        private static int sortColorsByCount(TrSetting trSetting1, TrSetting trSetting2)
        {
            if (trSetting1 == null)
            {
                if (trSetting2 == null)
                {
                    return 0;
                }
                return 1;
            }
            
            if (trSetting2 == null)
            {
                return 1;
            }
            if (trSetting1.collected > trSetting2.collected)
            {
                return 1;
            }

            if (trSetting1.collected < trSetting2.collected)
            {
                return -1;
            }

            return 0;
        }
        

        /// <summary>
        /// Fills result in row order with the first count free pieces of the colour. Returns null
        /// rather than a partly filled array when fewer are found.
        /// </summary>
        private IElement[] getElementsByColor(int count, int color)
        {
            IElement[] result = new IElement[count];
            int i = 0;
            for (int row = 0; row < field.size.i; row++)
            {
                for (int col = 0; col < field.size.j; col++)
                {
                    IBox box = field.getBox(row, col);
                    if (box != null && box.element != null && box.element.color == color &&
                        isValidElement(box))
                    {
                        result[i] = box.element;

                        i++;
                        if (i >= count)
                        {
                            return result;
                        }
                    }
                }
            }

            return null;
        }

        private void debugField()
        {
        }
    }
}
