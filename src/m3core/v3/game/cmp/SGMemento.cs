/*
 * Captures and restores a CoreLogic game state. The constructor clones the target and copies the
 * field box by box into SGBox snapshots. It also collects the available step matches with
 * contained duplicates pruned, and caches the deletion shape containers as positions. applyMemento
 * writes all of this back into a CoreLogic, rebuilding the shape containers against that core's
 * field. findBoots lists grab elements on a field when the target asks for any grab type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using m3core.v3.impl;
using m3core.v3.api;
using m3core.v3.type;
using m3core.v3.cmp;
using m3core.v3.game.api;

namespace m3core.v3.game.cmp
{
    public class SGMemento
    {
        public string id;
        public string parent;

        public bool addingExtraStep;

        public SGStepMatch step;

        public Target target;

        public SGBox[] field;

        public int indexStepMatch;

        public SGStepMatch[] searchSteps;

        public SGStatisticTree statisticTree;

        public List<SGShapeContainer> cacheMShape;
        
        public SGMemento () { }

        /// <summary>
        /// The field is copied before resetElementsMarksInField runs, and steps are searched only
        /// after that reset. When findAllStepMatch returns null, searchSteps stays null.
        /// </summary>
        public SGMemento(CoreLogic core, TypePriority priorityStepMatch = TypePriority.ALL)
        {
            indexStepMatch = 0;
            target = (Target)core.target.Clone();
            copyField(core.field);
            core.resetElementsMarksInField();

            List<StepMatch> steps = core.sSearchSteps.findAllStepMatch(false, priorityStepMatch);
            if (steps != null)
            {
                // Children kept by searchAndRemoveDuplicate go into lstResult first. The steps
                // still non-null afterwards are appended in their original order.
                List<StepMatch> lstResult = new List<StepMatch>();
                for (int i = 0; i < steps.Count; i++)
                {
                    if (steps[i] != null)
                        searchAndRemoveDuplicate(steps[i], steps, lstResult);
                }

                for (int i = 0; i < steps.Count; i++)
                {
                    if(steps[i] != null)
                        lstResult.Add(steps[i]);
                }

                 List<SGStepMatch> resultSGObjs = new List<SGStepMatch>();
                // posB is the element one move from posA in the step's action direction. A step
                // with no such element, or with a null position, is dropped, so searchSteps can be
                // shorter than lstResult.
                for (int i=0; i < lstResult.Count; i++)
                {
                    SGStepMatch temp = new SGStepMatch(lstResult[i]);
                    GElement element = core.getGElementByDirection(temp.posA, lstResult[i].actionDirection);
                    if (element == null || element.position == null)
                        continue;
                    temp.posB = element.position;
                    resultSGObjs.Add(temp);
                }

                searchSteps = resultSGObjs.ToArray();
            }

            // Shapes are stored as the positions of their boxes rather than the boxes themselves,
            // so applyMemento can look them up in the field it restores into.
            if(core.sDeletionMatches.shapeContainers != null && core.sDeletionMatches.shapeContainers.Count > 0)
            {
                cacheMShape = new List<SGShapeContainer>();
                var shapeConts = core.sDeletionMatches.shapeContainers;

                for (int i=0; i < shapeConts.Count; i++)
                {
                    SGShapeContainer temp = new SGShapeContainer();
                    temp.mask = shapeConts[i].mask;
                    temp.pos = new PVector2[shapeConts[i].elements.Length];

                    for (int j=0; j < shapeConts[i].elements.Length; j ++)
                        temp.pos[j] = new PVector2(shapeConts[i].elements[j].position);

                    cacheMShape.Add(temp);

                }
            }
        }

        public void addStatisticItem(SGAddInfoSteps additionInfo, double progress)
        {
            statisticTree.addStatisticItem(additionInfo, progress);
        }

        /// <summary>
        /// Returns null when the target has no grab setting or when no GRAB element is on the
        /// field; otherwise it maps element id to box position. Only TypeElement.GRAB elements are
        /// collected, even though GRAB_1 to GRAB_3 targets also enable the search. Element ids must
        /// be distinct because Dictionary.Add throws on a repeated key.
        /// </summary>
        public Dictionary<int,PVector2> findBoots(IField field)
        {
            if (!isHaveAnyGrabTarget())
                return null;

            Dictionary<int, PVector2> resList = null;

            int i = 0;
            for (; i < field.size.i; i++)
                for (int j = 0; j < field.size.j; j++)
                {
                    IBox box = field.boxes[i, j];
                    if (box == null || box.element == null)
                        continue;

                    IElement element = box.element;

                    if(element.property.typeElement == TypeElement.GRAB)
                    {
                        if (resList == null)
                            resList = new Dictionary<int, PVector2>();
                        resList.Add(element.id, box.position);
                    }
                }

            return resList;
        }

        bool isHaveAnyGrabTarget()
        {
            if (target.findSettingByArgs(0, TypeElement.GRAB) != null)
                return true;

            if (target.findSettingByArgs(0, TypeElement.GRAB_1) != null)
                return true;

            if (target.findSettingByArgs(0, TypeElement.GRAB_2) != null)
                return true;

            if (target.findSettingByArgs(0, TypeElement.GRAB_3) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Any other step whose positions all lie within this parent's positions counts as a child.
        /// The first child in each direction not yet seen moves to result; the parent's own
        /// direction is already counted as seen. Every other child is discarded, and kept and
        /// discarded children are both nulled in steps. Example: a parent going right over
        /// (0,0),(0,1),(0,2) discards a rightward child over (0,0),(0,1) but keeps an upward child
        /// over (0,1),(0,2).
        /// </summary>
        void searchAndRemoveDuplicate(StepMatch stepMatch, List<StepMatch> steps, List<StepMatch> result)
        {
            List<Direction> listDir = new List<Direction>();
            listDir.Add(stepMatch.actionDirection);
            for (int i = 0; i < steps.Count; i++)
            {
                if (steps[i] == null)
                    continue;

                if (isСhildStepmatch(stepMatch, steps[i]))
                {
                    if(isHaveDirection(steps[i].actionDirection,listDir))
                    {
                        steps[i] = null;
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
        /// A step is never its own child, and a child with no elements counts as contained.
        /// </summary>
        bool isСhildStepmatch(StepMatch parent, StepMatch child)
        {
            if (parent == child) return false;

            for (int i = 0; i < child.elements.Count; i++)
                if (!isHavePosition(child.elements[i].parent.position, parent)) return false;
            return true;
        }

        bool isHaveDirection(Direction dir, List<Direction> listDir)
        {
            for (int i = 0; i < listDir.Count; i++)
                if (dir == listDir[i]) return true;
            return false;
        }

        bool isHavePosition(PVector2 pos, StepMatch step)
        {
            for (int i=0; i < step.elements.Count; i++)
            {
                PVector2 temp = step.elements[i].parent.position;
                if (pos.Equals(temp))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The target is cloned again, so the memento keeps its own copy and can be applied more
        /// than once. Field, marks, target check and level state are all updated before the shapes.
        /// A null cache clears the core's shape containers.
        /// </summary>
        public void applyMemento(CoreLogic core)
        {
            core.setTarget(target.Clone());
            applyField(core.field);
            core.resetElementsMarksInField();
            core.target.checkTarget();
            core.updateCurrentStateLevel();
            if( cacheMShape == null)
            {
                core.sDeletionMatches.shapeContainers = null;
                return;
            }
            
            if( cacheMShape.Count >= 0 )
            {
                core.sDeletionMatches.shapeContainers = new List<MShapeContainer>();
                // Each stored position is resolved to the box at that position in core.field.
                for(int i=0; i < cacheMShape.Count ; i ++)
                {
                    SGShapeContainer curContainer = cacheMShape[i];
                    MShapeContainer newConainer = new MShapeContainer();
                    newConainer.mask = curContainer.mask;
                    newConainer.elements = new IBox[curContainer.pos.Length];
                    for (int j = 0; j < newConainer.elements.Length; j++)
                        newConainer.elements[j] = core.field.getBox(curContainer.pos[j]);
                    core.sDeletionMatches.shapeContainers.Add(newConainer);
                }
            }
        }

        /// <summary>
        /// Boxes are stored row-major with index k = i * size.j + j, so on a 9x9 field box (2,3)
        /// lands at index 21.
        /// </summary>
        private void copyField(IField field)
        {
            this.field = new SGBox[field.size.i * field.size.j];

            int k = 0;

            for (int i = 0; i < field.size.i; i++)
                for (int j = 0; j < field.size.j; j++,k++)
                    this.field[k] = new SGBox(field.boxes[i, j]);
        }

        /// <summary>
        /// Assumes the field has the same size as when it was copied, so each snapshot is written
        /// back into the box with the same k.
        /// </summary>
        private void applyField(IField field)
        {
            int k = 0;

            for (int i = 0; i < field.size.i; i++)
                for (int j = 0; j < field.size.j; j++, k++)
                    this.field[k].applyConfigs(field.boxes[i, j]);
        }
    }
}
