/*
 * Decides which board gestures become selection attempts. Press-down and swipe go to FilterInput,
 * which requires player control and a tile actor. It then uses the core input type to try either
 * the touched tile or the neighbour in the swipe direction, and each accepted coordinate goes out
 * as a try-select signal. Press-up goes to FilterInputEnd, which, when a power-up is active,
 * either moves control to approving or resets the selection. Other gesture types are ignored.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Data.Objects.Grid.Types;
using Modules.Game.Core.Data.Types.Const.Entity;
using Modules.Game.Core.Data.Types.Const.Input;
using Modules.Game.Core.Data.Types.Enum.Game;
using Modules.Game.Core.Data.Types.Enum.Input;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Views;

using m3core.v3.type;
using m3core.v3.cmp;
using m3core.v3.game.api;

namespace Modules.Game.Core.Controller.Command.Impl.Input
{
    // ----------------------------------------------------------------------
    // Class : FilterInputCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class FilterInputCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public FilterInputCommand(GameContext gameContext) : base(gameContext)
        {

        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute(GestureInputType gestureInputType, GameActor currentActor)
        {
            CoreInputType coreInputType = _coreProviderService.GetCoreInputType();

            if (gestureInputType == GestureInputType.PressDown || gestureInputType == GestureInputType.Swipe)
            {
                FilterInput(gestureInputType, currentActor, coreInputType);
            }
            else if (gestureInputType == GestureInputType.PressUp)
            {
                FilterInputEnd(currentActor, coreInputType);
            }
        }
        
        
        
        private void FilterInput(GestureInputType gestureInputType, GameActor currentActor, CoreInputType coreInputType)
        {
            var gameControl = _gameStateModel.Control;
            // Only press and swipe are gated on player control; the press-up path does not check
            // it.
            if (gameControl != GameControlType.Player)
            {
                return;
            }
            
            // Anything other than a tile actor, including no actor at all, is ignored; the cast
            // below relies on the tile label.
            if (currentActor == null || currentActor.Label != EntityLabels.TileActor)
            {
                return;
            }
            
            var tileView = currentActor as TileView;
            var tile = _tileViewProviderService.GetTile(tileView);
            var position = tile.position;
            var count = 0;
            
            switch (gestureInputType)
            {
                case GestureInputType.PressDown:
                
                    // On press-down, swap and net input always try the touched tile; trumpet input
                    // accepts a press only while nothing is selected, so a press can begin its
                    // selection but not extend it.
                    switch (coreInputType)
                    {
                        case CoreInputType.Swap:
                        case CoreInputType.NetPowerUp:
                            TryInput(position);
                            break;

                        case CoreInputType.DreamTrumpetPowerUp:
                            
                            count = _inputSelectionService.GetSelectedCount();
                            
                            if (count == 0)
                            {
                                TryInput(position);
                            }
                            break;
                    }
                    break;

                case GestureInputType.Swipe:
                    
                    // On swipe, swap input tries the neighbour of the last selection in the swipe
                    // direction and only once something is selected; trumpet input tries each tile
                    // swiped over; other input types ignore swipes.
                    switch (coreInputType)
                    {
                        case CoreInputType.Swap:
                        
                            count = _inputSelectionService.GetSelectedCount();
                            
                            if (count != 0)
                            {
                                TryInputByDirection(position);
                            }
                            break;
                        
                        case CoreInputType.DreamTrumpetPowerUp:
                            TryInput(position);
                            break;
                    }
                    break;
            }
        }

        private void FilterInputEnd(GameActor currentActor, CoreInputType coreInputType)
        {
            // Release matters only while a power-up is active; with no power-up, press-up does
            // nothing here.
            if (_powerUpModel.HasActivePowerUp)
            {
                var hasActor = currentActor != null;
                // The selection counts as ready when the power-up needs no validation or the
                // selection model marks it validated.
                var haveSelection = !_powerUpModel.NeedValidate || _inputSelectionModel.IsValidated;

                if (hasActor && haveSelection)
                {
                    _changeGameControlSignal.Dispatch(GameControlType.Approving);
                    _inputApprovingAwaitingSignal.Dispatch(coreInputType);
                }
                else
                {
                    var gameControl = _gameStateModel.Control;
                    var isTutorialMode = _tutorialModel.IsTutorialMode;
                    
                    // Otherwise, unless control is already approving or a tutorial is running,
                    // control returns to the player and the selection is cleared, so the gesture
                    // starts over.
                    if (gameControl != GameControlType.Approving && !isTutorialMode)
                    {
                        _changeGameControlSignal.Dispatch(GameControlType.Player);
                        _resetInputSelectionSignal.Dispatch();
                    }
                }
            }
        }
        
        
        
        private void TryInput(PVector2 inputCoord)
        {
            // A coordinate that is already selected is skipped, so moving back over a cell does
            // not dispatch it twice.
            if (_inputSelectionService.IsSelected(inputCoord))
            {
                return;
            }
            
            var success = _coreProviderService.IsInputable(inputCoord);
            if (success)
            {
                _trySelectInputSignal.Dispatch(inputCoord);
            }
        }
        
        private void TryInputByDirection(PVector2 inputCoord)
        {
            // The swipe vector is snapped to a grid direction under the straight-swipe constraints
            // and then converted to the core's Direction type.
            GridDirection gridDirection = _gridService.GetDirection(
                _inputModel.SwipeDirection, InputConfigs.SwipeStraightConstraints
            );

            Direction direction = _gridService.GetDirection(gridDirection);
            
            var lastSelected = _inputSelectionService.GetLastSelected();
            // The candidate is the neighbour of the last selected cell, not of the touched tile.
            var neighborElement = _coreProviderService.GetElement(lastSelected, direction);
            
            if (neighborElement == null)
            {
                return;
            }
            
            var neighborPosition = neighborElement.position; 
            // The swipe is accepted only while the touch is on the last selected cell or on that
            // neighbour N; touching either dispatches N, and touching any other tile dispatches
            // nothing.
            if (inputCoord != lastSelected && inputCoord != neighborPosition)
            {
                return;
            }

            var success = _coreProviderService.IsInputable(neighborPosition);
            if (success)
            {
                _trySelectInputSignal.Dispatch(neighborPosition);
            }
        }
    }
}
