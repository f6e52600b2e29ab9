/*
 * Short-backed swap priorities: Primary = 1 and Secondary = 2, with None = 0.
 */
namespace Modules.Game.Core.Controller.Visual.Impl.Animations.Swap.Types
{
    public enum SwapMovePriority : short
    {
        None = 0,

        Primary = 1,
        Secondary = 2
    }
}
