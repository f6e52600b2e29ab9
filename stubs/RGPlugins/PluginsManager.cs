// Stand-in for the RGPlugins native-plugin SDK facade (PluginsManager): analytics, pricing tool, push registration.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using RGPlugins.PricingTool;
using RGPlugins.PushNotification;
using UnityEngine;

namespace RGPlugins
{
    public enum Plateform
    {
        Android
    }

    /// <summary>
    /// The plugin's component (on the plugin prefab) marks the SDK initialised when it wakes. The pricing
    /// tool serves the catalogue file Resources/pricing_catalogue.json of the build output; analytics
    /// events are kept in SentAnalyticsEvents and logged.
    /// </summary>
    public class PluginsManager : MonoBehaviour
    {
        public const string CatalogueFile = "pricing_catalogue.json";

        public static Plateform selectedPlateform;
        public static PluginsManager _instance;
        public static bool hasInitilized;

        /// <summary>Each event as sent: name, subevent, currency name, currency value, balance.</summary>
        public static readonly List<string[]> SentAnalyticsEvents = new List<string[]>();

        private static ItemCollection _pricingItems;

        public Plateform plateform;

        private void Awake()
        {
            _instance = this;
            plateform = selectedPlateform;
            hasInitilized = true;
        }

        public static void RegisterRGPushNotification()
        {
            RGPushNotification.Register();
        }

        public static void InitializeRGAnalytics()
        {
            Debug.Log("RG analytics initialised");
        }

        public static void SendAnalyticsEvent(string eventName, string subeventName, string currencyName, string currencyValue, string accountBalance)
        {
            SentAnalyticsEvents.Add(new[] { eventName, subeventName, currencyName, currencyValue, accountBalance });
            Debug.Log("RG analytics: " + eventName + " " + subeventName + " " + currencyName + " " + currencyValue + " " + accountBalance);
        }

        public static void InitializeRGPricingTool()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", CatalogueFile);
            var options = new JsonSerializerOptions { IncludeFields = true };
            _pricingItems = new ItemCollection(JsonSerializer.Deserialize<List<Item>>(File.ReadAllText(path), options));
        }

        public static ItemCollection GetAllPricingToolItems()
        {
            return _pricingItems;
        }

        /// <summary>
        /// The text of a file kept in the app's data folder, or null when there is none. The game writes
        /// such files as the raw two bytes of each char, so they are read back the same way.
        /// </summary>
        public static string GetFileData(string path)
        {
            string fullPath = Path.Combine(Application.persistentDataPath, path);
            return File.Exists(fullPath) ? Encoding.Unicode.GetString(File.ReadAllBytes(fullPath)) : null;
        }
    }
}
