/*
 * Library entry that pairs its inherited key with a prefab Transform.
 */
using System;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Library.Asset
{
    [Serializable]
    public class PrefabAssetData : AssetData
    {
        #region Properties

        public Transform Prefab;

        #endregion Properties
    }
}
