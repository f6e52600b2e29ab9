using Modules.Game.Core.View.Actor.Base;

namespace Modules.Game.Core.View.Actor.Effects.Boosters.Appearance
{
    /// <summary>
    /// Flash of a line or bomb booster appearing, tinted with its colour.
    /// </summary>
    public class HVBBoosterAppFlash : EffectActor
    {
    }
}
