/*
 * Integer actor marker constants: None 0, Registered 1, PendingUnregister 2, Unregistered 3.
 */
namespace Modules.Game.Core.Data.Types.Const.Actor
{
    public class ActorMarkers
    {
        public const int None = 0;
        public const int Registered = 1;
        public const int PendingUnregister = 2;
        public const int Unregistered = 3;
    }
}
