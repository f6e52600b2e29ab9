using Modules.Game.Core.Data.Objects.Library.Asset;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Library
{
    /// <summary>
    /// Typed mesh lookup over the generic library: it returns the stored Mesh, or null for an
    /// unknown key.
    /// </summary>
    public class MeshAssetLibrary : AssetLibrary<MeshAssetData>
    {
        #region Methods

        public Mesh GetMesh(string key)
        {
            Mesh result = null;
            MeshAssetData data = GetDataByKey(key);

            if (data != null)
                result = data.Mesh;

            return result;
        }

        #endregion Methods
    }
}
