/*
 * Library entry that pairs its inherited key with a Material reference.
 */
using System;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Library.Asset
{
    [Serializable]
    public class MaterialAssetData : AssetData
    {
        #region Properties

        public Material Material;

        #endregion Properties
    }
}
