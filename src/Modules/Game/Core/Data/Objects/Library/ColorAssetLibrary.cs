using Modules.Game.Core.Data.Objects.Library.Asset;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Library
{
    /// <summary>
    /// Typed color lookup that falls back to Color.white when the key is not in the library.
    /// </summary>
    public class ColorAssetLibrary : AssetLibrary<ColorAssetData>
    {
        #region Methods

        /// <summary>
        /// An unknown key returns white rather than failing, so callers cannot tell it apart from
        /// an entry that is really white.
        /// </summary>
        public Color GetColor(string key)
        {
            Color result = Color.white;
            ColorAssetData data = GetDataByKey(key);

            if (data != null)
                result = data.Color;

            return result;
        }

        #endregion Methods
    }
}
