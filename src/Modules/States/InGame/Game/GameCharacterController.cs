/*
 * Keeps the character and the core's event scope passed to Setup. It listens for game start and
 * finish to switch the character between idle, victory and loss animations. It also offers calls
 * to place the character and to play the power-up animations. Each Play method needs Setup first,
 * because it uses the stored character. Clear removes the signal listeners and any pending
 * animation callbacks before dropping both references.
 */
using System;
using Modules.App.Services.Game;
using Modules.Characters.Impl.Friendly;
using Modules.Game.Core.Context.Scope.Signals;
using m3core.v3.api;
using UnityEngine;

namespace Modules.States.InGame.Game
{
    /// <summary>
    /// Drives the friendly giant beside the board: it stands on the environment's character
    /// gizmo, reacts to power-ups and to the end of the game, and plays the Frobscottle and
    /// Snozzcumber animations whose apply event lets the core go on.
    /// </summary>
    public class GameCharacterController
    {
        /// <summary>
        /// Set by Setup; null after Clear.
        /// </summary>
        private FriendlyGiantCharacter _friendlyGiantCharacter;

        private EventSignalScope _gameEventSignalScope;

        //==============================================================================================================
        // Constructors
        //==============================================================================================================

        public GameCharacterController()
        {
        }

        //==============================================================================================================
        // Setup & Clear methods
        //==============================================================================================================

        public void Setup(FriendlyGiantCharacter friendlyGiantCharacter, GameController gameController)
        {
            _friendlyGiantCharacter = friendlyGiantCharacter;
            _gameEventSignalScope = gameController.GameEventSignalScope;

            // Only start and finish are followed here; the power-up animations start only when a
            // caller uses the Play methods.
            _gameEventSignalScope.GameStartedSignal.AddListener(Game_GameStarted);
            _gameEventSignalScope.GameFinishedSignal.AddListener(Game_GameFinished);
        }

        /// <summary>
        /// Safe before Setup or twice.
        /// </summary>
        public void Clear()
        {
            if (_gameEventSignalScope != null)
            {
                _gameEventSignalScope.GameStartedSignal.RemoveListener(Game_GameStarted);
                _gameEventSignalScope.GameFinishedSignal.RemoveListener(Game_GameFinished);
            }

            if (_friendlyGiantCharacter != null)
            {
                FriendlyGiantAnimator animator = _friendlyGiantCharacter.GetCharacterAnimator();
                // Drops any onApply still waiting from PlayFrobbscottle or PlaySnozzcumber, so it
                // is not kept past Clear.
                animator.SetFrobscottleActionCallback(null);
                animator.SetSnozzcumberActionCallback(null);
            }

            _gameEventSignalScope = null;
            _friendlyGiantCharacter = null;
        }

        //==============================================================================================================
        // Public methods
        //==============================================================================================================

        public void PlaceCharacter(Transform gizmo)
        {
            // A missing gizmo leaves the character where it is.
            if (gizmo == null)
            {
                return;
            }

            Transform characterTransform = _friendlyGiantCharacter.GetCachedTransform();
            // World position and rotation are copied, so the character matches the gizmo whatever
            // its parent.
            characterTransform.position = gizmo.position;
            characterTransform.rotation = gizmo.rotation;
        }

        public void PlayHighFive()
        {
            _friendlyGiantCharacter.PlayVictoryHighFive();
        }

        public void PlayPowerUpSelected()
        {
            _friendlyGiantCharacter.PlayWaiting(FriendlyGiantCharacter.Waiting7PointsToBoard);
        }

        /// <summary>
        /// onApply runs once, when the animation reaches the frame the power-up takes effect.
        /// </summary>
        public void PlayFrobbscottle(Action onApply)
        {
            FriendlyGiantAnimator animator = _friendlyGiantCharacter.GetCharacterAnimator();
            // The wrapper removes itself before calling onApply, so if the animation event fires
            // again, only the first one runs onApply.
            animator.SetFrobscottleActionCallback(() =>
            {
                animator.SetFrobscottleActionCallback(null);
                onApply();
            });
            // The callback is set before the animation starts, so the apply event cannot be raised
            // before anything listens.
            _friendlyGiantCharacter.PlayFrobscottle();
        }

        public void PlaySnozzcumber(Action onApply)
        {
            FriendlyGiantAnimator animator = _friendlyGiantCharacter.GetCharacterAnimator();
            // The same one-shot wrapper as in PlayFrobbscottle.
            animator.SetSnozzcumberActionCallback(() =>
            {
                animator.SetSnozzcumberActionCallback(null);
                onApply();
            });
            _friendlyGiantCharacter.PlaySnozzcumber();
        }

        //==============================================================================================================
        // Event handlers
        //==============================================================================================================

        private void Game_GameStarted(ITarget target, bool isContinue)
        {
            // isContinue is ignored, so a new game and a continued one both start from the
            // breathing idle.
            _friendlyGiantCharacter.PlayIdle(FriendlyGiantCharacter.Idle1Breathing);
        }

        private void Game_GameFinished(ITarget target)
        {
            // complete alone chooses between victory and loss; no other outcome is told apart.
            if (target.complete)
            {
                _friendlyGiantCharacter.PlayVictory();
            }
            else
            {
                _friendlyGiantCharacter.PlayLoose();
            }
        }
    }
}
