using Modules.Game.Core.View.Actor.Base;

namespace Modules.Game.Core.View.Actor.Effects.Jars
{
    /// <summary>
    /// Crash of a jar, tinted with the jar's colour.
    /// </summary>
    public class JarCrash : EffectActor
    {
    }
}
