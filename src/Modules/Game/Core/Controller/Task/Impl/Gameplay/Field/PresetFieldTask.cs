/*
 * Applies the level's cached preset to the built field: each preset substrate is set as the base
 * of its tile's view, and then a view is created for each preset element.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using m3core.v3.cmp;
using m3core.v3.game.api;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Grid.Types;
using Modules.Game.Core.Data.Types.Const.Assets;
using Modules.Game.Core.Data.Types.Const.Layer;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Views;
using UnityEngine;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Field
{
    public class PresetFieldTask : GameTask
    {
        #region Fields public methods

        public PresetFieldTask(GameContext gameContext)
            : base(gameContext)
        {
        }

        protected override void Execute()
        {
            var tiles = _gameCacheModel.Tiles;
            var preset = _gameCacheModel.Preset;
            CreateSubstrates(tiles, preset.presetSubstrates);
            CreateElements(preset.presetElements);
        }

        #endregion

        #region Fields private methods

        private void CreateSubstrates(GTile[,] tiles, List<GSubstrate> substrates)
        {
            // A null list simply means there are no preset entries of that kind.
            if (substrates == null)
            {
                return;
            }

            var imax = substrates.Count;
            for (var i = 0; i < imax; i++)
            {
                var substrate = substrates[i];
                // The tile is resolved from the grid using the substrate.
                var tile = _coreProviderService.GetTile(tiles, substrate);
                // Empty tiles are skipped; PrepareFieldTask.CreateTiles builds views only for
                // non-empty tiles.
                if (!tile.isEmpty)
                {
                    var tileView = _tileViewProviderService.GetView(tile);
                    _tileViewProviderService.SetViewBase(tileView, substrate);
                }
            }
        }

        private void CreateElements(List<GElement> elements)
        {
            if (elements == null)
            {
                return;
            }

            var imax = elements.Count;
            for (var i = 0; i < imax; i++)
            {
                var element = elements[i];
                _elementViewProviderService.CreateView(element, true, true);
            }
        }

        #endregion
    }
}
