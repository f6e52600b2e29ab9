// Stand-in for Prime31's cross-platform billing wrapper (Prime31.IAP, IAPProduct): purchases answer unpaid unless a test approves one.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
    public class IAPProduct
    {
        public string productId;
        public string price;
        public string currencyCode;
    }

    /// <summary>
    /// No store is reachable: product data is an empty list and a purchase fails as not paid. Only a
    /// test may call TestApproveNextPurchase; the next purchase then succeeds as the store would report it
    /// (purchaseSucceededEvent, then the completion), and its receipt passes the receipt check stand-in.
    /// Answers arrive on a later frame, as from the store.
    /// </summary>
    public static class IAP
    {
        private static int _approvedPurchases;
        private static int _lastOrder;
        private static readonly HashSet<string> _approvedReceipts = new HashSet<string>();

        /// <summary>For the receipt check stand-in: true only for the receipt of a purchase a test approved.</summary>
        internal static bool IsApprovedReceipt(string productId, string purchaseToken)
        {
            return _approvedReceipts.Contains(productId + "/" + purchaseToken);
        }

        /// <summary>Stand-in only, for tests: lets the next purchase succeed. Nothing in the game calls it.</summary>
        public static void TestApproveNextPurchase()
        {
            _approvedPurchases++;
        }

        public static void init(string androidPublicKey)
        {
            Debug.Log("IAP init");
        }

        public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
        {
            GoogleIABManager.Post(() => completionHandler(new List<IAPProduct>()));
        }

        public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
        {
            Purchase(productId, true, completionHandler);
        }

        public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
        {
            Purchase(productId, false, completionHandler);
        }

        private static void Purchase(string productId, bool consumable, Action<bool, string> completionHandler)
        {
            if (GoogleIAB.Owned.Contains(productId))
            {
                Fail(productId, "item already owned", 7, completionHandler);
                return;
            }
            if (_approvedPurchases == 0)
            {
                Fail(productId, "purchase not paid", 1, completionHandler);
                return;
            }
            _approvedPurchases--;
            var purchase = new GooglePurchase
            {
                productId = productId,
                orderId = "order." + (++_lastOrder),
                purchaseToken = Guid.NewGuid().ToString("N"),
                purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                developerPayload = string.Empty,
                purchaseState = GooglePurchase.GooglePurchaseState.Purchased,
                signature = string.Empty
            };
            _approvedReceipts.Add(productId + "/" + purchase.purchaseToken);
            purchase.originalJson = JsonSerializer.Serialize(new { purchase.orderId, purchase.productId, purchase.purchaseTime, purchase.purchaseToken });
            if (!consumable)
            {
                GoogleIAB.Owned.Add(productId);
            }
            GoogleIABManager.Post(() =>
            {
                GoogleIABManager.RaisePurchaseSucceeded(purchase);
                completionHandler?.Invoke(true, null);
            });
        }

        private static void Fail(string productId, string error, int response, Action<bool, string> completionHandler)
        {
            Debug.Log("Purchase of " + productId + " failed: " + error);
            GoogleIABManager.Post(() =>
            {
                GoogleIABManager.RaisePurchaseFailed(error, response);
                completionHandler?.Invoke(false, error);
            });
        }
    }
}
