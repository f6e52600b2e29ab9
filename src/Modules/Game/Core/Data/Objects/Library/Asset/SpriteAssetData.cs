/*
 * Library entry that pairs its inherited key with a Sprite reference.
 */
using System;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Library.Asset
{
    [Serializable]
    public class SpriteAssetData : AssetData
    {
        #region Properties

        public Sprite Sprite;

        #endregion Properties
    }
}
