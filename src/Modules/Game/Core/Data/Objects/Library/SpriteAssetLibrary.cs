using Modules.Game.Core.Data.Objects.Library.Asset;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Library
{
    /// <summary>
    /// Typed sprite lookup over the generic library: it returns the stored Sprite, or null for a
    /// key that is not in the library.
    /// </summary>
    public class SpriteAssetLibrary : AssetLibrary<SpriteAssetData>
    {
        #region Methods

        public Sprite GetSprite(string key)
        {
            Sprite result = null;
            SpriteAssetData data = GetDataByKey(key);

            if (data != null)
                result = data.Sprite;

            return result;
        }

        #endregion Methods
    }
}
