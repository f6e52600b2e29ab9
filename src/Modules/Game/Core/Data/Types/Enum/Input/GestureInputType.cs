/*
 * Short-backed gesture phases: PressDown and PressUp are 1–2, and SwipeStart, Swipe and SwipeEnd
 * are 3–5.
 */
namespace Modules.Game.Core.Data.Types.Enum.Input
{
    public enum GestureInputType : short
    {
        None = 0,

        PressDown = 1,
        PressUp = 2,

        SwipeStart = 3,
        Swipe = 4,
        SwipeEnd = 5
    }
}
