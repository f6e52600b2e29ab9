/*
 * Library entry that pairs its inherited key with a Color value.
 */
using System;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Library.Asset
{
    [Serializable]
    public class ColorAssetData : AssetData
    {
        #region Properties

        public Color Color;

        #endregion Properties
    }
}
