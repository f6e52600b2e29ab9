/*
 * Colored jar crash effect. Setup records the color and passes the position on to the base Setup.
 * SetupEffect uses that color to fetch a JarCrash actor, which it keeps typed and as the shared
 * _effectActor. Release clears the typed reference.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.View.Actor.Effects.Jars;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Jars
{
    public class JarCrashEffect : EffectAnimation
    {
        #region Fields

        JarCrash _crashActor;
        int _color;

        #endregion Fields

        #region Constructors

        public JarCrashEffect(GameContext gameContext) : base(gameContext)
        {
        }

        #endregion Constructors

        #region Methods

        public void Setup(int color, Vector3 position)
        {
            // Set ahead of base.Setup so that a SetupEffect triggered from that call gets this
            // color and not the one from an earlier use.
            _color = color;

            base.Setup(position);
        }

        protected override void SetupEffect()
        {
            _crashActor = _actorProviderService.GetJarSimpleCrash(_color);
            _effectActor = _crashActor;
        }

        protected override void Release()
        {
            _crashActor = null;

            base.Release();
        }

        #endregion Methods
    }
}
