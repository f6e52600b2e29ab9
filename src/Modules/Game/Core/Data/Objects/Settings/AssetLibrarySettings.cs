/*
 * Serializable bundle of the five typed asset libraries: sprite, prefab, material, color and mesh.
 * It lets them be assigned together and passed around as one settings object.
 */
using System;
using Modules.Game.Core.Data.Objects.Library;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Settings
{
    [Serializable]
    public class AssetLibrarySettings
    {
        public SpriteAssetLibrary SpriteAssetLibrary;
        public PrefabAssetLibrary PrefabAssetLibrary;
        public MaterialAssetLibrary MaterialAssetLibrary;
        public ColorAssetLibrary ColorAssetLibrary;
        public MeshAssetLibrary MeshAssetLibrary;
    }
}
