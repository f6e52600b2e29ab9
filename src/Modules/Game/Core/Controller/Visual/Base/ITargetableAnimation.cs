/*
 * Pairs FollowType, which names the axis sets X, XY and XYZ, with an interface that asks whether
 * an animation contains a target id.
 */
using Modules.Game.Core.Controller.Visual.Base;

namespace Modules.Game.Core.Controller.Visual.Base
{
    public enum FollowType
    {
        None = 0,

        X = 1,
        XY = 2,
        XYZ = 3
    }

    public interface ITargetableAnimation
    {
        bool ContainsTarget(int targetId);
    }
}
