using Modules.Game.Core.View.Actor.Base;

namespace Modules.Game.Core.View.Actor.Effects.Boosters.Activation
{
    /// <summary>
    /// Swirl of a super booster or a super-super combo.
    /// </summary>
    public class SBoosterActSwirl : EffectActor
    {
    }
}
