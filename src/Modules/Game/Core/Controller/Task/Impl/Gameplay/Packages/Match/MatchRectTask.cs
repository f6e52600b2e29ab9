/*
 * Handles MASK_MATCH_RECT packages with the inherited action-package flow, changing only the score
 * mode to MatchCenter once the base has initialized.
 */
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Enum.Package;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Match
{
    public class MatchRectTask : ActionPackageTask
    {
        public MatchRectTask(GameContext gameContext) : base(gameContext)
        {

        }
        #region Overrides
        protected override void Initialize()
        {
            base.Initialize();

            _packageScoresType = PackageScoresHandlingType.MatchCenter;
        }
        #endregion
    }
}
