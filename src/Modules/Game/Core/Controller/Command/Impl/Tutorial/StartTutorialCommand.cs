/*
 * Starts the tutorial at most once, when one is needed and not yet started. It clamps the
 * requested step, turns tutorial mode on in the core, records the start turn, stores the step the
 * core returns for the clamped index and dispatches the started signal.
 */
using UnityEngine;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Context;

namespace Modules.Game.Core.Controller.Command.Impl.Tutorial
{
    public class StartTutorialCommand : CommandBase
    {
        public StartTutorialCommand(GameContext gameContext) : base(gameContext) { }

        public void Execute(int step)
        {
            bool needTutorial = _tutorialModel.NeedTutorial;
            bool tutorialStarted = _tutorialModel.IsTutorialStarted;

            if (!needTutorial || tutorialStarted) 
                return;

            // With no steps the upper bound stays 0, so any request becomes 0.
            m3core.v3.game.cmp.SGTutorial[] tutorialSteps = _coreProviderService.GetTutorialSteps();
            // Clamped to the last valid step index; with 3 steps a request of 5 becomes 2.
            step = Mathf.Clamp(step, 0, Mathf.Max(0, tutorialSteps.Length - 1));

            _coreProviderService.SetTutorialMode(true);

            int turnNumber = _playerActivityModel.TurnNumber;

            // This flag is checked above, so later calls return early.
            _tutorialModel.IsTutorialStarted = true;
            _tutorialModel.TutorialStartTurnNumber = turnNumber;

            _tutorialModel.TutorialStep = _coreProviderService.ChangeTutorialStep(step);

            _tutorialStartedSignal.Dispatch(turnNumber);
        }
    }

}
