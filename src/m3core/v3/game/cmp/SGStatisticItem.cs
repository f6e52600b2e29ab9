/*
 * Record of one step in a run's dynamic: its step type, direction and progress, plus flags for
 * which booster, target, blonde, top and down options were available. Clone copies every property,
 * and ToString prints them all in one bracketed line.
 */
using m3core.v3.type;

namespace m3core.v3.game.cmp
{
    public class SGStatisticItem
    {
        public SGStatisticItem() { }
        public TypeStepMemento typeStep { get; set; }

        public TypeSGDirection direction { get; set; }

        /// <summary>
        /// This is the only value SGStatisticTree.addStatisticItem sets, and SGResult prints it
        /// with three decimals.
        /// </summary>
        public double progress { get; set; }

        public bool isHaveBoosterStep { get; set; }
        public bool isHaveTargetStep { get; set; }

        public bool isHaveBlondeStep { get; set; }

        public bool isHaveTopDirection { get; set; }

        public bool isHaveDownDirection { get; set; }

        public SGStatisticItem Clone()
        {
            SGStatisticItem item = new SGStatisticItem();
            item.typeStep = this.typeStep;
            item.direction = this.direction;
            item.progress = this.progress;
            item.isHaveBlondeStep = this.isHaveBlondeStep;
            item.isHaveBoosterStep = this.isHaveBoosterStep;
            item.isHaveTargetStep = this.isHaveTargetStep;
            item.isHaveTopDirection = this.isHaveTopDirection;
            item.isHaveDownDirection = this.isHaveDownDirection;
            return item;
        }

        public override string ToString()
        {
            return "[ " + typeStep + " | " + direction + " | " + progress + " | isBooster(" +
                isHaveBoosterStep + ") | isTarget(" + isHaveTargetStep + ") | isBlonde(" + isHaveBlondeStep +
                ") | isTop(" + isHaveTopDirection + ") | isDown(" + isHaveDownDirection + ")]";
        }
    }
}
