/*
 * Searches a field for MShapeStep masks and turns each fit into a StepMatch carrying the mask's
 * priority, gathered elements, booster and combo flags, an action direction and the element at the
 * mask's start index. setMasks must run first, because it stores and priority-sorts the array
 * every search walks; field must also be set. Single-result methods return the first fitting mask
 * in that order, list methods collect every fit, and a priority argument of ALL disables
 * filtering. List-returning searches give null rather than an empty list.
 */
using m3core.v3;
using m3core.v3.type;
using m3core.v3.api;
using m3core.v3.cmp;
using System;
using System.Collections;
using System.Collections.Generic;

namespace m3core.v3.service {
    public class ServiceSearchStepMatch {
        public IField field;
        public MShapeStep[] masks;
        public ServiceSearchStepMatch() {

        }

        /// <summary>
        /// Array.Sort reorders the caller's array in place and is not stable; lower priority values
        /// come first, which decides the winner in findStepMatch.
        /// </summary>
        public void setMasks(MShapeStep[] masks) {
            this.masks = masks;
            Array.Sort(this.masks, new PriorityCompare());
        }        

        /// <summary>
        /// Uses true as the last isFindShape argument, as the position-based findStepMatch does.
        /// </summary>
        public bool isFindShapeStep(PVector2 position) {
            for (int i = 0; i < masks.Length; i++) {
                if (masks[i].isFindShape(field, field.getBox(position), true)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// ALL returns a fresh copy of the whole sorted array, even an empty one; a specific
        /// priority returns null when no mask has it.
        /// </summary>
        public List<MShapeStep> getListMaskByPriority(TypePriority priority) {
            if (priority == TypePriority.ALL) {
                return new List<MShapeStep>(masks);
            }
            List<MShapeStep> msss = new List<MShapeStep>();
            for (int i = 0; i < masks.Length; i++) {
                if (masks[i].priority == priority) {
                    msss.Add(masks[i]);
                }
            }
            if(msss.Count > 0) {
                return msss;
            }
            return null;
        }

        public StepMatch findStepMatch(PVector2 position, bool busy = false, TypePriority priority = TypePriority.ALL) {
            return findStepMatch(position.i, position.j, busy, priority);
        }

        /// <summary>
        /// Skips masks of other priorities unless priority is ALL and returns the first fit in
        /// sorted order, so at most one StepMatch per cell.
        /// </summary>
        public StepMatch findStepMatch(int pI, int pJ, bool busy = false, TypePriority priority = TypePriority.ALL) {
            for (int i = 0; i < masks.Length; i++) {
                if(priority != TypePriority.ALL && priority != masks[i].priority) {
                    continue;
                }
                StepMatch sm = findStepMatch(pI, pJ, masks[i], busy);
                if (sm != null) {
                    return sm;
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike findStepMatch, keeps going after a hit and returns one StepMatch per fitting mask
        /// at the cell, or null when none fits.
        /// </summary>
        public List<StepMatch> findStepMatches(int pI, int pJ, bool busy = false, TypePriority priority = TypePriority.ALL) {
            List<StepMatch> sms = new List<StepMatch>();
            for (int i = 0; i < masks.Length; i++) {
                if (priority != TypePriority.ALL && priority != masks[i].priority) {
                    continue;
                }
                StepMatch sm = findStepMatch(pI, pJ, masks[i], busy);
                if (sm != null) {
                    sms.Add(sm);
                }
            }
            if(sms.Count > 0) {
                return sms;
            }
            return null;
        }

        /// <summary>
        /// Takes a box instead of coordinates and stops at the first fitting mask, as findStepMatch
        /// does.
        /// </summary>
        public StepMatch findStepMatchWithoutColor (IBox box, TypePriority priority = TypePriority.ALL) {
            for (int i = 0; i < masks.Length; i++) {
                if (priority != TypePriority.ALL && priority != masks[i].priority) {
                    continue;
                }
                StepMatch sm = findStepMatchWithoutColor(box, masks[i]);
                if (sm != null) {
                    return sm;
                }
            }
            return null;
        }

        public StepMatch findStepMatch(PVector2 pos, MShapeStep mask, bool busy = false) {
            return findStepMatch(pos.i, pos.j, mask, busy);
        }

        /// <summary>
        /// Calls isFindShape with false and gathers with busy fixed at false; otherwise the
        /// StepMatch is built as in findStepMatch.
        /// </summary>
        public StepMatch findStepMatchWithoutColor(IBox box, MShapeStep mask) {
            if (mask.isFindShape(field, box, false)) {
                StepMatch sm = new StepMatch(mask.priority, mask.gatheringElements(false), mask.isBooster, mask.isCombo);
                sm.actionDirection = mask.startDirection;
                int index = mask.findStartIndexInResult();
                sm.actionElements = sm.elements[index];
                return sm;
            }
            return null;
        }

        /// <summary>
        /// actionElements is the gathered entry at the index findStartIndexInResult gives, and
        /// actionDirection is the mask's fixed startDirection; e.g. with index 1 and elements [a,
        /// b, c] the action element is b.
        /// </summary>
        public StepMatch findStepMatch(int pI, int pJ, MShapeStep mask, bool busy = false) {
            if (mask.isFindShape(field, field.getBox(pI, pJ), true)) {
                StepMatch sm = new StepMatch(mask.priority, mask.gatheringElements(busy), mask.isBooster, mask.isCombo);
                sm.actionDirection = mask.startDirection;
                int index = mask.findStartIndexInResult();
                sm.actionElements = sm.elements[index];
                return sm;
            }            
            return null;
        }

        /// <summary>
        /// Scans row by row and stops at the first cell where any mask fits; busy is passed through
        /// to each gathered result.
        /// </summary>
        public bool isHaveOneStepMatch(bool busy = false) {
            for (int i = 0; i < field.size.i; i++) {
                for (int j = 0; j < field.size.j; j++) {
                    StepMatch sm = findStepMatch(i, j, busy);
                    if (sm != null) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Defaults busy to true. With busy true each cell contributes at most its first fitting
        /// mask; with busy false every fitting mask at every cell is added, so two masks fitting at
        /// one cell yield two entries for it.
        /// </summary>
        public List<StepMatch> findAllStepMatch(bool busy = true, TypePriority priority = TypePriority.ALL) {
            List<StepMatch> sms = new List<StepMatch>();
            for (int i = 0; i < field.size.i; i++) {
                for (int j = 0; j < field.size.j; j++) {
                    if (busy) {
                        StepMatch sm = findStepMatch(i, j, busy, priority);
                        if (sm != null) {
                            sms.Add(sm);
                        }
                    }
                    else {
                        List<StepMatch> sr = findStepMatches(i, j, busy, priority);
                        if (sr != null) {
                            sms.AddRange(sr);
                        }
                    }
                }
            }
            if (sms.Count > 0) {
                return sms;
            }
            return null;
        }

        /// <summary>
        /// Same busy-true path as findAllStepMatch; with busy false it uses findAllMatchesInStep,
        /// which adds one StepMatch per placement findShape reports, not just one per mask.
        /// </summary>
        public List<StepMatch> findAllStepMatchOnField(bool busy = true, TypePriority priority = TypePriority.ALL) {
            List<StepMatch> sms = new List<StepMatch>();
            for (int i = 0; i < field.size.i; i++) {
                for (int j = 0; j < field.size.j; j++) {
                    if (busy) {
                        StepMatch sm = findStepMatch(i, j, busy, priority);
                        if (sm != null) {
                            sms.Add(sm);
                        }
                    }
                    else {
                        List<StepMatch> sr = findAllMatchesInStep(i, j, busy, priority);
                        if (sr != null) {
                            sms.AddRange(sr);
                        }
                    }
                }
            }
            if (sms.Count > 0) {
                return sms;
            }
            return null;
        }

        /// <summary>
        /// Collects every placement of every mask at the cell, filtered by priority; null when
        /// none.
        /// </summary>
        public List<StepMatch> findAllMatchesInStep(int pI, int pJ, bool busy = false, TypePriority priority = TypePriority.ALL) {
            List<StepMatch> sms = new List<StepMatch>();
            for (int i = 0; i < masks.Length; i++) {
                if (priority != TypePriority.ALL && priority != masks[i].priority) {
                    continue;
                }
                List<StepMatch> sr = findAllStepInMask(pI, pJ, masks[i], busy);
                if (sr != null) {
                    sms.AddRange(sr);
                }
            }
            if (sms.Count > 0) {
                return sms;
            }
            return null;
        }

        /// <summary>
        /// Each placement from findShape supplies its own boxes and direction, so actionDirection
        /// comes from the placement rather than mask.startDirection, while the start index still
        /// comes from the mask.
        /// </summary>
        public List<StepMatch> findAllStepInMask(int pI, int pJ, MShapeStep mask, bool busy = false) {
            List<MSContainer> columns = mask.findShape(field, field.getBox(pI, pJ), true);
            if(columns == null || columns.Count == 0) {
                return null;
            }
            List<StepMatch> stepMatches = new List<StepMatch>();
            for (int i = 0; i < columns.Count; i++) {
                // Uses this class's gatheringElements on the placement's boxes instead of the
                // mask's own gathering.
                StepMatch sm = new StepMatch(mask.priority, this.gatheringElements(busy, mask.isHaveSide, columns[i].args), mask.isBooster, mask.isCombo);
                sm.actionDirection = columns[i].direction;
                int index = mask.findStartIndexInResult();
                sm.actionElements = sm.elements[index];
                stepMatches.Add(sm);
            }
            return stepMatches;
        }

        /// <summary>
        /// Copies the non-null boxes' elements into a packed array one shorter than args when
        /// isHaveSide, setting each element's busy flag to the given value, so false clears it.
        /// E.g. args [A, null, B, C] with isHaveSide gives a 3-slot array [A, B, C].
        /// </summary>
        IElement[] gatheringElements(bool busy, bool isHaveSide, IBox[] args) {
            IElement[] elements = new IElement[args.Length + (isHaveSide ? -1 : 0)];
            for (int i = 0, j = 0; i < args.Length; i++) {
                if (args[i] == null) {
                    continue;
                }
                elements[j] = args[i].element;
                elements[j].busy = busy;
                j++;
            }
            return elements;
        }

        bool isHaveColorAround(int i, int j) {
            IBox box = field.getBox(i, j);
            if (box == null || box.element == null) {
                return false;
            }
            IElement element = box.element;
            if (element.property.typeElement == TypeElement.JEWEL && element.color == 0) {
                return false;
            }
            ITile tile = field.getTile(i, j);
            for (int d = 0; d < 8; d++) {
                if (tile.links[d] == null) {
                    continue;
                }
                IBox nextBox = field.getBox(tile.links[d].tile);
                if (nextBox == null || nextBox.element == null) {
                    continue;
                }
                if (element.color == nextBox.element.color) {
                    return true;
                }
            }
            return false;
        }

        private class PriorityCompare : IComparer {
            public PriorityCompare() {

            }

            /// <summary>
            /// Subtracting the enum values sorts ascending by priority.
            /// </summary>
            public int Compare(object objectA, object objectB) {
                MShapeStep sA = (MShapeStep)objectA;
                MShapeStep sB = (MShapeStep)objectB;
                return sA.priority - sB.priority;
            }
        }
    }
}
