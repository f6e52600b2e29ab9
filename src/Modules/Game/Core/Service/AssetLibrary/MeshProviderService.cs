/*
 * Looks up Unity Mesh assets through the inherited _assetLibraryService, with one helper that maps
 * a color index from 1 to 6 onto MeshLibrary.TileCell1 through TileCell6.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Const.Assets;
using Modules.Game.Core.Service.Base;
using UnityEngine;

namespace Modules.Game.Core.Service.AssetLibrary
{
    /// <summary>
    /// Завязано на существующий MeshLibrary в котором прописаны ресурсы до которых можно достучаться через ключ
    /// </summary>
    public class MeshProviderService : ServiceBase
    {
        public MeshProviderService(GameContext gameContext)
            : base(gameContext)
        {
        }

        /// <summary>
        /// Every mesh lookup ends here; callers may also pass any MeshLibrary key directly.
        /// </summary>
        public Mesh     GetMesh(string key)
        {
            return _assetLibraryService.GetMesh(key);
        }

        public Mesh GetJarFullSpiralMesh(int color)
        {
            // No default branch: an index outside 1 to 6 leaves the key as string.Empty when it
            // reaches GetMesh.
            string key = string.Empty;
            switch (color)
            {
                case 1:
                    key = MeshLibrary.TileCell1;
                    break;
                case 2:
                    key = MeshLibrary.TileCell2;
                    break;
                case 3:
                    key = MeshLibrary.TileCell3;
                    break;
                case 4:
                    key = MeshLibrary.TileCell4;
                    break;
                case 5:
                    key = MeshLibrary.TileCell5;
                    break;
                case 6:
                    key = MeshLibrary.TileCell6;
                    break;
            }

            return GetMesh(key);
        }
    }
}
