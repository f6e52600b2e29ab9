using Modules.Game.Core.Data.Types.Const.Entity;

namespace Modules.Game.Core.Data.Types.Const.Animation
{
    /// <summary>
    /// Labels of the animations that are stopped by label; the values are the animation labels of
    /// EntityLabels.
    /// </summary>
    public class AnimationLabelTypes
    {
        /// <summary>
        /// The bounce of an element landing in its place at the end of a fill.
        /// </summary>
        public const int PLACE = EntityLabels.FillBounceAnimation;
    }
}
