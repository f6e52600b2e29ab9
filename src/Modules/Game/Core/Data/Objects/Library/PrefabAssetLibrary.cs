using Modules.Game.Core.Data.Objects.Library.Asset;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Library
{
    /// <summary>
    /// Typed prefab lookup over the generic library: it returns the stored Transform, or null when
    /// no entry has that key.
    /// </summary>
    public class PrefabAssetLibrary : AssetLibrary<PrefabAssetData>
    {
        #region Methods

        public Transform GetPrefab(string key)
        {
            Transform result = null;
            PrefabAssetData data = GetDataByKey(key);

            if (data != null)
                result = data.Prefab;

            return result;
        }

        #endregion Methods
    }
}
