/*
 * Abstract GameTask for package tasks; it only adds HandlePackage, the step ActionPackageTask.Run
 * calls to fill its timeline.
 */
using m3core.v3.cmp;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base
{
    public abstract class PackageTask : GameTask
    {
        protected abstract void HandlePackage();
        
        protected PackageTask(GameContext gameContext) : base(gameContext)
        {
        }
    }
}
