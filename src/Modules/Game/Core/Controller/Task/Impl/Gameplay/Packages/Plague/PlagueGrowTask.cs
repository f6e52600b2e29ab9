/*
 * Handles a plague growth package with the inherited action-package flow, switching score handling
 * to UnitCenter after base initialization.
 */
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Enum.Package;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Plague
{
    public class PlagueGrowTask : ActionPackageTask
    {
        public PlagueGrowTask(GameContext gameContext) : base(gameContext)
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
