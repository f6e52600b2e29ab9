using Modules.Game.Core.View.Actor.Base;

namespace Modules.Game.Core.View.Actor.Effects.Plague
{
    /// <summary>
    /// A plague spreading to, or leaving, a tile.
    /// </summary>
    public class PlagueTransformation : EffectActor
    {
    }
}
