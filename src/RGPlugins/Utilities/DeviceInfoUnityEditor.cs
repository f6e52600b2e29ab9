namespace RGPlugins.Utilities{
    /// <summary>
    /// Device information class for Unity Editor
    /// </summary>
    public class DeviceInfoUnityEditor : DeviceInformation
    {
        private static DeviceInfoUnityEditor _instance;

        /// <summary>
        /// Public so a caller can build an instance without registering it; only Initialize hands
        /// an instance to DeviceInfoManager.
        /// </summary>
        public DeviceInfoUnityEditor() { }

        /// <summary>
        /// Initialize the class for fetching the device information in Unity Editor
        /// </summary>
        public static DeviceInfoUnityEditor Initialize()
        {
            //check if the instance of the class is null, create new instance and assign it to DeviceInfoManager using Initialize function
            if (_instance == null)
            {
                // The instance is stored before DeviceInfoManager.Initialize is called, so a
                // second call to Initialize returns this same object instead of registering
                // another.
                _instance = new DeviceInfoUnityEditor();
                
                //Initialize DeviceInfoManager
                DeviceInfoManager.Initialize(_instance);
            }

            //return the current instance
            return _instance;
        }

        /// <summary>
        /// Returns a unique Identifier of the device.
        /// (DID : Use Unity Generated ID)
        /// </summary>
        public override string GetDeviceUniqueIdentifier()
        {
            //return the unique device ID
            return Util.GetUnityDeviceID();
        }

        /// <summary>
        /// Returns a vendor Id of the device.
        /// (VID)
        /// </summary>
        public override string GetVendorId()
        {
            //return the constant value of "null"
            return "null";
        }

        /// <summary>
        /// Returns the OsVersion for the device.
        /// (OSV)
        /// </summary>
        public override string GetDeviceOSVersion()
        {
            //return the constant value of "null"
            return "null";
        }

        /// <summary>
        /// Returns the device model.
        /// (DM)
        /// </summary>
        public override string GetDeviceModel()
        {
            //return the constant value of "null"
            return "null";
        }

        /// <summary>
        /// Returns the mac id of the device.
        /// (MAC)
        /// </summary>
        public override string GetDeviceMACId()
        {
            //return the constant value of "null"
            return "null";
        }

        /// <summary>
        /// Returns the mac id of the device with SHA-1 encryption.
        /// (MACS1)
        /// </summary>
        public override string GetDeviceMACIdSHA1()
        {
            //return the constant value of "null"
            return "null";
        }

        /// <summary>
        /// Returns the ODIN1 id of the device using Open ID standards
        /// (ODIN1) (https://developer.amazon.com/docs/fire-tv/open-advertising-identifier.html)
        /// </summary>
        public override string GetDeviceODIN1()
        {
            //return the constant value of "null"
            return "null";
        }

        /// <summary>
        /// Returns the device model  manufacturer.
        /// (DMA)
        /// </summary>
        public override string GetDeviceManufacturer()
        {
            //return the constant value of "Unity Editor"
            return "Unity Editor";
        }

        /// <summary>
        /// Returns the API Level of device.
        /// (sdk_api_level)
        /// </summary>
        public override int GetDeviceAPILevel()
        {
            //return the constant value of 8
            return 8;
        }

        /// <summary>
        /// Returns the build version of application.
        /// (BV)
        /// </summary>
        public override string GetBuildVersion()
        {
            // The text "null" is returned instead of a null reference, so callers that format or
            // join these values get a literal word and no null reference exception.
            return "null";
        }

        /// <summary>
        /// Returns the advertising id of device.
        /// (ADID)
        /// </summary>
        public override string GetAdvertiserId()
        {
            // Same "null" text as the other editor placeholders, so no real advertising id is ever
            // reported from the editor.
            return "null";
        }

        /// <summary>
        /// Returns Bundle Id of the application
        /// (App_Bundle)
        /// </summary>
        public override string GetBundleIdentifier()
        {
            // The editor reports no bundle id and gives the "null" text in its place.
            return "null";
        }

        /// <summary>
        /// Returns Application Name
        /// (App_Name)
        /// </summary>
        public override string GetApplicationName()
        {
            // The editor reports no application name and gives the "null" text in its place.
            return "null";
        }

        /// <summary>
        /// Returns device's current country
        /// </summary>
        public override string GetDeviceCurrentCountry()
        {
            //return the static value of deviceCurrentCountry from DeviceInformation
            return deviceCurrentCountry;
        }

        /// <summary>
        /// Gets ABI 1 of the device
        /// </summary>
        public override string GetCPU_ABI1()
        {
            //return empty
            return string.Empty;
        }

        /// <summary>
        /// Gets ABI 2 of the device
        /// </summary>
        public override string GetCPU_ABI2()
        {
            // The ABI getters return an empty string rather than the "null" text used elsewhere,
            // so a check for a missing value must handle both forms.
            return string.Empty;
        }

        /// <summary>
        /// Returns if build is pirated
        /// </summary>
        public override bool IsBuildPirated()
        {
            //always return false for Unity Editor
            return false;
        }
    }
}
