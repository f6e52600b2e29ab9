/*
 * Runs only in tutorial mode. It reads the previous, current and next steps from the core and
 * stores the current step. It records whether that step is first (no previous step) or last (no
 * next step). Match-set, power-up-set and backlight steps also dispatch the tutorial hint
 * highlight. The step start is then announced with the turn number and the first-step flag.
 */
using m3core.v3.type;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Context;

namespace Modules.Game.Core.Controller.Command.Impl.Tutorial
{
    public class StartTutorialStepCommand : CommandBase
    {
        public StartTutorialStepCommand(GameContext gameContext) : base(gameContext) { }
        
        public void Execute()
        {
            bool tutorialMode = _tutorialModel.IsTutorialMode;
            if (!tutorialMode) return;

            m3core.v3.game.cmp.SGTutorial prevTutorialStep = _coreProviderService.GetPreviousTutorialStep();
            m3core.v3.game.cmp.SGTutorial tutorialStep     = _coreProviderService.GetCurrentTutorialStep();
            m3core.v3.game.cmp.SGTutorial nextTutorialStep = _coreProviderService.GetNextTutorialStep();

            // IsLastTutorialStep, set below, is what EndTutorialStepCommand reads to decide
            // between advancing and ending the tutorial.
            var firstStep = prevTutorialStep == null;
            _tutorialModel.IsFirstTutorialStep = firstStep;

            _tutorialModel.TutorialStep = tutorialStep;
            _tutorialModel.IsLastTutorialStep = nextTutorialStep == null;

            switch (tutorialStep.type)
            {
                case TypeTutorial.MATCH_SET:
                    _highlightTutorialHintsSignal.Dispatch();
                    break;
                case TypeTutorial.POWER_UP_SET:
                    _highlightTutorialHintsSignal.Dispatch();
                    break;
                case TypeTutorial.BACKLIGHT:
                    _highlightTutorialHintsSignal.Dispatch();
                    break;
                // Types with an empty case, and any type not listed, dispatch no highlight.
                case TypeTutorial.POWER_UP_BUY:
                    break;
                case TypeTutorial.POWER_UP_ENABLE:
                    break;
                case TypeTutorial.POWER_UP_ACTION:
                    break;
                case TypeTutorial.HINT:
                    break;
            }

            int turnNumber = _playerActivityModel.TurnNumber;
            _tutorialStepStartedSignal.Dispatch(turnNumber, tutorialStep, firstStep);
        }
    }

}
