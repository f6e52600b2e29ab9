/*
 * Declares HeartbeatDelegate, a void delegate that takes no parameters.
 */
namespace Modules.Game.Core.Data.Types.Delegate
{
    public delegate void HeartbeatDelegate();
}
