/*
 * Holds references to five asset libraries (sprite, prefab, material, colour, mesh) taken from an
 * AssetLibrarySettings object. Initialize copies them from the settings and Release drops them;
 * Reset is not overridden, so it does nothing and the references stay set across a Reset. Until
 * Initialize the properties return null.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Library;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.AssetLibrary
{
    ///////////////////////////////////////////////////////////////////////
    /// AssetLibraryModel holds the asset libraries given by the settings
    public class AssetLibraryModel : ModelBase
    {
        #region Private Fields
        private SpriteAssetLibrary   _spriteAssetLibrary;
        private PrefabAssetLibrary   _prefabAssetLibrary;
        private MaterialAssetLibrary _materialAssetLibrary;
        private ColorAssetLibrary    _colorAssetLibrary;
        private MeshAssetLibrary     _meshAssetLibrary;
        #endregion

        #region Constructor
        public AssetLibraryModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public SpriteAssetLibrary SpriteAssetLibrary {
            get {
                return _spriteAssetLibrary;
            }
        }

        public PrefabAssetLibrary PrefabAssetLibrary {
            get {
                return _prefabAssetLibrary;
            }
        }

        public MaterialAssetLibrary MaterialAssetLibrary {
            get {
                return _materialAssetLibrary;
            }
        }

        public ColorAssetLibrary ColorAssetLibrary {
            get {
                return _colorAssetLibrary;
            }
        }

        public MeshAssetLibrary MeshAssetLibrary {
            get {
                return _meshAssetLibrary;
            }
        }
        #endregion

        #region Public Methods
        public void Initialize(AssetLibrarySettings assetLibrarySettings) {
            // Release runs first, so if assetLibrarySettings is null the access below throws with
            // all five fields already null rather than partly replaced.
            Release();

            // The libraries are shared assets; Release only drops the references.
            _spriteAssetLibrary   = assetLibrarySettings.SpriteAssetLibrary;
            // Each field takes whatever the settings hold, null included; nothing here checks that
            // a library is present.
            _prefabAssetLibrary   = assetLibrarySettings.PrefabAssetLibrary;
            _materialAssetLibrary = assetLibrarySettings.MaterialAssetLibrary;
            _colorAssetLibrary    = assetLibrarySettings.ColorAssetLibrary;
            _meshAssetLibrary     = assetLibrarySettings.MeshAssetLibrary;
        }

        #region Model Lifecyle
        /////////////////
        public override void Release() {
            // No Reset call here, unlike the list-based models: there is nothing to clear, only
            // references to drop.
            _spriteAssetLibrary   = null;
            _prefabAssetLibrary   = null;
            _materialAssetLibrary = null;
            _colorAssetLibrary    = null;
            _meshAssetLibrary     = null;
        }
        #endregion
        #endregion
    }
}
