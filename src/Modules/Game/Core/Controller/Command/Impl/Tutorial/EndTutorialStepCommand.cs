/*
 * Runs only in tutorial mode. It first announces the end of the current step with the turn number
 * and whether it was the last one. It then either advances the core to the next step or, on the
 * last step, switches tutorial mode off, records the ending turn and dispatches the tutorial-ended
 * signal.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;

namespace Modules.Game.Core.Controller.Command.Impl.Tutorial
{
    public class EndTutorialStepCommand : CommandBase
    {
        public EndTutorialStepCommand(GameContext gameContext) : base(gameContext) { }

        public void Execute()
        {
            bool tutorialMode = _tutorialModel.IsTutorialMode;
            if (!tutorialMode) return;

            int turnNumber = _playerActivityModel.TurnNumber;
            m3core.v3.game.cmp.SGTutorial tutorialStep = _tutorialModel.TutorialStep;
            bool lastStep = _tutorialModel.IsLastTutorialStep;

            // Dispatched before the core advances, carrying the step captured above.
            _tutorialStepEndedSignal.Dispatch(turnNumber, tutorialStep, lastStep);

            if (!lastStep)
            {
                _coreProviderService.NextTutorialStep();
            }
            else
            {
                _coreProviderService.SetTutorialMode(false);
                _tutorialModel.IsTutorialEnded = true;
                _tutorialModel.TutorialEndTurnNumber = turnNumber;
                
                _tutorialEndedSignal.Dispatch(turnNumber);
            }
        }
    }

}
