/*
 * Unity component that sets the plugin platform to Android, creates the Android plugin prefab as
 * its child and registers push notifications once PluginsManager reports it is initialized. Start
 * tries once, and Update retries every frame until registration has happened.
 */
using RGPlugins;
using UnityEngine;

public class RGPlatformService : MonoBehaviour
{
    [SerializeField]
    private GameObject _rgPrefabIos;

    [SerializeField]
    private GameObject _rgPrefabAndroid;
    
    private bool _isNotificationInit = false;
    public RGPlatformService()
    {
        // Runs when Unity constructs the component, before Awake, and logs the static platform
        // before and after setting it to Android.
        Debug.Log("######### change platform " + PluginsManager.selectedPlateform);
        PluginsManager.selectedPlateform = Plateform.Android;
        Debug.Log("######### change platform " + PluginsManager.selectedPlateform);
    }
    private void Awake()
    {
        // The Android prefab is instantiated whatever the device is.
        GameObject anr = Instantiate(_rgPrefabAndroid);
        anr.transform.SetParent(gameObject.transform);
        
        SDKLog.logToFile("######### change platform " + PluginsManager._instance.plateform);
        PluginsManager._instance.plateform = Plateform.Android;
        SDKLog.logToFile("######### change platform " + PluginsManager._instance.plateform);
    }

    private void Start()
    {
        InitNotifManager();
    }

    private void Update()
    {
        // After one successful registration the flag stops further calls.
        if (!_isNotificationInit)
        {
            InitNotifManager();
        }
    }

    private void InitNotifManager()
    {
        if (PluginsManager.hasInitilized)
        {
            PluginsManager.RegisterRGPushNotification();
            _isNotificationInit = true;
        }
    }
}
