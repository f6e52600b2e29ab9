/*
 * Checks Android purchase receipts by packing the order details and passing them with the product
 * id and token to RGPluginsManager.IsReceiptAuthentic, logging the result.
 */
using RGPlugins;

namespace Modules.App.Services.SDK.Purchase
{
    public class IAPVerificationService
    {

        public IAPVerificationService()
        {
        }

        public void Initialize()
        {
        }

        public void Release()
        {

        }

        public bool checkPurchaseIOS(string productIdentifier, string purchaseToken, int count)
        {
            bool result = false;
            return result;
        }

        public bool checkPurchaseAndroid(string productIdentifier, string purchaseToken, string orderid, long purchaseTime, string developerPayload, string purchaseState)
        {
            bool result = false;
            // The purchase time is turned into a string to fit the PurchaseDetails constructor.
            RGPlugins.IAPVerification.PurchaseDetails details = new RGPlugins.IAPVerification.PurchaseDetails(orderid, purchaseTime.ToString(), developerPayload, purchaseState);
            result=RGPluginsManager.IsReceiptAuthentic(productIdentifier, purchaseToken, details, 10);
            SDKLog.logToFile("Is Receipt Authentic: "+result);
            return result;
        }


    }
}
