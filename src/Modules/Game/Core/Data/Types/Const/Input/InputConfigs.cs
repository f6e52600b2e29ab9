/*
 * Holds two read-only input settings: a swipe distance value and a straight-swipe flag.
 */
namespace Modules.Game.Core.Data.Types.Const.Input
{
    public class InputConfigs
    {
        public static readonly float SwipeDistanceSqrtDelta = 0.25f;
        public static readonly bool SwipeStraightConstraints = true;
    }
}
