/*
 * Keeps the base HandlePackage, so all units start at time zero, and only sets the scores mode to
 * CursorCenter so Run animates scores once for the whole package.
 */
using m3core.v3.cmp;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Boosters.Activation;
using Modules.Game.Core.Data.Types.Enum.Package;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Booster
{
    public class CBoosterTask : ActionPackageTask
    {
        public CBoosterTask(GameContext gameContext) : base(gameContext)
        {
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            
            _packageScoresType = PackageScoresHandlingType.CursorCenter;
        }
    }
}
