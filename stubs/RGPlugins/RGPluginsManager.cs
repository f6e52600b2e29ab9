// Stand-in for the RGPlugins receipt verification service (RGPluginsManager.IsReceiptAuthentic, IAPVerification.PurchaseDetails): refuses every receipt but that of a purchase a test approved.
using UnityEngine;

namespace RGPlugins
{
    public static class RGPluginsManager
    {
        /// <summary>
        /// No verification server is reachable from here: no receipt is authentic, but the receipt the billing
        /// stand-in issued for a purchase a test approved (Prime31.IAP.TestApproveNextPurchase).
        /// </summary>
        public static bool IsReceiptAuthentic(string productId, string purchaseToken, IAPVerification.PurchaseDetails details, int timeout)
        {
            if (Prime31.IAP.IsApprovedReceipt(productId, purchaseToken))
            {
                return true;
            }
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
