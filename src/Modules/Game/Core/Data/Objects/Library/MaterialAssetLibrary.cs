using Modules.Game.Core.Data.Objects.Library.Asset;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Library
{
    /// <summary>
    /// Typed material lookup over the generic library: it returns the stored Material, or null when
    /// the key is not found.
    /// </summary>
    public class MaterialAssetLibrary : AssetLibrary<MaterialAssetData>
    {
        #region Methods

        public Material GetMaterial(string key)
        {
            Material result = null;
            MaterialAssetData data = GetDataByKey(key);

            if (data != null)
                result = data.Material;

            return result;
        }

        #endregion Methods
    }
}
