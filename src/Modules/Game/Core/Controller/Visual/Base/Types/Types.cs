/*
 * Declares AnimationCallback, a void delegate that takes an AnimationBase as its sender.
 */
namespace Modules.Game.Core.Controller.Visual.Base.Types
{
    public delegate void AnimationCallback(AnimationBase sender);
}
