/*
 * Handles L- and T-shaped match packages with the inherited action-package flow, with score
 * handling set to MatchCenter after base initialization.
 */
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Enum.Package;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Match
{
    public class MatchLTTask : ActionPackageTask
    {
        public MatchLTTask(GameContext gameContext) : base(gameContext)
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
