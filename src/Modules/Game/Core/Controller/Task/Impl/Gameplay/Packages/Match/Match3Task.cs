/*
 * Handles a MASK_MATCH3 package with the inherited action-package flow, changing only the score
 * mode to MatchCenter after base initialization.
 */
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Enum.Package;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Match
{
    public class Match3Task : ActionPackageTask
    {
        public Match3Task(GameContext gameContext) : base(gameContext)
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
