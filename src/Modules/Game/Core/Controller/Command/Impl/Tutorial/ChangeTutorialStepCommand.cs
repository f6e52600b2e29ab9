/*
 * Ends the current tutorial step, then announces the turn number, whether a tutorial is needed and
 * not ended, and the model's tutorial step.
 */
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Context;

namespace Modules.Game.Core.Controller.Command.Impl.Tutorial
{
    public class ChangeTutorialStepCommand : CommandBase
    {
        public ChangeTutorialStepCommand(GameContext gameContext) : base(gameContext) { }

        public void Execute()
        {
            _endTutorialStepSignal.Dispatch();

            var tutorialMode = _tutorialModel.NeedTutorial && !_tutorialModel.IsTutorialEnded;
            _tutorialStepChangedSignal.Dispatch(_playerActivityModel.TurnNumber, tutorialMode, _tutorialModel.TutorialStep);
        }
    }

}
