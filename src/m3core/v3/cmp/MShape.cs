/*
 * Searches an IField for a shape given as a list of mask offsets. A find method places each mask
 * point in turn on the start box by storing it in cursor, then checks every mask cell at its
 * offset from that point. The first placement whose cells all pass fills cacheResult, and
 * gatheringElements then hands those boxes out and sets their busy flag. The three find variants
 * differ in which boxes count as usable and which colors may join. cursor and cacheResult persist
 * between calls, so gathered results belong to the most recent successful search.
 */
using System;
using m3core.v3.api;
using m3core.v3.type;

namespace m3core.v3.cmp
{
    /// <summary>
    /// Класс для поиска фигуры
    /// </summary>
    public class MShape
    {

        public TypeMatchMask type { get; set; }

        public TypePriority priority { get; set; }

        /// <summary>
        /// Required color of the start box; 0 lets a start box of any color begin the shape.
        /// </summary>
        public int color { get; set; }

        /// <summary>
        /// Точки маски фигуры
        /// </summary> 
        public PVector2[] mask { get; set; }

        /// <summary>
        /// Mask point currently placed on the start box; every lookup offsets by mask point minus
        /// cursor, and it keeps its last value between calls.
        /// </summary>
        private PVector2 cursor { get; set; }

        /// <summary>
        /// Boxes of the last matched placement in mask order; allocated on first use with the mask
        /// length and reused afterwards.
        /// </summary>
        private IBox[] cacheResult { get; set; }

        /// <summary>
        /// Вычисляет элементы из маски
        /// </summary>
        public IElement[] grabElementsByMask(IField field, PVector2 position, bool withBusy = false)
        {
            IElement[] resultElements = new IElement[mask.Length];
            // Offsets are taken from whatever cursor the last search left, or (0,0) on a fresh
            // object.
            if (cursor == null)
            {
                cursor = new PVector2(0, 0);
            }
            for (int i = 0; i < mask.Length; i++)
            {
                IBox box = getBoxNV(field, position, mask[i]);
                // Missing or empty cells leave null at that mask index, so the result always keeps
                // one slot per mask point in mask order.
                if (box == null || box.element == null)
                {
                    continue;
                }
                // Busy elements are also left as null unless withBusy asks for them.
                if (!withBusy && box.element.busy)
                {
                    continue;
                }
                resultElements[i] = box.element;
            }
            return resultElements;
        }

        /// <summary>
        /// Ищет фигуру
        /// </summary>
        /// <returns></returns>
        public bool isFindShape(IField field, IBox box, bool empty = false)
        {
            if (cursor == null)
            {
                cursor = new PVector2(0, 0);
            }
            if (cacheResult == null)
            {
                cacheResult = new IBox[mask.Length];
            }
            // isValidBox rejects color 0, busy, active or removing elements, and elements whose
            // property does not allow both match and remove.
            if (!isValidBox(box))
            {
                return false;
            }
            int baseColor = box.element.color;
            // With a shape color set, the start box must have exactly that color.
            if (color != 0 && baseColor != color)
            {
                return false;
            }
            PVector2 startPoint = new PVector2(box.position);
            int errors = 0;
            // Each mask point is tried as the anchor. With mask (0,0),(0,1),(0,2) and the box at
            // (5,5), anchor (0,0) checks (5,5),(5,6),(5,7) and anchor (0,2) checks
            // (5,3),(5,4),(5,5), so the start box may sit anywhere in the line.
            for (int i = 0; i < mask.Length; i++)
            {
                errors = 0;
                cursor.setValue(mask[i]);
                for (int j = 0; j < mask.Length; j++)
                {
                    IBox box_bd = getBox(field, startPoint, mask[j]);
                    // A cell fails when it is not a valid box or its color differs from the start
                    // color; when empty is set, color -1 is accepted as well.
                    if (box_bd == null || (box_bd.element.color != baseColor && !isMatchEmpty(empty, box_bd.element.color)))
                    {
                        errors++;
                        break;
                    }
                    // Every index is rewritten on a successful placement, so leftovers from failed
                    // anchors do not remain after a true result.
                    cacheResult[j] = box_bd;
                }
                if (errors == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same search, but isValidBoxHalf lets color 0 boxes through, only an exact color match
        /// joins, and there is no empty case.
        /// </summary>
        public bool isFindShapeHalfValid(IField field, IBox box)
        {
            if (cursor == null)
            {
                cursor = new PVector2(0, 0);
            }
            if (cacheResult == null)
            {
                cacheResult = new IBox[mask.Length];
            }
            if (!isValidBoxHalf(box))
            {
                return false;
            }
            int baseColor = box.element.color;
            if (color != 0 && baseColor != color)
            {
                return false;
            }
            PVector2 startPoint = new PVector2(box.position);
            int errors = 0;
            for (int i = 0; i < mask.Length; i++)
            {
                errors = 0;
                cursor.setValue(mask[i]);
                for (int j = 0; j < mask.Length; j++)
                {
	                IBox box_bd = getBoxHalf (field, startPoint, mask [j]);
                    if (box_bd == null || box_bd.element.color != baseColor)
                    {
                        errors++;
                        break;
                    }
                    cacheResult[j] = box_bd;
                }
                if (errors == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Searches from boxes[0], which must exist; a cell joins when it sits at the position of
        /// one of the given boxes, has the color of boxes[0], or has color 0.
        /// </summary>
        public bool isFindShapeByHooks(IField field, params IBox[] boxes)
        {
            if (cursor == null)
            {
                cursor = new PVector2(0, 0);
            }
            if (cacheResult == null)
            {
                cacheResult = new IBox[mask.Length];
            }
            // Every given box must pass isValidBoxHalf before any searching.
            if (!isValidBoxes(boxes))
            {
                return false;
            }
            int baseColor = boxes[0].element.color;
            PVector2 startPoint = new PVector2(boxes[0].position);
            bool isWrong = false;
            for (int i = 0; i < mask.Length; i++)
            {
                isWrong = false;
                cursor.setValue(mask[i]);
                for (int j = 0; j < mask.Length; j++)
                {
                    IBox box_bd = getBoxHalf(field, startPoint, mask[j]);
                    if (box_bd == null)
                    {
                        isWrong = true;
                        break;
                    }
                    if (isHavePos(box_bd, boxes) || (box_bd.element.color == baseColor) || (box_bd.element.color == 0))
                    {
                        cacheResult[j] = box_bd;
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
            return false;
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

        /// <summary>
        /// True only when empty matching is requested and the cell color is -1.
        /// </summary>
        private bool isMatchEmpty(bool isempty, int boxColor)
        {
            return isempty && boxColor == -1;
        }

        /*
         * Возвращает элементы найденной маски и делает их busy==busy
         */
        public IBox[] gatheringElements(bool busy = false)
        {
            // Call only after a find returned true; otherwise cacheResult may be null or hold
            // boxes from a failed placement.
            IBox[] result = new IBox[cacheResult.Length];
            for (int i = 0; i < cacheResult.Length; i++)
            {
                result[i] = cacheResult[i];
                // The array is new, but it holds the same box references as cacheResult, and busy
                // is written to each box's element.
                result[i].element.busy = busy;
            }
            return result;
        }

        private bool isValidBox(IBox box)
        {
            // Unlike isValidBoxHalf, this also rejects color 0.
            return box != null && box.position != null && box.element != null && box.element.color != 0
                && box.element.busy == false
                && box.element.active == false
                && box.element.remove == false
                && box.element.removeImpact == false
                && box.element.property.match && box.element.property.remove;
        }

        private bool isValidBoxHalf(IBox box)
        {
            return box != null && box.position != null && box.element != null
                && box.element.busy == false
                && box.element.active == false
                && box.element.remove == false
                && box.element.removeImpact == false
                && box.element.property.match && box.element.property.remove;
        }

        private bool isValidBoxes(IBox[] boxes)
        {
            for (int i = 0; i < boxes.Length; i++)
            {
                if (!isValidBoxHalf(boxes[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /*
         * Возвращает фишку из поля по координатам и офсету в маске фигуры
         * Может вернуть null
         */
        private IBox getBoxNV(IField field, PVector2 cordinar, PVector2 maskPoint)
        {
            // No validity check here: the raw field box is returned, possibly null.
            return field.getBox(cordinar.i + (maskPoint.i - cursor.i), cordinar.j + (maskPoint.j - cursor.j));
        }

        private IBox getBox(IField field, PVector2 cordinar, PVector2 maskPoint)
        {
            IBox box = field.getBox(cordinar.i + (maskPoint.i - cursor.i), cordinar.j + (maskPoint.j - cursor.j));
            if (isValidBox(box))
            {
                return box;
            }
            return null;
        }

        private IBox getBoxHalf(IField field, PVector2 cordinar, PVector2 maskPoint)
        {
            IBox box = field.getBox(cordinar.i + (maskPoint.i - cursor.i), cordinar.j + (maskPoint.j - cursor.j));
            if (isValidBoxHalf(box))
            {
                return box;
            }
            return null;
        }

        public override string ToString()
        {
            // Prints the type, the cursor, and then each mask point on its own line.
            string res = "type = " + type + "\n";
            res += "cursor " + cursor + "\nmask\n";
            for (int i = 0; i < mask.Length; i++)
            {
                res += mask[i].ToString() + "\n";
            }

            return res;
        }

    }
}
