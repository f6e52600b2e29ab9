// Stand-in for the RGPlugins receipt verification service (RGPluginsManager.IsReceiptAuthentic, IAPVerification.PurchaseDetails): always refuses.
using UnityEngine;

namespace RGPlugins
{
    public static class RGPluginsManager
    {
        /// <summary>No verification server is reachable from here: no receipt is authentic.</summary>
        public static bool IsReceiptAuthentic(string productId, string purchaseToken, IAPVerification.PurchaseDetails details, int timeout)
        {
            Debug.Log("Receipt check refused for " + productId);
            return false;
        }
    }
}

namespace RGPlugins.IAPVerification
{
    public class PurchaseDetails
    {
        public PurchaseDetails(string orderId, string purchaseTime, string payload, string state)
        {
        }
    }
}
