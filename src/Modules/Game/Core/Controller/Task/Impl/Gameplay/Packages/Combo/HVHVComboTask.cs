/*
 * Handles this combo with the inherited action-package flow and sets score handling to
 * CursorCenter once base initialization is done.
 */
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Enum.Package;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Combo
{
    public class HVHVComboTask : ActionPackageTask
    {
        public HVHVComboTask(GameContext gameContext) : base(gameContext)
        {

        }

        #region Overrides
        protected override void Initialize()
        {
            base.Initialize();

            _packageScoresType = PackageScoresHandlingType.CursorCenter;
        }
        #endregion
    }
}
