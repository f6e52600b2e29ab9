using Modules.Game.Core.View.Actor.Base;

namespace Modules.Game.Core.View.Actor.Effects.Boosters.Activation
{
    /// <summary>
    /// Explosion of a bomb booster, tinted with its colour.
    /// </summary>
    public class BBoosterActExplosion : EffectActor
    {
    }
}
