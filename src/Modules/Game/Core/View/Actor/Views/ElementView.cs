/*
 * Exposes the parts of one element's visual as typed accessors over the inherited property map,
 * with each part stored under its own ViewProperties key. Setters store an actor under that key,
 * and getters read it back cast to the expected actor type.
 */
using Modules.Game.Core.Data.Types.Const.Actor.View;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Base.Sprites;
using Modules.Game.Core.View.Actor.Views.Base;

namespace Modules.Game.Core.View.Actor.Views
{
    public class ElementView : ViewBase
    {
        public ElementView() { }
        /// <summary>
        /// The as cast returns null both when no gem was set and when the stored actor is not a
        /// SpriteActor.
        /// </summary>
        public SpriteActor Gem { get => GetProperty(ViewProperties.ElementViewGem) as SpriteActor; }
        public EffectActor BottomRow { get => GetProperty(ViewProperties.ElementViewBottomRow) as EffectActor; }
        public SpriteActor HindranceBlocker { get => GetProperty(ViewProperties.ElementViewHindranceBlocker) as SpriteActor; }
        public SpriteActor HindranceFreeze { get => GetProperty(ViewProperties.ElementViewHindranceFreeze) as SpriteActor; }
        public SpriteActor HindranceLock { get => GetProperty(ViewProperties.ElementViewHindranceLock) as SpriteActor; }
        /// <summary>
        /// Setting a part again replaces the actor stored under that key.
        /// </summary>
        public void SetGem(SpriteActor gem) => SetProperty(ViewProperties.ElementViewGem, gem);
        public void SetBottomRow(EffectActor bottomRow) => SetProperty(ViewProperties.ElementViewBottomRow, bottomRow);
        public void SetHindranceBlocker(SpriteActor hindranceBlocker) => SetProperty(ViewProperties.ElementViewHindranceBlocker, hindranceBlocker);
        public void SetHindranceFreeze(SpriteActor hindranceFreeze) => SetProperty(ViewProperties.ElementViewHindranceFreeze, hindranceFreeze);
        public void SetHindranceLock(SpriteActor hindranceLock) => SetProperty(ViewProperties.ElementViewHindranceLock, hindranceLock);
    }
}
