/*
 * Gives a tile view five named actor slots (cell, base, highlight, portal and bottom arrow), each
 * kept in the inherited property store under its own ViewProperties key, so each getter returns
 * what its matching setter last stored under that key.
 */
using Modules.Game.Core.Data.Types.Const.Actor.View;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Base.Sprites;
using Modules.Game.Core.View.Actor.Views.Base;

namespace Modules.Game.Core.View.Actor.Views
{
    public class TileView : ViewBase
    {
        public SpriteActor Cell
        {
            // The as cast yields null instead of throwing when the stored actor is not a
            // SpriteActor; Base, Portal and BottomArrow are read the same way with their own
            // types.
            get { return GetProperty(ViewProperties.TileViewCell) as SpriteActor; }
        }

        public SpriteActor Base
        {
            get { return GetProperty(ViewProperties.TileViewBase) as SpriteActor; }
        }

        public GameActor Highlight
        {
            // No cast here, so any GameActor stored by SetHighlight comes back as it is.
            get { return GetProperty(ViewProperties.TileViewHighlight); }
        }

        public EffectActor Portal
        {
            get { return GetProperty(ViewProperties.TileViewPortal) as EffectActor; }
        }

        public SpriteActor BottomArrow
        {
            get { return GetProperty(ViewProperties.TileViewBottomArrow) as SpriteActor; }
        }

        public void SetCell(SpriteActor cell)
        {
            SetProperty(ViewProperties.TileViewCell, cell);
        }

        public void SetBase(SpriteActor tileBase)
        {
            SetProperty(ViewProperties.TileViewBase, tileBase);
        }

        public void SetHighlight(GameActor highlight)
        {
            SetProperty(ViewProperties.TileViewHighlight, highlight);
        }

        public void SetPortal(EffectActor portal)
        {
            SetProperty(ViewProperties.TileViewPortal, portal);
        }

        public void SetBottomArrow(SpriteActor bottomArrow)
        {
            SetProperty(ViewProperties.TileViewBottomArrow, bottomArrow);
        }
    }
}
