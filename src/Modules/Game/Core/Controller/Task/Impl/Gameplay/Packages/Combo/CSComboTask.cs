/*
 * Reuses the HVBCSComboTask two-phase swirl handling for this combo unchanged.
 */
using Modules.Game.Core.Context;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Combo
{
    public class CSComboTask : HVBCSComboTask
    {
        public CSComboTask(GameContext gameContext) : base(gameContext)
        {

        }
    }
}
