/*
 * Serializable base for library entries: Key is the string an AssetLibrary looks entries up by.
 */
using System;

namespace Modules.Game.Core.Data.Objects.Library.Asset
{
    [Serializable]
    public abstract class AssetData
    {
        #region Properties

        public string Key;

        #endregion Properties
    }
}
