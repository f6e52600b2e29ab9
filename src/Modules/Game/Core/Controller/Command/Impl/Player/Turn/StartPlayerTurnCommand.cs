/*
 * Starts a player turn only while the game state is Started. It gives control to the player,
 * stores the possible matches, resets the hint count, increments the turn number and announces it.
 * A tutorial step then starts if a tutorial is needed and not yet ended.
 */
using System.Collections.Generic;
using m3core.v3.cmp;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Enum.Game;

namespace Modules.Game.Core.Controller.Command.Impl.Player.Turn
{
    public class StartPlayerTurnCommand : CommandBase
    {
        public StartPlayerTurnCommand(GameContext gameContext) : base(gameContext) { }

        public void Execute(List<StepMatch> possibleSteps)
        {
            if (_gameStateModel.State != GameStateType.Started)
                return;

            _changeGameControlSignal.Dispatch(GameControlType.Player);

            _handlingModel.HandlingPossibleMatches = possibleSteps;
            _hintModel.MatchHintsCount = 0;
            _playerActivityModel.TurnNumber += 1;
            _playerTurnStartedSignal.Dispatch(_playerActivityModel.TurnNumber, _tutorialModel.IsTutorialMode);
            
            // This decision uses NeedTutorial and IsTutorialEnded, while the signal above reports
            // IsTutorialMode.
            bool tutorialMode = _tutorialModel.NeedTutorial && !_tutorialModel.IsTutorialEnded;
            if (tutorialMode)
                _startTutorialStepSignal.Dispatch();
        }
    }
}
