/*
 * Plain data holder pairing an asset's type with its size and name.
 */
namespace Modules.App.Services.Bundle
{
    public class AssetInfo
    {
        public AssetType Type;
        public long Size;
        public string Name;
    }
}
