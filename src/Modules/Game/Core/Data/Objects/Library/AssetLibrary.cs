/*
 * ScriptableObject holding a serialized array of keyed assets. On the first GetDataByKey call it
 * builds a dictionary from Key to entry, and all later lookups go through that dictionary.
 */
using System.Collections.Generic;
using Modules.Game.Core.Data.Objects.Library.Asset;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Library
{
    public class AssetLibrary<T> : ScriptableObject where T : AssetData
    {
        [SerializeField] T[] _assetLibrary;
        /// <summary>
        /// Not serialized. It stays null until the first lookup, so changes to the array after that
        /// lookup are not seen.
        /// </summary>
        IDictionary<string, T> _assetLibraryIndex;

        #region Methods

        public T GetDataByKey(string dataKey)
        {
            if (_assetLibraryIndex == null)
            {
                _assetLibraryIndex = new Dictionary<string, T>();

                for (int index = 0, count = _assetLibrary.Length; index < count; index++)
                {
                    T asset = _assetLibrary[index];
                    // The indexer overwrites existing entries, so with duplicate keys the later
                    // array entry wins.
                    _assetLibraryIndex[asset.Key] = asset;
                }
            }

            // A missing key leaves result as null. A null key throws, as Dictionary does.
            _assetLibraryIndex.TryGetValue(dataKey, out var result);

            return result;
        }

        #endregion Methods
    }
}
