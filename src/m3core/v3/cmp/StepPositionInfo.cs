/*
 * Pair of board positions for one step: swap and element.
 */
namespace m3core.v3.cmp
{
    public struct StepPositionInfo
    {
        public PVector2 positionSwap;
        public PVector2 positionElement;
    }
}
