/*
 * Keeps the tile array used to rebuild the grid, along with a preset package and a target level
 * state. Initialize releases first and then stores the given array by reference. Reset clears the
 * preset and the target but keeps the tiles, and Release also drops the tiles.
 */
using m3core.v3.game.api;
using m3core.v3.cmp;
using m3core.v3.type;
using Modules.Game.Core.Context;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.State
{
    ///////////////////////////////////////////////////////////////////////
    /// Due to the legacy from the original game Game model holds the data for Grid recreation
    public class GameCacheModel : ModelBase
    {
        #region Private Fields
        private GTile[,]       _tiles;
        private PackageInit  _preset;
        private LevelState   _targetState;
        #endregion

        #region Constructor
        public GameCacheModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Read-only here; only Initialize can replace the array, but its cells can be changed
        /// through this reference.
        /// </summary>
        public GTile[,] Tiles {
            get {
                return _tiles;
            }
        }
    
        public PackageInit Preset {
            get {
                return _preset;
            }
            set {
                _preset = value;
            }
        }

        public LevelState TargetState {
            get {
                return _targetState;
            }
            set {
                _targetState = value;
            }
        }
        #endregion

        #region Public Methods
        public void Initialize(GTile[,] tiles) {
            Release();

            _tiles = tiles;
        }

        #region Model Lifecyle
        //////////////////////
        public override void Reset() {
            _preset      = null;
            // NO_STATE stands for no target level state.
            _targetState = LevelState.NO_STATE;
        }

        /////////////////
        public override void Release() {
            Reset();

            _tiles = null;
        }
        #endregion
        #endregion
    }
}
