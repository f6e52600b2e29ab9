/*
 * Gives callers a single entry point into the game core. Commands such as initialize, start,
 * continue, release, extra moves, power-ups, input approval, control changes and tutorial steps
 * become signal dispatches. Queries read the power-up, game state and field models or the grid
 * service directly. Command methods return as soon as they dispatch, so their return tells the
 * caller nothing about when or whether the command was handled.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Context.Scope.Signals;
using Modules.Game.Core.Data.Objects.VO.Initialize;
using Modules.Game.Core.Proxy.Base;
using m3core.v3.type;
using Modules.Game.Core.Data.Types.Enum.Game;
using UnityEngine;
using m3core.v3.cmp;
using Modules.Game.Core.Data.Objects.Grid.Base;
//-------------------

namespace Modules.Game.Core.Proxy
{
    ///////////////////////////////////////////////////////////////////////
    public class GameProxy : ProxyBase
    {
        #region Constructor
        public GameProxy(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public EventSignalScope EventSignalScope {
            get {
                // Returns the context's scope as is, so callers can reach the event signals
                // without holding the context.
                return _gameContext.EventSignalScope;
            }
        }
        #endregion

        #region Game Control
        ///////////////////////////////////////////////////////////////////////
        public void Initialize(InitializeGameVO payload) {
            _initializeGameSignal.Dispatch(payload);
        }

        /////////////////////////
        public void Start(float delay) {
            // The delay is sent with the signal unchanged; no check is made on it here.
            _startGameSignal.Dispatch(delay);
        }

        ///////////////////////////
        public void Continue(float delay) {
            _continueGameSignal.Dispatch(delay);
        }

        ////////////////////
        public void Release() {
            _releaseGameSignal.Dispatch();
        }
        #endregion

        #region Power Up
        ////////////////////
        public void AddPlayerExtraMoves() {
            _addPlayerExtraMovesSignal.Dispatch();
        }

        //////////////////////////
        public void ActivatePowerUp(TypePower typePower) {
            _activatePowerUpSignal.Dispatch(typePower);
        }

        ////////////////////////////
        public void DeactivatePowerUp() {
            _deactivatePowerUpSignal.Dispatch();
        }

        //////////////////////////////
        public TypePower GetActivatedPowerUp() {
            // Read straight from PowerUpModel instead of through a signal, so it shows the model
            // at the moment of the call and gives NO_POWER after a Reset.
            TypePower result = _powerUpModel.ActivePowerUp;

            return result;
        }
        #endregion

        #region Input Control
        ///////////////////
        public void ApproveInput() {
            // Approve and cancel share one signal, which carries true here and false from
            // CancelInput.
            _approveInputSelectionSignal.Dispatch(true);
        }

        //////////////////
        public void CancelInput() {
            _approveInputSelectionSignal.Dispatch(false);
        }

        //////////////////////////
        public void ChangeGameControl(GameControlType controlType) {
            _changeGameControlSignal.Dispatch(controlType);
        }

        //////////////////////////////
        public GameControlType GetGameControl() {
            GameControlType result = _gameStateModel.Control;
            return result;
        }
        #endregion

        #region Grid Data
        //////////////////////////////
        public Vector2 GetFieldSize() {
            // TotalSize is read straight from the field model's grid, so the grid must exist when
            // this is called.
            GridBase grid = _fieldModel.Grid;

            Vector2 result = grid.TotalSize;

            return result;
        }

        ////////////////////////////////////////
        public Vector2 GetPosition(PVector2 coord) {
            // The grid service's position for the coordinate is converted with an explicit cast to
            // Vector2.
            Vector2 result = (Vector2)_gridService.GetPosition(coord);
            return result;
        }
        #endregion

        #region Tutorials
        ///////////////////////
        public void StartTutorial() {
            // The overload with no argument starts at step 0.
            StartTutorial(0);
        }

        ////////////////////////////
        public void StartTutorial(int step) {
            _startTutorialSingal.Dispatch(step);
        }

        //////////////////////////
        public void ChangeTutorialStep() {
            // Dispatches with no argument, so choosing the next step is left to whatever handles
            // the signal.
            _changeTutorialStepSignal.Dispatch();
        }
        #endregion
    }
}
