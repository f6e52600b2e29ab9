// Stand-in for the AppsFlyer attribution SDK (global class AppsFlyer): records the calls and logs them.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    /// <summary>Every call as "method(arguments)", in order.</summary>
    public static readonly List<string> Calls = new List<string>();

    public static void setAppsFlyerKey(string key) { Record("setAppsFlyerKey", key); }

    public static void setAppID(string appId) { Record("setAppID", appId); }

    public static void setIsDebug(bool isDebug) { Record("setIsDebug", isDebug.ToString()); }

    public static void setCollectAndroidID(bool collect) { Record("setCollectAndroidID", collect.ToString()); }

    public static void setCurrencyCode(string currencyCode) { Record("setCurrencyCode", currencyCode); }

    public static void trackAppLaunch() { Record("trackAppLaunch"); }

    public static void trackEvent(string eventName, string eventValue) { Record("trackEvent", eventName, eventValue); }

    /// <summary>
    /// No callback is ever sent here, while the AppsFlyer SDK reports conversion data and receipt
    /// validation to the named callback object's methods.
    /// </summary>
    public static void loadConversionData(string callbackObject, string onSuccess, string onError) { Record("loadConversionData", callbackObject, onSuccess, onError); }

    public static void getConversionData() { Record("getConversionData"); }

    public static void createValidateInAppListener(string callbackObject, string onSuccess, string onFailure) { Record("createValidateInAppListener", callbackObject, onSuccess, onFailure); }

    public static void validateReceipt(string publicKey, string purchaseData, string signature) { Record("validateReceipt", publicKey, purchaseData, signature); }

    private static void Record(string method, params string[] args)
    {
        string call = method + "(" + string.Join(", ", args) + ")";
        Calls.Add(call);
        Debug.Log("AppsFlyer " + call);
    }
}
