namespace RGPlugins.Utilities
{
    /// <summary>
    /// Holds the device reader of the running platform. Until one is registered, the editor
    /// reader is used.
    /// </summary>
    public static class DeviceInfoManager
    {
        private static DeviceInformation _deviceInformation;

        public static void Initialize(DeviceInformation deviceInformation)
        {
            _deviceInformation = deviceInformation;
        }

        public static string GetDeviceUniqueIdentifier()
        {
            if (_deviceInformation == null)
            {
                DeviceInfoUnityEditor.Initialize();
            }

            return _deviceInformation.GetDeviceUniqueIdentifier();
        }
    }
}
