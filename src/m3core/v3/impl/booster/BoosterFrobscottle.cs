/*
 * Marks up to three areas of the field for a power, choosing where to put them by priority.
 * activation scans every box once. It sorts removable, idle elements into blockers, boosters and
 * boxes that matter to the current target, and for special recipes it also collects positions
 * below grab elements. It then places areas in this order: blockers, boosters, then target boxes
 * or grab-path positions, and finally random spots among all removable positions. Each step passes
 * the count of areas still left to the next, and addRect tags every chosen box with the index of
 * its area.
 */
using System;
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;
using PVector2 = m3core.v3.cmp.PVector2;

namespace m3core.v3.impl.booster
{
    public class BoosterFrobscottle : APower
    {
        /// <summary>
        /// Caps the number of areas per activation, caps the loop in each search helper, and is the
        /// base for the area index in addRect.
        /// </summary>
        private const int DEF_NUM_RECK = 3;

        /// <summary>
        /// Finds each area for all the search helpers; init creates it.
        /// </summary>
        private MaskFrobscottle mask;

        public BoosterFrobscottle()
        {
            init();
        }

        /// <summary>
        /// The constructor calls this, so a new instance already has its power type and a fresh
        /// mask.
        /// </summary>
        override public void init()
        {
            typePower = TypePower.POWER_UP_FROBSCOTTLE;
            mask = new MaskFrobscottle();
        }

        public override List<PVector2> selected(ITarget target, IField field, params PVector2[] positions)
        {
            return null;
        }

        public override List<IBox> activation(ITarget target, IField field, params PVector2[] positions)
        {
            var area0 = new List<IBox>();
            var array1 = new List<IBox>();
            var array2 = new List<IBox>();
            var iarray1 = new List<PVector2>();
            var iarray2 = new List<IBox>();
            //создаем списки необходимых элементов
            var posarray = new List<PVector2>();
            // A box qualifies only if its element passes isValidElementLite; a box with no element
            // but a floor layer is checked only for CLEAR_FLOOR targets.
            for (var i = 0; i < field.size.i; i++)
            {
                for (var j = 0; j < field.size.j; j++)
                {
                    var box = field.boxes[i, j];
                    if (isValidElementLite(box))
                    {
                        //собираем позиции под граб элементом
                        if (target.type == TypeTarget.RECIPE_SPECIAL && isGrabElement(box.element))
                        {
                            // Grab paths are collected for any idle grab element, even one that is
                            // not removable itself.
                            findPositionUnderGrabElement(field, box.position, iarray1);
                        }
                        //собираем все удаляемые фишки
                        if (box.element.property.remove)
                        {
                            // posarray takes every removable position whatever its category and
                            // feeds the final random fill; the categories below exclude each
                            // other, with blocker checked before booster before target.
                            posarray.Add(box.position);
                            //если блокер
                            if (isBlocker(box.element))
                            {
                                array1.Add(box);
                            }
                            //если бустер
                            else if (isBooster(box.element))
                            {
                                array2.Add(box);
                            }
                            else if (target.type == TypeTarget.RECIPE && isElementRecipe(target, box.element))
                            {
                                iarray2.Add(box);
                            }
                            else if (target.type == TypeTarget.CLEAR_FLOOR && isElementWithFloor(box))
                            {
                                iarray2.Add(box);
                            }
                        }
                    }
                    else if (isValidSubstrate(box))
                    {
                        if (target.type == TypeTarget.CLEAR_FLOOR && isBoxWithFloor(box))
                        {
                            iarray2.Add(box);
                        }
                    }
                }
            }
            //находим 3 прямоугольника
            var num = DEF_NUM_RECK;
            // Each call gets the number of areas not yet placed and returns what is left, so
            // earlier lists take priority; if blockers fill two areas, num becomes 1 and boosters
            // can claim only one.
            num = findAreaWithElements(num, array1, area0, field);
            num = findAreaWithElements(num, array2, area0, field);
            if (target.type == TypeTarget.RECIPE_SPECIAL)
            {
                // For special recipes the grab-path positions take the third priority; iarray2
                // stays empty here because only RECIPE and CLEAR_FLOOR targets fill it.
                num = findAreaWithPoints(false, num, iarray1, area0, field);
            }
            else
            {
                num = findAreaWithElements(num, iarray2, area0, field);
            }
            // The return value is ignored because no step follows the random fill.
            findAreaWithPoints(true, num, posarray, area0, field);
            //удаляем списки
            array1 = null;
            array2 = null;
            iarray1 = null;
            iarray2 = null;
            return area0;
        }

        /// <summary>
        /// Places areas around the given positions until numberRect hits zero or no position holds
        /// an element whose busy flag is clear. With random set, the mask gets half the position
        /// count (rounded down) as its first argument, so 7 positions give 3.
        /// </summary>
        private int findAreaWithPoints(bool random, int numberRect, List<PVector2> points, List<IBox> result, IField field)
        {
            if (numberRect == 0 || points.Count == 0) return numberRect;
            for (var j = 0; j < DEF_NUM_RECK; j++)
            {
                if (numberRect > 0 && countNumberUnBusy(points, field)> 0)
                {
                    if (!random)
                    {
                        addRect(numberRect, mask.findMaskWithPoints(points, field), result);
                    } else
                    {
                        addRect(numberRect, mask.findRandomMaskWithPoints(points.Count/2, points, field), result);
                    }
                    numberRect--;
                }
                else
                {
                    break;
                }
            }
            return numberRect;
        }

        /// <summary>
        /// Same loop as findAreaWithPoints, but it takes boxes; a box counts as free through its
        /// element, or through its substrate if it has no element.
        /// </summary>
        private int findAreaWithElements(int numberRect, List<IBox> elements, List<IBox> result, IField field)
        {
            if (numberRect == 0 || elements.Count == 0) return numberRect;
            for (var j = 0; j < DEF_NUM_RECK; j++)
            {
                if (numberRect > 0 && countNumberUnBusy(elements) > 0)
                {
                    addRect(numberRect, mask.findMaskWithPoints(elements, field), result);
                    numberRect--;
                }
                else
                {
                    break;
                }
            }
            return numberRect;
        }

        /// <summary>
        /// Index of this area is DEF_NUM_RECK minus the areas still open: the first area gets 3 - 3
        /// = 0, the second 1, the third 2. The element gets the tag when present, otherwise the
        /// substrate; a box with neither is still added, untagged.
        /// </summary>
        private void addRect(int numberRect, List<IBox> area, List<IBox> result)
        {
            var num = Math.Abs(DEF_NUM_RECK - numberRect);
            for (var i = 0; i < area.Count; i++)
            {
                if (area[i].element != null)
                    area[i].element.number = num;
                else if (area[i].substrate != null)
                    area[i].substrate.number = num;
                result.Add(area[i]);
            }
        }

        /// <summary>
        /// Looks only at elements; a position whose box holds only a substrate never counts, unlike
        /// the IBox overload.
        /// </summary>
        private int countNumberUnBusy(List<PVector2> points, IField field)
        {
            var num = 0;
            for (var i = 0; i < points.Count; i++)
            {
                var box = field.getBox(points[i]);
                if (box.element != null && !box.element.busy)
                {
                    num++;
                }
            }
            return num;
        }

        private int countNumberUnBusy(List<IBox> elements)
        {
            var num = 0;
            for (var i = 0; i < elements.Count; i++)
            {
                if (elements[i].element != null && !elements[i].element.busy)
                {
                    num++;
                }
                else if (elements[i].substrate != null && !elements[i].substrate.busy)
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Rejects a box with no element, or one whose element is busy, being created, active,
        /// already removing or under removal impact.
        /// </summary>
        private bool isValidElementLite(IBox box)
        {
            if (box.element == null) return false;
            var element = box.element;
            if (element.busy || element.create || element.active
                || element.remove || element.removeImpact)
                return false;
            return true;
        }

        /// <summary>
        /// Accepts only empty boxes whose substrate still has at least one layer.
        /// </summary>
        private bool isValidSubstrate(IBox box)
        {
            if (box.element != null) return false;
            if (box.substrate == null) return false;
            return box.substrate.numberLayer > 0;
        }

        private bool isGrabElement(IElement element)
        {
            return element.property.grab;
        }

        private bool isBlocker(IElement element)
        {
            switch (element.property.typeElement)
            {
                case TypeElement.LOCKED:
                case TypeElement.STONE:
                case TypeElement.FREEZE:
                case TypeElement.PLAGUE:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Any element carrying a power other than NO_POWER counts as a booster.
        /// </summary>
        private bool isBooster(IElement element)
        {
            return element.power != TypePower.NO_POWER;
        }

        private bool isElementRecipe(ITarget target, IElement element)
        {
            return target.isRecipeColor(element.color, element.property.typeElement);
        }

        private bool isBoxWithFloor(IBox box)
        {
            return (box.substrate != null
                && box.substrate.numberLayer > 0);
        }

        /// <summary>
        /// Reads box.element without a null check; activation calls it only after
        /// isValidElementLite has confirmed an element. It is true only if the element affects the
        /// floor and the box has a substrate with layers left.
        /// </summary>
        private bool isElementWithFloor(IBox box)
        {
            if (!box.element.property.impactFloor) return false;
            if (box.substrate != null
                && box.substrate.numberLayer > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Follows the tile chain from pos, using the main link and falling back to the portal
        /// link, and stops when there is no tile or neither link exists. Hidden tiles, empty boxes
        /// and other grab elements are skipped, but the walk goes on past them. Each new position
        /// is cloned into array unless Equals finds it already there.
        /// </summary>
        private void findPositionUnderGrabElement(IField field, PVector2 pos, List<PVector2> array)
        {
            // The starting tile is never added, because the loop moves to the next tile before it
            // checks anything.
            var nextPos = field.getTile(pos);
            while (true)
            {
                if (nextPos == null) return;
                ITileLink<ITile> link = nextPos.findMainLink();
                if (link == null)
                {
                    link = nextPos.findPortalLink();
                    if (link != null)
                    {
                        nextPos = link.linkPortal;
                    }
                    else
                    {
                        return; //боксов нету
                    }
                }
                else
                {
                    nextPos = link.tile;
                }
                if (nextPos.typeTile == TypeTile.HIDE)
                {
                    continue;
                }
                var box = field.getBox(nextPos);
                if (box.element == null) continue;
                if (box.element.property.grab) continue;
                if (!array.Exists((x) => { return x.Equals(box.position); })) array.Add(box.position.Clone());
            }
        }
    }
}
