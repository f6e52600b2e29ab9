namespace RGPlugins.Utilities
{
    /// <summary>
    /// What the plugin layer knows about the device; each platform derives its own reader.
    /// </summary>
    public abstract class DeviceInformation
    {
        /// <summary>
        /// Country code of the device, shared by every platform reader; empty until known.
        /// </summary>
        protected static string deviceCurrentCountry = string.Empty;

        public abstract string GetDeviceUniqueIdentifier();
        public abstract string GetVendorId();
        public abstract string GetDeviceOSVersion();
        public abstract string GetDeviceModel();
        public abstract string GetDeviceMACId();
        public abstract string GetDeviceMACIdSHA1();
        public abstract string GetDeviceODIN1();
        public abstract string GetDeviceManufacturer();
        public abstract int GetDeviceAPILevel();
        public abstract string GetBuildVersion();
        public abstract string GetAdvertiserId();
        public abstract string GetBundleIdentifier();
        public abstract string GetApplicationName();
        public abstract string GetDeviceCurrentCountry();
        public abstract string GetCPU_ABI1();
        public abstract string GetCPU_ABI2();
        public abstract bool IsBuildPirated();
    }
}
