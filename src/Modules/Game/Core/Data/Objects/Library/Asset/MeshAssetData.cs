/*
 * Library entry that pairs its inherited key with a Mesh.
 */
using System;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Library.Asset
{
    [Serializable]
    public class MeshAssetData : AssetData
    {
        #region Properties

        public Mesh Mesh;

        #endregion Properties
    }
}
