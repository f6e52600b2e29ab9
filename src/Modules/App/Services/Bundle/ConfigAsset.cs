/*
 * Describes one bundle: the provider downloads BundleURL at Version, then records BundleName and
 * Type.
 */
namespace Modules.App.Services.Bundle
{
    public class ConfigAsset
    {
        public AssetType Type;
        public int Version;
        public int TotalSize;
        public int NumberObjects;
        public string BundleName;
        public string BundleURL;
    }
}
