/*
 * Builds and maintains the on-screen view of a grid tile. CreateView gets a TileView from the
 * actor provider and adds optional child actors: a cell sprite, a bottom arrow and portal effects.
 * It then places the view on the grid and records a tile-to-view binding. Each SetView* method
 * first calls the matching RemoveView* method, so a view keeps at most one cell, base, highlight,
 * portal and bottom arrow. AddToView parents every child to the view at a depth taken from a
 * SortingLayers constant. GetView and GetTile read the binding in opposite directions, so they
 * only find views bound under EntityLabels.TileActor.
 */
using System;
using m3core.v3;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.type;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Grid.Base;
using Modules.Game.Core.Data.Objects.Grid.Types;
using Modules.Game.Core.Data.Types.Const.Entity;
using Modules.Game.Core.Data.Types.Const.Layer;
using Modules.Game.Core.Data.Types.Enum.Highlight;
using Modules.Game.Core.Service.Base;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Base.Sprites;
using Modules.Game.Core.View.Actor.Extensions;
using Modules.Game.Core.View.Actor.Views;
using UnityEngine;

namespace Modules.Game.Core.Service.View
{
    public class TileViewProviderService : ServiceBase
    {
        #region Constructor

        public TileViewProviderService( GameContext gameContext )
            : base( gameContext )
        {
        }



        #endregion

        #region Methods

        #region Common methods

        /// <summary>
        /// isBottomRow adds the arrow only when the tile is also of type OUTPUT. With autoPosition
        /// false the view keeps whatever local position GetTileView gave it. With autoBinding
        /// false, GetView and GetTile cannot find this view until a binding is added.
        /// </summary>
        public TileView CreateView( GTile tile
                                  , Boolean isWithCell
                                  , Boolean isBottomRow
                                  , Boolean autoPosition = true
                                  , Boolean autoBinding = true )
        {
            TileView view = _actorProviderService.GetTileView();

            // AddBinding below uses view.Label as the binding label, and GetView and GetTile
            // search under EntityLabels.TileActor, so this label must be set before binding.
            view.SetLabel( EntityLabels.TileActor );

            if ( isWithCell == true )
            {
                SetViewCell( view );
            }

            if ( isBottomRow == true &&
                 tile.type == TypeTile.OUTPUT )
            {
                SetViewBottomArrow( view );
            }

            // A null links array and null entries are both skipped, and only portal-in and
            // portal-out links produce a visual. SetViewPortal replaces any earlier portal, so a
            // tile with several portal links shows only the last one in the array.
            GTileLink[] links = tile.links;

            if ( links != null )
            {
                for ( int i = 0, n = links.Length; i < n; i++ )
                {
                    GTileLink link = links[ i ];

                    if ( link != null )
                    {
                        TypeLink linkType = link.type;
                        Direction linkDirection = link.direction;

                        if ( linkType == TypeLink.PORTAL_IN ||
                             linkType == TypeLink.PORTAL_OUT )
                        {
                            SetViewPortal( view, linkType, linkDirection );
                        }
                    }
                }
            }

            // SetViewBase returns at once for a null substrate, so this call attaches no base
            // sprite.
            SetViewBase( view, null );

            if ( autoPosition == true )
            {
                PVector2 position = tile.position;
                // The grid service turns the tile's grid coordinates into a local position, with
                // SortingLayers.Default passed as the layer.
                Vector3 localPosition = _gridService.GetPosition( position, SortingLayers.Default );

                view.SetLocalPosition( localPosition );
            }

            if ( autoBinding == true )
            {
                // tile.id is stored as the first key and view.Id as the second. GetView looks up
                // by the first and GetTile by the second.
                _bindingService.AddBinding( view.Label, tile.id, view.Id );
            }

            GridBase grid = _fieldModel.Grid;

            // The interactive area is sized to one tile of the current grid.
            view.SetInteractiveSize( grid.TileSize );

            return view;
        }



        #endregion

        #region View methods

        #region Setters

        public void SetViewCell( TileView view )
        {
            // Removal runs even if the provider then returns null, which leaves the view with no
            // cell. The other setters follow the same replace-then-add order.
            RemoveViewCell( view, immediate: false );

            SpriteActor cell = _actorProviderService.GetTileCell();

            if ( cell != null )
            {
                view.SetCell( cell );

                AddToView( view, cell, SortingLayers.TileCell );
            }
        }

        /// <summary>
        /// A null substrate leaves any current base in place. Otherwise the sprite is chosen by
        /// substrate.numberLayer.
        /// </summary>
        public void SetViewBase( TileView view, GSubstrate substrate )
        {
            if ( substrate == null )
            {
                return;
            }

            RemoveViewBase( view, immediate: false );

            SpriteActor tileBase = _actorProviderService.GetTileBase( substrate.numberLayer );

            if ( tileBase != null )
            {
                view.SetBase( tileBase );

                AddToView( view, tileBase, SortingLayers.TileBase );
            }
        }

        public void SetViewHighlight( TileView view, HighlightType highlightType )
        {
            RemoveViewHighlight( view, immediate: false );

            GameActor highlight = _actorProviderService.GetHighlight( highlightType );

            if ( highlight != null )
            {
                view.SetHighlight( highlight );

                AddToView( view, highlight, SortingLayers.TileHighlight );
            }
        }

        public void SetViewPortal( TileView view, TypeLink linkType, Direction direction )
        {
            RemoveViewPortal( view, immediate: false );

            EffectActor portal = _actorProviderService.GetPortal();

            if ( portal != null )
            {
                view.SetPortal( portal );

                AddToView( view, portal, SortingLayers.TilePortal );

                // The portal is moved half a tile toward the link's side and rotated on z: Down 0,
                // Right 90, Up 180, Left 270 degrees. For example, with TileHalfSize (0.5, 0.5)
                // and a Left link, it shifts by -0.5 on x and gets 270 degrees. A direction
                // matching none of the four cases leaves it unmoved and unrotated.
                GridBase grid = _fieldModel.Grid;
                Vector2 tileHalfSize = grid.TileHalfSize;
                GridDirection gridDirection = _gridService.GetDirection( direction );

                switch ( gridDirection )
                {
                    case GridDirection.Down:
                        portal.TranslateY( -tileHalfSize.y );
                        portal.SetLocalRotationZ( 0f );
                        break;
                    case GridDirection.Left:
                        portal.TranslateX( -tileHalfSize.x );
                        portal.SetLocalRotationZ( 270f );
                        break;
                    case GridDirection.Up:
                        portal.TranslateY( tileHalfSize.y );
                        portal.SetLocalRotationZ( 180f );
                        break;
                    case GridDirection.Right:
                        portal.TranslateX( tileHalfSize.x );
                        portal.SetLocalRotationZ( 90f );
                        break;
                }
            }
        }

        public void SetViewBottomArrow( TileView view )
        {
            RemoveViewBottomArrow( view, immediate: false );

            SpriteActor bottomArrow = _actorProviderService.GetTileBottomArrow();

            if ( bottomArrow != null )
            {
                view.SetBottomArrow( bottomArrow );

                AddToView( view, bottomArrow, SortingLayers.TileBottomArrow );

                GridBase grid = _fieldModel.Grid;

                Vector2 tileHalfSize = grid.TileHalfSize;

                // A negative half tile height moves the arrow down onto the tile's lower edge.
                bottomArrow.TranslateY( -tileHalfSize.y );
            }
        }

        #endregion

        #region Removers

        /// <summary>
        /// Every remover returns without effect when the slot is empty. Otherwise it clears the
        /// slot on the view before handing the actor to the actor manager, so the view never keeps
        /// a reference to an actor it has given up.
        /// </summary>
        public void RemoveViewCell( TileView view, Boolean immediate )
        {
            SpriteActor tileCell = view.Cell;

            if ( tileCell == null )
            {
                return;
            }

            view.SetCell( null );

            _actorManagerService.Remove( tileCell, immediate );
        }

        /// <summary>
        /// This is the only remover with a default for immediate; its default is false.
        /// </summary>
        public void RemoveViewBase( TileView view, Boolean immediate = false )
        {
            SpriteActor tileBase = view.Base;

            if ( tileBase == null )
            {
                return;
            }

            view.SetBase( null );

            _actorManagerService.Remove( tileBase, immediate );
        }

        public void RemoveViewHighlight( TileView view, Boolean immediate )
        {
            GameActor highlight = view.Highlight;

            if ( highlight == null )
            {
                return;
            }

            view.SetHighlight( null );

            _actorManagerService.Remove( highlight, immediate );
        }

        public void RemoveViewPortal( TileView view, Boolean immediate )
        {
            EffectActor portal = view.Portal;

            if ( portal == null )
            {
                return;
            }

            view.SetPortal( null );

            _actorManagerService.Remove( portal, immediate );
        }

        public void RemoveViewBottomArrow( TileView view, Boolean immediate )
        {
            SpriteActor tileBottomArrow = view.BottomArrow;

            if ( tileBottomArrow == null )
            {
                return;
            }

            view.SetBottomArrow( null );

            _actorManagerService.Remove( tileBottomArrow, immediate );
        }

        #endregion

        #region Getters

        /// <summary>
        /// Returns null when no binding exists or when the bound id resolves to an actor that is
        /// not a TileView.
        /// </summary>
        public TileView GetView( GTile tile )
        {
            TileView view = null;

            Int32 viewId;

            Boolean isFound = _bindingService.TryGetBindingByFirst( EntityLabels.TileActor, tile.id, out viewId );
            if ( isFound == true )
            {
                view = _actorManagerService.FindFirstById( viewId ) as TileView;
            }

            return view;
        }

        #endregion

        #region Other

        /// <summary>
        /// Reverse of GetView. The tile is fetched by id from the cached tile collection, and the
        /// result is null when the view has no binding.
        /// </summary>
        public GTile GetTile( TileView view )
        {
            GTile tile = null;

            Int32 tileId;

            Boolean isFound = _bindingService.TryGetBindingBySecond( EntityLabels.TileActor, view.Id, out tileId );
            if ( isFound == true )
            {
                tile = _coreProviderService.GetTile( _gameCacheModel.Tiles, tileId );
            }

            return tile;
        }

        /// <summary>
        /// Only hands the view to the actor manager; the binding made in CreateView is not removed
        /// here.
        /// </summary>
        public void RemoveView( TileView view, Boolean immediate )
        {
            _actorManagerService.Remove( view, immediate );
        }



        #endregion

        #endregion

        #region Private methods

        private void AddToView( TileView view, GameActor actor, Single sortingLayer )
        {
            // The sorting layer constant becomes the local z, so children stack in depth by layer.
            actor.SetLocalZ( sortingLayer );

            _actorContainerService.AddToContainer( view, actor, true, true, false );
        }



        #endregion

        #endregion
    }
}
