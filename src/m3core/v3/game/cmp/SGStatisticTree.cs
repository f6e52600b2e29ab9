/*
 * Accumulates the statistics of one simulated run. A list of per-step items holds the progress
 * values that make up the run's dynamic, and SGItem counters track step kinds and directions.
 * addStatisticItem appends an item and raises numberStep by one each time. updateStrategy and
 * updateDirection raise the counters from a step's type or direction and its availability flags.
 * Clone deep-copies the counters and items, so the copy can change without affecting the original.
 */
using System.Collections.Generic;
using m3core.v3.type;

namespace m3core.v3.game.cmp
{
    public class SGStatisticTree
    {
        /// <summary>
        /// All SGItem counters and the dynamic list are created here, so the update methods and
        /// Clone can use them without null checks.
        /// </summary>
        public SGStatisticTree()
        {
            toBlonde = new SGItem();
            toBooster = new SGItem();
            toTarget = new SGItem();
            topSteps = new SGItem();
            downSteps = new SGItem();
            dynamic = new List<SGStatisticItem>();
        }

        public TypeSid typeTree { get; set; }  

        public LevelState finalState { get; set; }

        public int numberStep { get; set; }

        public SGItem toBlonde { get; set; }

        public SGItem toTarget { get; set; }

        public SGItem toBooster { get; set; }

        public int toForced { get; set; }

        public SGItem topSteps { get; set; }

        public SGItem downSteps { get; set; }

        public int toForcedTop { get; set; }

        public int toForcedDown { get; set; }

        public List<SGStatisticItem> dynamic { get; set; }

        /// <summary>
        /// Only progress is stored in the new item; its type, direction and flags keep their
        /// defaults.
        /// </summary>
        public void addStatisticItem( SGAddInfoSteps additionInfo, double progress)
        {
            numberStep ++;
            SGStatisticItem item = new SGStatisticItem();
            item.progress = progress;
            dynamic.Add(item);
        }

        /// <summary>
        /// The SGItem matching the chosen step kind gets both count and total raised, while other
        /// kinds flagged as available get only total. Example: a BOOSTER_STEP whose item has
        /// isHaveTargetStep set turns toBooster from [0/0] into [1/1] and toTarget from [0/0] into
        /// [0/1]. FORCED_STEP raises only toForced.
        /// </summary>
        private void updateStrategy( TypeStepMemento typeStep, SGStatisticItem item)
        {
            TypeStepMemento step = typeStep;
            switch (step)
            {
                case TypeStepMemento.BOOSTER_TARGET_STEP:
                    toBooster.incAll();
                    toTarget.incAll();
                    if (item.isHaveBlondeStep)
                        toBlonde.incTotal();
                    break;
                case TypeStepMemento.BOOSTER_STEP:
                    toBooster.incAll();
                    if (item.isHaveTargetStep)
                        toTarget.incTotal();
                    if (item.isHaveBlondeStep)
                        toBlonde.incTotal();
                    break;
                case TypeStepMemento.TARGET_STEP:
                    toTarget.incAll();
                    if (item.isHaveBoosterStep)
                        toBooster.incTotal();
                    if (item.isHaveBlondeStep)
                        toBlonde.incTotal();
                    break;
                case TypeStepMemento.EMPTY_STEP:
                    toBlonde.incAll();
                    if (item.isHaveBoosterStep)
                        toBooster.incTotal();
                    if (item.isHaveTargetStep)
                        toTarget.incTotal();
                    break;
                case TypeStepMemento.FORCED_STEP:
                    toForced++;
                    break;
            }
        }

        /// <summary>
        /// Directions follow the same scheme: the taken direction raises count and total, and the
        /// opposite one raises only total when flagged. Forced variants raise the direction's count
        /// and total plus the matching forced counter, without checking any flags.
        /// </summary>
        public void updateDirection( TypeSGDirection direction, SGStatisticItem item)
        {
            TypeSGDirection dir = direction;

            switch (dir)
            {
                case TypeSGDirection.TOP:
                    topSteps.incAll();
                    if (item.isHaveDownDirection)
                        downSteps.incTotal();
                    break;
                case TypeSGDirection.DOWN:
                    downSteps.incAll();
                    if (item.isHaveTopDirection)
                        topSteps.incTotal();
                    break;
                case TypeSGDirection.FORCED_TOP:
                    topSteps.incAll();
                    toForcedTop++;
                    break;
                case TypeSGDirection.FORCED_DOWN:
                    downSteps.incAll();
                    toForcedDown++;
                    break;
            }
        }

        /// <summary>
        /// The SGItems and the dynamic items are copied one by one, and the remaining fields are
        /// assigned directly.
        /// </summary>
        public SGStatisticTree Clone()
        {
            SGStatisticTree item = new SGStatisticTree();
            item.typeTree = this.typeTree;
            item.finalState = this.finalState;
            item.numberStep = this.numberStep;
            item.toBlonde = this.toBlonde.Clone();
            item.toTarget = this.toTarget.Clone();
            item.toBooster = this.toBooster.Clone();
            item.toForced = this.toForced;
            item.topSteps = this.topSteps.Clone();
            item.downSteps = this.downSteps.Clone();
            item.toForcedTop = this.toForcedTop;
            item.toForcedDown = this.toForcedDown;
            item.dynamic = new List<SGStatisticItem>();
            foreach (SGStatisticItem iter in this.dynamic)
                item.dynamic.Add(iter.Clone());
            return item;
        }

        /// <summary>
        /// Prints type, final state, step count and one indented line per dynamic item; the SGItem
        /// counters are not included.
        /// </summary>
        public override string ToString()
        {
            string result;

            result = "SGStatisticTree \n";
            result += "typeTree = " + typeTree + "\n";
            result += "finalState = " + finalState + "\n";
            result += "numberStep = " + numberStep + "\n";
            foreach (SGStatisticItem it in dynamic)
                result += "  " + it + "\n";

            return  result + "\n";
        }
    }
}
