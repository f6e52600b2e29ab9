/*
 * Looks up Unity assets by string key. Each getter picks the typed library for its asset kind from
 * the asset library model inherited from ServiceBase and returns that library's lookup result
 * unchanged. Handling of unknown keys is therefore left to each library.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Library;
using Modules.Game.Core.Service.Base;
using UnityEngine;

namespace Modules.Game.Core.Service.AssetLibrary
{
    public class AssetLibraryService : ServiceBase
    {
        public AssetLibraryService(GameContext gameContext) : base(gameContext)
        {
        }

        public Transform GetPrefab(string key)
        {
            var prefabLibrary = _assetLibraryModel.PrefabAssetLibrary;
            return prefabLibrary.GetPrefab(key);
        }
        
        public Sprite GetSprite(string key)
        {
            var spriteLibrary = _assetLibraryModel.SpriteAssetLibrary;
            return spriteLibrary.GetSprite(key);
        }
        
        public Material GetMaterial(string key)
        {
            var materialLibrary = _assetLibraryModel.MaterialAssetLibrary;
            return materialLibrary.GetMaterial(key);
        }
        
        /// <summary>
        /// UnityEngine.Color is a struct, so callers receive a copy and changing it does not alter
        /// the library's stored color.
        /// </summary>
        public Color GetColor(string key)
        {
            var colorLibrary = _assetLibraryModel.ColorAssetLibrary;
            return colorLibrary.GetColor(key);
        }

        public Mesh GetMesh(string key)
        {
            var meshLibrary = _assetLibraryModel.MeshAssetLibrary;
            return meshLibrary.GetMesh(key);
        }
    }
}
