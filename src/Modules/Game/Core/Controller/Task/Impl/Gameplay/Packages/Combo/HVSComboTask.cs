/*
 * Reuses the HVBCSComboTask two-phase swirl handling for this combo unchanged.
 */
using Modules.Game.Core.Context;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Combo
{
    public class HVSComboTask : HVBCSComboTask
    {
        public HVSComboTask(GameContext gameContext) : base(gameContext)
        {

        }
    }
}
