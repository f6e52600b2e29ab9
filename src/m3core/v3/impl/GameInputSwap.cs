/*
 * Handles the swap move, in which two chosen positions exchange their elements. valid checks the
 * position count and any tutorial restrictions. It also checks that both cells hold elements with
 * swappable properties and that their tiles link to each other with movement allowed. input checks
 * that moves remain, performs the swap, and then either builds a booster combo or looks for
 * matches. When neither position matches, input swaps back and returns IDLING. The static
 * debugSwap flag skips the move limit, the tutorial check, the link check, the undo and the move
 * cost.
 */
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game;
using m3core.v3.type;

namespace m3core.v3.impl
{
    public class GameInputSwap : IInput
    {
        /// <summary>
        /// Exactly two positions form a swap; any other count returns ERROR.
        /// </summary>
        public const int DEF_SIZE = 2;
        public static bool debugSwap = false;

        public TypeInput typeInput { get; set; }
        private CoreLogic core { get; set; }

        public ITarget target
        {
            get
            {
                return core.target;
            }
        }

        public GameInputSwap(CoreLogic core)
        {
            this.typeInput = TypeInput.SWAP;
            this.core = core;
        }

        // валидация входящего действия
        public TypeInputResult valid(params PVector2[] positions)
        {
            if(positions.Length != DEF_SIZE)
            {
                return TypeInputResult.ERROR;
            }

            // валидация для тренировочных уровней
            if (!debugSwap && core.isTutorialMode)
            {
                // In tutorial mode every chosen position must pass core.isInputable.
                for (int i = 0; i < positions.Length; i++)
                {
                    if (!core.isInputable(positions[i])) { return TypeInputResult.ERROR; }
                }
            }
            // ***

            if(isHaveNull(positions))
            {
                return TypeInputResult.ERROR;
            }

            // isHaveNull has already confirmed that both boxes, elements, properties and parents
            // exist, and positions outside the field fail there because getBox returns null.
            IElement objA = core.field.getBox(positions[0]).element;
            IElement objB = core.field.getBox(positions[1]).element;

            // Tiles are found through each element's parent box, so the link check uses the cells
            // the elements are attached to.
            IBox boxA = objA.parent;
            IBox boxB = objB.parent;
            ITile tileA = core.field.getTile(boxA);
            ITile tileB = core.field.getTile(boxB);

            if (tileA == null || tileB == null)
            {
                return TypeInputResult.ERROR;
            }

            EProperty propertyA = objA.property;
            EProperty propertyB = objB.property;
            // A non-swappable element returns INCORRECT, which is kept apart from the format and
            // link failures that return ERROR.
            if (!propertyA.swap || !propertyB.swap)
            {
                return TypeInputResult.INCORRECT;
            }

            // если не дебаг режим и ячейки между собой не связаны
            if (!debugSwap && !isLinksTiles(tileA, tileB))
            {                
                return TypeInputResult.ERROR;
            }
            
            return TypeInputResult.CORRECT;
        }

        // выполнить действие
        // вернет   ERROR - произошла ошибка(ошибка формата/или не прошла валидацию)
        //          IDLING - дейтсвие является холостым - валидация прошла успешно, но ходить нелья
        //          CORRECT - валидация прошла успешно, обе фишки можно передвинуть
        public TypeInputResult input(params PVector2[] positions)
        {
            // This runs before any check, so it also happens for moves that are then rejected.
            core.beginNewRemoveIteration();
            // если закончились попытки
            if (!debugSwap && target.limitation.currentValue <= 0)
            {
                // A limit of 0 or below rejects the move before validation runs.
                return TypeInputResult.ERROR;
            }

            // если прошла валидация
            TypeInputResult result = valid(positions);
            if (result != TypeInputResult.CORRECT)
            {
                return result;
            }

            IBox boxA = core.field.getBox(positions[0]);
            IBox boxB = core.field.getBox(positions[1]);

            IElement objA = boxA.element;
            IElement objB = boxB.element;

            // если комбо бустерс
            TypePower comboType = core.getTypeComboBoosterByElemets(objA, objB);
            // A BOOSTER_SUPER or BOOSTER_CLUSTER_BOMB combo is idle unless the other element is a
            // JEWEL or TROGGLEHUMPERS; e.g. a super booster swapped with any other element type
            // returns IDLING before anything moves.
            if (comboType == TypePower.BOOSTER_SUPER || comboType == TypePower.BOOSTER_CLUSTER_BOMB)
            {
                if (boxA.element.power == TypePower.BOOSTER_SUPER || boxA.element.power == TypePower.BOOSTER_CLUSTER_BOMB)
                {
                    if(boxB.element.property.typeElement != TypeElement.JEWEL && boxB.element.property.typeElement != TypeElement.TROGGLEHUMPERS)
                    {
                        return TypeInputResult.IDLING;
                    }
                }else if(boxB.element.power == TypePower.BOOSTER_SUPER || boxB.element.power == TypePower.BOOSTER_CLUSTER_BOMB)
                {
                    if(boxA.element.property.typeElement != TypeElement.JEWEL && boxA.element.property.typeElement != TypeElement.TROGGLEHUMPERS)
                    {
                        return TypeInputResult.IDLING;
                    }
                }
            }

            // The swap happens first, so both the combo builder and findMatch see the new layout.
            swapBox(boxA, boxB);
            // Any combo type other than DEF skips the match search. Marks are reset, a move is
            // spent, both colours are activated and the combo is built. After the swap,
            // boxA.element is the element that came from boxB.
            if (comboType != TypePower.DEF)
            {
                core.resetElementsMarksInField();
                decStep();
                core.sIntellij.sColorize.activateInvolvedColor(boxA.element.color);
                core.sIntellij.sColorize.activateInvolvedColor(boxB.element.color);
                core.buildBoosterCombo(boxA, boxB);
                core.sFieldAnalyzer.isMakeStep = true;

                return TypeInputResult.CORRECT;
            }

            if (!debugSwap)
            {
                // Marks are cleared so that findMatch starts from a clean field for both
                // positions.
                core.resetElementsMarksInField();
                bool resultAllsMatchesA = core.findMatch(boxA.position);
                bool resultAllsMatchesB = core.findMatch(boxB.position);
                // если нет ни одного комбо
                if (!resultAllsMatchesA && !resultAllsMatchesB)
                {
                    // Swapping back restores the board, and no move is spent because decStep has
                    // not run yet.
                    swapBox(boxA, boxB);
                    // ***
                    return TypeInputResult.IDLING;
                }

                // A move is spent only when at least one of the two positions makes a match.
                decStep();

                if (resultAllsMatchesA)
                {
                    core.addPointMatch(boxA.position);
                    core.sIntellij.sColorize.activateInvolvedColor(boxA.element.color);
                }
                if (resultAllsMatchesB)
                {
                    core.addPointMatch(boxB.position);
                    core.sIntellij.sColorize.activateInvolvedColor(boxB.element.color);
                }
                
                core.sFieldAnalyzer.isMakeStep = true;
            }
            else
            {
                // Debug swaps keep the new layout even without a match, and they neither spend a
                // move nor set isMakeStep.
                core.resetElementsMarksInField();
                bool resultAllsMatchesA = core.findMatch(boxA.position);
                bool resultAllsMatchesB = core.findMatch(boxB.position);

                if (resultAllsMatchesA)
                {
                    core.addPointMatch(boxA.position);
                    core.sIntellij.sColorize.activateInvolvedColor(boxA.element.color);
                }
                if (resultAllsMatchesB)
                {
                    core.addPointMatch(boxB.position);
                    core.sIntellij.sColorize.activateInvolvedColor(boxB.element.color);
                }
            }

            return TypeInputResult.CORRECT;
        }
        private void decStep()
        {
            // Only STEP limits are decremented; other limit types are not changed here.
            if (target.limitation.type == TypeLimit.STEP)
            {
                target.limitation.decValue();
            }
        }

        // проверить на нулл позиции виджетов
        private bool isHaveNull(params PVector2[] positions)
        {
            foreach(PVector2 p in positions)
            {
                IBox box = core.field.getBox(p);
                // A gap anywhere in this chain counts as null, and valid reports that as ERROR.
                if(box == null ||box.element == null || box.element.property == null || box.element.parent == null)
                {
                    return true;
                }
            }
            return false;
        }

        // проверить для ячеек, им можно связаться
        private bool isLinksTiles(ITile tileA, ITile tileB)
        {
            // Links are checked in both directions and both must allow movement, so a one-way
            // link, or a link with move turned off, rejects the swap.
            ITileLink<ITile> linkIJ = tileA.findLinkByTile(tileB);
            ITileLink<ITile> linkJI = tileB.findLinkByTile(tileA);
            if (linkIJ == null || linkJI == null)
            {
                return false;
            }
            if (!linkIJ.move || !linkJI.move)
            {
                return false;
            }
            return true;
        }

        // переставить объекты местами
        private void swapBox(IBox a, IBox b)
        {
            IElement cacheItem = a.element;
            IElement cacheItemB = b.element;
            a.element = cacheItemB;
            b.element = cacheItem;

            // Parents are updated after the boxes so each element points to its new box; calling
            // swapBox twice restores the original state.
            cacheItemB.parent = a;
            cacheItem.parent = b;
        }
    }
}
