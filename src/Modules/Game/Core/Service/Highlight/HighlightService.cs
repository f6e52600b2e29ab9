/*
 * Shows or clears the highlight on tile views by field coordinate. A coordinate is resolved to a
 * tile by a linear scan of the cached tile grid from _gameCacheModel, via CoreProviderService.
 * That tile is then resolved to its view, and the highlight model's current type is applied to the
 * view or removed from it. A coordinate whose view lookup gives null is skipped. The parameterless
 * RemoveHighlight instead clears every actor labelled TILE.
 */
namespace Modules.Game.Core.Service.Highlight
{
    using Common.Tools.Collections.List;
    using m3core.v3.cmp;
    using m3core.v3.game.api;
    using Modules.Game.Core.Context;
    using Modules.Game.Core.Data.Types.Enum.Highlight;
    using Modules.Game.Core.Service.Base;
    using Modules.Game.Core.View.Actor.Base;
    using Modules.Game.Core.View.Actor.Views;

    public class HighlightService : ServiceBase
    {
        #region Constructors

        public HighlightService(GameContext gameContext) : base(gameContext) { }

        #endregion

        #region Public behaviours

        public void AddHighlight(PVector2 coord)
        {
            GTile[,] tiles = _gameCacheModel.Tiles;
            GTile tile = _coreProviderService.GetTile(tiles, coord);
            TileView view = _tileViewProviderService.GetView(tile);
            if (view != null)
            {
                HighlightType highlightType = _highlightModel.HighlightType;
                _tileViewProviderService.SetViewHighlight(view, highlightType);
            }
        }

        /// <summary>
        /// Each coordinate costs a full grid scan in GetTile, so the work grows with the coordinate
        /// count times the grid size.
        /// </summary>
        public void AddHighlight(PVector2[] coords)
        {
            GTile[,] tiles = _gameCacheModel.Tiles;
            for (int i = 0, count = coords.Length; i < count; i++)
            {
                PVector2 coord = coords[i];
                GTile tile = _coreProviderService.GetTile(tiles, coord);
                TileView view = _tileViewProviderService.GetView(tile);
                if (view != null)
                {
                    // Re-read for every coordinate, so all views in one call get the model's type
                    // as it is at that moment.
                    HighlightType highlightType = _highlightModel.HighlightType;
                    _tileViewProviderService.SetViewHighlight(view, highlightType);
                }
            }
        }

        public void RemoveHighlight(PVector2 coord)
        {
            GTile[,] tiles = _gameCacheModel.Tiles;
            GTile tile = _coreProviderService.GetTile(tiles, coord);
            TileView view = _tileViewProviderService.GetView(tile);
            if (view != null)
            {
                _tileViewProviderService.RemoveViewHighlight(view, false);
            }
        }

        /// <summary>
        /// Clears with the same false argument as the single-coordinate overload, again one grid
        /// scan per coordinate.
        /// </summary>
        public void RemoveHighlight(PVector2[] coords)
        {
            GTile[,] tiles = _gameCacheModel.Tiles;
            for (int i = 0, count = coords.Length; i < count; i++)
            {
                PVector2 coord = coords[i];
                GTile tile = _coreProviderService.GetTile(tiles, coord);
                TileView view = _tileViewProviderService.GetView(tile);
                if (view != null)
                {
                    _tileViewProviderService.RemoveViewHighlight(view, false);
                }
            }
        }

        /// <summary>
        /// Clears by actor label rather than by coordinate, so views whose tiles are missing from
        /// the cached grid are cleared too.
        /// </summary>
        public void RemoveHighlight()
        {
            BetterList<GameActor> tileViews = _actorManagerService.FindAllByLabel((int)ActorLabel.TILE);
            if (tileViews == null)
            {
                return;
            }

            for (int i = 0, count = tileViews.size; i < count; i++)
            {
                // Actors with the TILE label that are not TileView instances are skipped.
                TileView view = tileViews[i] as TileView;
                if (view == null)
                {
                    continue;
                }

                _tileViewProviderService.RemoveViewHighlight(view, false);
            }
        }

        #endregion
    }
}
