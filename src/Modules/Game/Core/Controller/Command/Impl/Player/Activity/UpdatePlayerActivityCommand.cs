/*
 * Records player activity by stamping the heartbeat clock's current time as the last activity time
 * and clearing the inactivity flag.
 */
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Service.Heartbeat;
using Modules.Game.Core.Context;

namespace Modules.Game.Core.Controller.Command.Impl.Player.Activity
{
    public class UpdatePlayerActivityCommand : CommandBase
    {
        public UpdatePlayerActivityCommand(GameContext gameContext) : base(gameContext) { }

        public void Execute()
        {
            _playerActivityModel.LastActivityTime = HeartbeatService.Time;
            _playerActivityModel.IsInactivityOccurred = false;
        }
    }

}
