/*
 * Starts gameplay according to the flag passed to Setup. A fresh start hands control to the game
 * and dispatches the fill signal. A continued game only dispatches the game target state check,
 * without changing control or filling.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Data.Types.Enum.Game;

namespace Modules.Game.Core.Controller.Task.Impl.Setup
{
    public class StartGamePlayTask : GameTask
    {
        #region Fields

        private bool _isContinue;

        #endregion

        public StartGamePlayTask(GameContext gameContext) : base(gameContext)
        {
        }

        #region Methods

        /// <summary>
        /// Must be called before Execute; the flag defaults to false, which means a fresh start.
        /// </summary>
        public void Setup(bool isContinue)
        {
            _isContinue = isContinue;
        }

        #endregion

        #region TaskBase

        protected override void Execute()
        {
            if (!_isContinue)
            {
                _changeGameControlSignal.Dispatch(GameControlType.Game);
                _processFillSignal.Dispatch();
            }
            else
            {
                _checkGameTargetStateSignal.Dispatch();
            }
        }

        #endregion
    }
}
