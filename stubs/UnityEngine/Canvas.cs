// Stand-in for UnityEngine.Canvas and UnityEngine.SystemInfo (Unity engine): the members the app calls (a world-space canvas's camera, the device id).
using System;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public static class SystemInfo
    {
        static string _deviceUniqueIdentifier;

        // Unity gives a per-device id that stays the same between runs; here it is kept in PlayerPrefs.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (_deviceUniqueIdentifier == null)
                {
                    _deviceUniqueIdentifier = PlayerPrefs.GetString("SystemInfo.deviceUniqueIdentifier", string.Empty);
                    if (_deviceUniqueIdentifier.Length == 0)
                    {
                        _deviceUniqueIdentifier = Guid.NewGuid().ToString("N");
                        PlayerPrefs.SetString("SystemInfo.deviceUniqueIdentifier", _deviceUniqueIdentifier);
                    }
                }
                return _deviceUniqueIdentifier;
            }
        }
    }
}
