using Modules.Game.Core.View.Actor.Base;

namespace Modules.Game.Core.View.Actor.Effects.Crash
{
    /// <summary>
    /// Crash of a tile's hindrance (base, stone, lock, freeze, stopper).
    /// </summary>
    public class CustomExplosionCrash : EffectActor
    {
    }
}
