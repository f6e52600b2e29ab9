namespace RGPlugins.Utilities
{
    /// <summary>
    /// Device info should be derived with DeviceInfoAndroid or DeviceInfoIOS or others
    /// </summary>
    public class DeviceInfo : DeviceInfoAndroid { }
}
