/*
 * Describes one shape pattern as MShapeItem cells and searches an IField for it around a start
 * box, optionally in four quarter-turn orientations. In each orientation, every non-side cell in
 * turn is placed on the start box through cursor; all cells are then looked up at their offsets
 * and checked with isValidItem. Side cells must be present and valid but are left out of the
 * result, so the remaining cells are packed together. Boolean finds store the matched boxes in
 * cacheResult for gatheringBoxes or gatheringElements, while findShape returns every match.
 * Rotations change mask and startDirection in place.
 */
namespace m3core.v3.cmp
{
    using System.Collections.Generic;
    using m3core.v3.api;
    using m3core.v3.type;

    public class MShapeStep
    {

        public TypePriority priority;
        public bool isCombo;
        public bool isBooster;

        /// <summary>
        /// When set, the cached result holds one slot fewer than the mask, leaving room for a
        /// single side cell.
        /// </summary>
        public bool isHaveSide;

        /// <summary>
        /// Lets a search turn the mask a quarter turn after each failed orientation, up to four
        /// orientations.
        /// </summary>
        public bool isCanRotate;
        public TypeMatchShape typeMatch;

        // точка отступа при чтении маски
        public PVector2 cursor;
        // маска изображения
        public MShapeItem[] mask;

        /// <summary>
        /// Direction recorded with each match; it is rotated left together with the mask.
        /// </summary>
        public Direction startDirection;


        // #############################################
        // # FIELDS
        // #############################################
        // накапливает результат маски
        private IBox[] cacheResult;

        // #############################################
        // # PUBICS
        // #############################################

        /// <summary>
        /// Ищет фигуру по текущей маске
        /// </summary>
        /// <returns>Если false - то фигура не найдена</returns>
        public bool isFindShape(IField field, IBox box, bool checkColor = true)
        {
            if (cursor == null)
            {
                cursor = new PVector2(0, 0);
            }

            if (cacheResult == null)
            {
                // Allocated on first use and reused by later searches.
                cacheResult = new IBox[mask.Length - (isHaveSide ? 1 : 0)];
            }
            if (!isValidBox(box))
            {
                return false;
            }
            // baseColor is taken from the first color-checked cell that is looked up, and it is
            // not reset between anchors or rotations.
            int baseColor = 0;
            PVector2 startPoint = new PVector2(box.position);

            // At most four orientations; with rotation off, the first failed orientation returns
            // false.
            for (int i = 0; i < 4; i++)
            {
                int errors = 0;
                for (int j = 0; j < mask.Length; j++)
                {
                    // Side cells are never used as the anchor here.
                    if (mask[j].isSide)
                    {
                        continue;
                    }

                    cursor.setValue(mask[j].position);
                    int _errors = 0;
                    // _errors counts the side cells met so far and shifts later cells down so they
                    // pack into the result. With cells A, side S, B, cell A goes to index 0 and
                    // cell B to 2 - 1 = 1.
                    int _j = 0;
                    while (_j < mask.Length)
                    {
                        // getBox returns null for an invalid box and for a busy box under a
                        // non-side cell; side cells accept busy boxes.
                        IBox box_bd = getBox(field, mask[_j], startPoint);
                        if (box_bd == null)
                        {
                            errors = 1; break;
                        }
                        if (checkColor && mask[_j].isCheckColor && baseColor == 0)
                        {
                            baseColor = box_bd.element.color;
                        }
                        if (!mask[_j].isValidItem(box_bd, baseColor, checkColor))
                        {
                            errors = 1; break;
                        }
                        if (!mask[_j].isSide)
                        {
                            cacheResult[_j - _errors] = box_bd;
                        }
                        else
                        {
                            _errors++;
                        }
                        _j++;
                        // errors ends at 0 only when the whole mask passed; any break leaves it at
                        // 1.
                        errors = 0;
                    }
                    if (errors == 0)
                    {
                        return true;
                    }
                }

                if (!isCanRotate)
                {
                    return false;
                }
                // The rotation stays in the mask, so after a true return the mask is left in the
                // orientation that matched.
                rotateMask();
            }

            return false;
        }

        // Ищет фигуру
        public List<MSContainer> findShape(IField field, IBox box, bool checkColor = true)
        {
            if (cursor == null)
            {
                cursor = new PVector2(0, 0);
            }

            if (!isValidBox(box))
            {
                return null;
            }
            int baseColor = 0;
            PVector2 startPoint = new PVector2(box.position);
            // Adds a container for every anchor and orientation that matches instead of stopping
            // at the first one, and does not touch cacheResult; an invalid start box returns null,
            // not an empty list.
            List<MSContainer> result = new List<MSContainer>();

            for (int i = 0; i < 4; i++)
            {
                int errors = 0;
                for (int j = 0; j < mask.Length; j++)
                {
                    if (mask[j].isSide)
                    {
                        continue;
                    }
                    cursor.setValue(mask[j].position);
                    // A fresh array per anchor, sized to the whole mask, so the slots after the
                    // packed cells stay null when side cells exist.
                    IBox[] boxes = new IBox[mask.Length];
                    int _errors = 0;
                    int _j = 0;
                    while (_j < mask.Length)
                    {
                        IBox box_bd = getBox(field, mask[_j], startPoint);
                        if (box_bd == null)
                        {
                            errors = 1;
                            break;
                        }
                        if (checkColor && mask[_j].isCheckColor && baseColor == 0)
                        {
                            baseColor = box_bd.element.color;
                        }

                        if (!mask[_j].isValidItem(box_bd, baseColor, checkColor))
                        {
                            errors = 1; break;
                        }
                        if (!mask[_j].isSide)
                        {
                            boxes[_j - _errors] = box_bd;
                        }
                        else
                        {
                            _errors++;
                        }
                        _j++;
                        errors = 0;
                    }
                    if (errors == 0)
                    {
                        MSContainer container = new MSContainer();
                        container.direction = startDirection;
                        container.args = boxes;
                        result.Add(container);
                    }
                }


                if (!isCanRotate)
                {
                    return result;
                }
                // With rotation on, all four iterations end in rotateMask, so the mask and
                // startDirection return to their starting orientation.
                rotateMask();
            }
            return result;
        }

        /// <summary>
        /// Searches from boxes[0], which must exist, with the given color. Unlike isFindShape, side
        /// cells may also be the anchor. isValidItem runs without its color check, and a non-side
        /// cell then joins when it is one of the given boxes, has the given color, or has color 0.
        /// </summary>
        public bool isFindHalfShapeByHooks(int color, IField field, params IBox[] boxes)
        {
            if (cursor == null)
            {
                cursor = new PVector2(0, 0);
            }
            if (cacheResult == null)
            {
                cacheResult = new IBox[mask.Length - (isHaveSide ? 1 : 0)];
            }
            if (!isValidBoxes(boxes))
            {
                return false;
            }
            PVector2 startPoint = new PVector2(boxes[0].position);
            bool isWrong = false;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < mask.Length; j++)
                {
                    cursor.setValue(mask[j].position);
                    int resultIndex = 0;
                    for (int _j = 0; _j < mask.Length; _j++)
                    {
                        // isWrong is cleared for each cell, so it is false after the loop only
                        // when no cell broke out.
                        isWrong = false;
                        IBox box_bd = getBox(field, mask[_j], startPoint);
                        if (box_bd == null || !mask[_j].isValidItem(box_bd, color, false))
                        {
                            isWrong = true;
                            break;
                        }
                        // Side cells only need to exist and pass isValidItem; they take no result
                        // slot.
                        if (mask[_j].isSide)
                        {
                            continue;
                        }
                        if (isHavePos(box_bd, boxes) || (box_bd.element.color == color) || (box_bd.element.color == 0))
                        {
                            cacheResult[resultIndex] = box_bd;
                            resultIndex++;
                        }
                        else
                        {
                            isWrong = true;
                            break;
                        }
                    }
                    if (!isWrong)
                    {
                        return true;
                    }
                }
                if (!isCanRotate)
                {
                    return false;
                }
                rotateMask();
            }
            return false;
        }

        // Ищет фигуру
        public bool isFindHalfShape(IField field, IBox box, int baseColor)
        {
            // Like the hooks search but from one box: non-side cells must have baseColor or color
            // -1, and any cell, side ones included, may be the anchor.
            if (cursor == null)
            {
                cursor = new PVector2(0, 0);
            }
            if (cacheResult == null)
            {
                cacheResult = new IBox[mask.Length - (isHaveSide ? 1 : 0)];
            }

            if (!isValidBox(box))
            {
                return false;
            }

            PVector2 startPoint = new PVector2(box.position);

            for (int i = 0; i < 4; i++)
            {
                int errors = 0;
                for (int j = 0; j < mask.Length; j++)
                {
                    cursor.setValue(mask[j].position);
                    int resultIndex = 0;
                    int _j = 0;
                    while (_j < mask.Length)
                    {
                        IBox box_bd = getBox(field, mask[_j], startPoint);
                        if (box_bd == null || !mask[_j].isValidItem(box_bd, baseColor, false))
                        {
                            errors = 1;
                            break;
                        }
                        if (!mask[_j].isSide)
                        {
                            if (box_bd.element.color == baseColor || box_bd.element.color == -1)
                            {
                                cacheResult[resultIndex] = box_bd;
                                resultIndex++;
                            }
                            else
                            {
                                errors = 1;
                                break;
                            }
                        }

                        _j++;
                        errors = 0;
                    }

                    if (errors == 0)
                    {
                        return true;
                    }
                }
                if (!isCanRotate)
                {
                    return false;
                }
                rotateMask();
            }

            return false;
        }

        /*
         * Возвращает фигуру фишек и поднимает биту busy 
         */
        public IBox[] gatheringBoxes(bool busy = false)
        {
            // Call only after a boolean find returned true; the array then holds the matched
            // boxes, and busy is written to each box's element.
            IBox[] result = new IBox[cacheResult.Length];
            for (int i = 0; i < cacheResult.Length; i++)
            {
                result[i] = cacheResult[i];
                result[i].element.busy = busy;
            }
            return result;
        }

        /*
         * Возвращает фигуру фишек и поднимает биту busy 
         */
        public IElement[] gatheringElements(bool busy = false)
        {
            // Same as gatheringBoxes, but returns the elements themselves.
            IElement[] result = new IElement[cacheResult.Length];
            for (int i = 0; i < cacheResult.Length; i++)
            {
                result[i] = cacheResult[i].element;
                result[i].busy = busy;
            }
            return result;
        }

        /*
         * Возвращает индекс для стартового элемента
         */
        public int findStartIndexInMask()
        {
            // Gives the index of the first cell flagged as the start point, or -1 when no cell is
            // flagged.
            for (int i = 0; i < mask.Length; i++)
            {
                if (mask[i].isStartPoint)
                {
                    return i;
                }
            }

            return -1;
        }

        /*
         * Возвращает индекс для стартового элемента в резалт массиве
         */
        public int findStartIndexInResult()
        {
            // Follows the packing of side cells by subtracting one when a side cell comes before
            // the start cell. With cells A, side S, start C, the result index is 2 - 1 = 1.
            bool isHaveSide = false;
            for (int i = 0; i < mask.Length; i++)
            {
                if (mask[i].isSide)
                {
                    isHaveSide = true;
                }
                if (mask[i].isStartPoint)
                {
                    if (isHaveSide)
                    {
                        return i - 1;
                    }
                    return i;
                }
            }
            return -1;
        }

        private bool isHavePos(IBox box, IBox[] boxes)
        {
            for (int i = 0; i < boxes.Length; i++)
            {
                if (boxes[i].position.Equals(box.position))
                {
                    return true;
                }
            }
            return false;
        }

        private bool isValidBox(IBox box)
        {
            // Busy is not checked here; getBox decides it for each cell.
            return box != null && box.position != null && box.element != null &&
                box.element.active == false
                && box.element.remove == false
                && box.element.removeImpact == false;
        }

        private bool isValidBoxes(IBox[] boxes)
        {
            for (int i = 0; i < boxes.Length; i++)
            {
                if (!isValidBox(boxes[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /**
         * Ищет фишку в поле по позиции с учетом офсета задонным в поле item
         */
        private IBox getBox(IField field, MShapeItem item, PVector2 cordinar)
        {
            IBox box = field.getBox(cordinar.i + (item.position.i - cursor.i), cordinar.j + (item.position.j - cursor.j));
            if (isValidBox(box))
            {
                if (!item.isSide && !box.element.busy)
                {
                    return box;
                }
                else
                {
                    if (item.isSide)
                    {
                        return box;
                    }
                }
            }
            return null;
        }

        private void rotateMask()
        {
            for (int i = 0; i < mask.Length; i++)
            {
                // For small offsets the rounded rotation is an exact quarter turn: (1,0) becomes
                // (0,1), and (0,1) becomes (-1,0).
                mask[i].position = rotatePVector(mask[i].position, ANGLE_ROTATE);
                mask[i].startDirection = rotateIndexLeft(mask[i].startDirection);
            }
            startDirection = rotateIndexLeft(startDirection);
        }

        private PVector2 rotatePVector(PVector2 vector, float radian)
        {
            PVector2 point = PVector2.zero;
            // Standard 2D rotation by radian, rounded to the nearest integer on each axis.
            point.i = (int)System.Math.Round(vector.i * System.Math.Cos(radian)
                                           - vector.j * System.Math.Sin(radian));
            point.j = (int)System.Math.Round(vector.i * System.Math.Sin(radian)
                                         + vector.j * System.Math.Cos(radian));
            return point;
        }

        // Константы - угол поворотам на 90 градусов
        private const float ANGLE_ROTATE = 1.57f;

        // Возвращает индекс направления после поворота налево
        private Direction rotateIndexLeft(Direction idx)
        {
            // Maps DIR_0 to DIR_3 and each other direction to the one below it; any other value is
            // returned unchanged.
            switch (idx)
            {
                case Direction.DIR_0: return Direction.DIR_3;
                case Direction.DIR_1: return Direction.DIR_0;
                case Direction.DIR_2: return Direction.DIR_1;
                case Direction.DIR_3: return Direction.DIR_2;
            }
            return idx;
        }

        // Не используется - но это заготовка для поворота направо
        private Direction rotateIndexRight(Direction idx)
        {
            // Inverse of rotateIndexLeft: each direction moves one up, and DIR_3 wraps to DIR_0.
            switch (idx)
            {
                case Direction.DIR_0: return Direction.DIR_1;
                case Direction.DIR_1: return Direction.DIR_2;
                case Direction.DIR_2: return Direction.DIR_3;
                case Direction.DIR_3: return Direction.DIR_0;
            }
            return idx;
        }
    }
}
