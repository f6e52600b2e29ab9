using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Base.Sprites;

namespace Modules.Game.Core.View.Actor.Effects.Tutorial
{
    /// <summary>
    /// The finger of a tutorial hint; its sprite child is what fades in and out.
    /// </summary>
    public class TutorialPointer : EffectActor
    {
        #region Properties

        public SpriteActor Pointer
        {
            get
            {
                return _pointer;
            }
        }

        #endregion

        #region Variables

        protected SpriteActor _pointer;

        #endregion

        #region Methods
        #region Inherited methods

        protected override void Initialize()
        {
            base.Initialize();

            _pointer = GetComponentInChildren<SpriteActor>( true );
        }

        #endregion
        #endregion
    }
}
