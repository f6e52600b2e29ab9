/*
 * Handles a bottom-row package with the inherited action-package flow unchanged, except that score
 * handling switches to the UnitCenter mode after base initialization.
 */
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Enum.Package;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.BottomRow
{
    public class BottomRowTask : ActionPackageTask
    {
        public BottomRowTask(GameContext gameContext) : base(gameContext)
        {
        }

        #region Overrides
        protected override void Initialize()
        {
            base.Initialize();

            _packageScoresType = PackageScoresHandlingType.UnitCenter;
        }
        #endregion
    }
}
