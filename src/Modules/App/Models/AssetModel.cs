using System.Collections.Generic;
using Modules.App.Models.Types.Enums;
using Modules.App.Services.Bundle;

namespace Modules.App.Models
{
    /// <summary>
    /// The bundle manifest (one asset per bundled journey) and the bundles already loaded.
    /// </summary>
    public class AssetModel
    {
        private JourneyAsset[] _configAssets;
        private List<LoadedAssetBundle> _loadedAssets;

        public AssetModel()
        {
        }

        public JourneyAsset[] ConfigAssets
        {
            get { return _configAssets; }
            set { _configAssets = value; }
        }

        public List<LoadedAssetBundle> LoadedAssets
        {
            get { return _loadedAssets; }
            set { _loadedAssets = value; }
        }

        /// <summary>
        /// Null when the manifest has no asset for this journey.
        /// </summary>
        public JourneyAsset GetJourneyAsset(JourneyType journeyType)
        {
            if (_configAssets == null)
            {
                return null;
            }

            for (int i = 0; i < _configAssets.Length; i++)
            {
                if (_configAssets[i] != null && _configAssets[i].JourneyType == journeyType)
                {
                    return _configAssets[i];
                }
            }

            return null;
        }

        /// <summary>
        /// True when the journey's bundle is among the loaded ones.
        /// </summary>
        public bool IsLoadedJourney(JourneyType journeyType)
        {
            JourneyAsset journeyAsset = GetJourneyAsset(journeyType);
            if (journeyAsset == null || _loadedAssets == null)
            {
                return false;
            }

            return _loadedAssets.Exists(asset => asset.Name == journeyAsset.BundleName);
        }
    }
}
