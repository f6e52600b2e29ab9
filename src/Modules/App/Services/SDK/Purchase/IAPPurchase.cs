/*
 * Wraps the Prime31 in-app purchase plugin for Android: it loads the store's product list, starts
 * purchases, and turns confirmed purchases into coins, analytics and a PurchaseCompleted result.
 * Initialize subscribes to the GoogleIABManager events, inits the plugin and requests product
 * data, and OnProductDataComplete stores the list that every price and currency lookup reads. A
 * successful purchase is only granted after OnPurchaseSucceededEvent has the receipt checked by
 * IAPVerificationService. The pending consumable id is held in _consumeItem, so a later failure
 * with response 7 can consume it. Release undoes the subscriptions and clears the cached state.
 */
using System;
using System.Collections.Generic;
using Prime31;
using Modules.App.Domain;
using Modules.App.Context;
using Common.Tools.Singleton;
using Modules.App.Services.Network;
using Modules.App.Services.SDK.Analytics;

namespace Modules.App.Services.SDK.Purchase
{
    public class IAPPurchase
    {
        /// <summary>
        /// Used both to initialise the plugin and for the AppsFlyer receipt check after a purchase.
        /// </summary>
        private readonly string AndroidKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

        private DataService _dataService;
        private Player _player;

        private RgAnalyticsService _rgAnalyticsService;

        private bool _isInit;
        /// <summary>
        /// Null until OnProductDataComplete runs; every lookup below then returns an empty string
        /// or null.
        /// </summary>
        private List<IAPProduct> _productList;

        /// <summary>
        /// Product id of the most recent purchase attempt, read by GetCurrentItemInfo.
        /// </summary>
        private string _currentBuyItemID = string.Empty;

        /// <summary>
        /// Product to consume if a purchase fails with response 7; set null once a purchase
        /// succeeds or the consume has been sent.
        /// </summary>
        string _consumeItem = string.Empty;

        string consumeError = "you cannot consume a project that has not been purchased or if you have not first queried your inventory to retreive the purchases.";


        public event Action<bool> PurchaseCompleted;
        public event Action IapInitFinish;

        public IAPPurchase()
        {

        }

        /// <summary>
        /// Listeners are attached before IAP.init, so store events raised during setup are not
        /// lost. The player, data and analytics services are looked up after InitIap, so
        /// PurchaseComplete needs them to be set before any purchase succeeds.
        /// </summary>
        public void Initialize()
        {
            InitListeners();
            InitIap();
            _isInit = true;
            _player = AppContext.Instance.PlayerModel.CurrentPlayer;
            _dataService = AppContext.Instance.DataService;
            _rgAnalyticsService = AppContext.Instance.RgAnalyticsService;
            NetworkService.OnConnectionSucess += OnConnectionSucess;
        }

        /// <summary>
        /// Refreshes the cached player so coins from later purchases go to whoever is now the
        /// current player.
        /// </summary>
        public void InitPlayer()
        {
            _player = AppContext.Instance.PlayerModel.CurrentPlayer;
        }

        /// <summary>
        /// Undoes Initialize; Initialize must run again before purchases or lookups are used.
        /// </summary>
        public void Release()
        {
            NetworkService.OnConnectionSucess -= OnConnectionSucess;
            RemoveListeners();
            _currentBuyItemID = string.Empty;
            _productList = null;
            _rgAnalyticsService = null;
            _dataService = null;
            _player = null;
        }

        public void InitIds(string[] ids)
        {

            string log = "putchase ids:\n";
            foreach (string id in ids)
            {
                log += " " + id;
            }
            RequestProductData (ids);
        }

        void RequestProductData(string[] ids)
        {
            // The same id array is passed as both plugin id arguments.
            IAP.requestProductData(ids, ids, OnProductDataComplete);
        }

        /// <summary>
        /// Callback from IAP.requestProductData. The product list must be stored before
        /// ItemPurchaseService.InitializeIapItems runs, since that service may read prices back
        /// through this class.
        /// </summary>
        private void OnProductDataComplete(List<IAPProduct> productList)
        {
            _productList = productList;
            string log = " product :\n";
            for (int i = 0, length = productList.Count; i < length; i++)
            {
                log += productList[i].productId + " ";
            }
            SDKLog.logToFile("Product list received" + log);
            AppContext.Instance.ItemPurchaseService.InitializeIapItems();

            if (_productList.Count > 0)
            {
                // The currency of the first product is taken as the store currency for AppsFlyer.
                AppsFlyer.setCurrencyCode(_productList[0].currencyCode);
            }
            NetworkService.OnConnectionSucess -= OnConnectionSucess;

            var ids = AppContext.Instance.ItemPurchaseService.GetIapIds();
            if (IapInitFinish != null)
            {
                IapInitFinish();
            }
        }

        /// <summary>
        /// Takes an item name and maps it to a product id. Only failure is reported from the plugin
        /// callback.
        /// </summary>
        public void PurchaseConsumable(string itemName)
        {
            string productId = AppContext.Instance.ItemPurchaseService.GetProductIDByItemName(itemName);
            _currentBuyItemID = productId;
            // Remembered so that OnPurchaseFailedResponse can consume this product if the store
            // answers with response 7.
            _consumeItem = productId;
            IAP.purchaseConsumableProduct(productId, (bool didSucceed, string error) =>
            {
                SDKLog.logToFile("purchasing product " + productId + " result: " + didSucceed);
                if (!didSucceed)
                {
                    SDKLog.logToFile("purchase error: " + error);
                    if (PurchaseCompleted != null)
                    {
                        PurchaseCompleted(false);
                    }
                } 
                // A paid purchase is reported once, after its receipt check (OnPurchaseSucceededEvent).
            });

        }

        /// <summary>
        /// Takes a product id directly. A failure here is only logged and PurchaseCompleted is not
        /// raised.
        /// </summary>
        public void PurchaseNonConsumable(string productId)
        {
            _currentBuyItemID = productId;
            IAP.purchaseNonconsumableProduct(productId, (bool didSucceed, string error) =>
            {
                SDKLog.logToFile("purchasing product " + productId + " result: " + didSucceed);
                if (!didSucceed)
                {
                    SDKLog.logToFile("purchase error: " + error);
                }
            });
        }

        public void RestoreCompleteTransactions()
        {

        }

        /// <summary>
        /// Coins are added only for ids containing "pack" or "vgp", using the count
        /// ItemPurchaseService gives for that id; e.g. a pack with count 500 adds 500 coins before
        /// saving. Analytics and PurchaseCompleted(true) happen for every verified product.
        /// </summary>
        private void PurchaseComplete(string productID)
        {
            int count = 0;
            count = AppContext.Instance.ItemPurchaseService.GetCountByProductId(productID);
            if (productID.Contains("pack") || productID.Contains("vgp"))
            {
                _player.AmountCoins += count;
                _dataService.UpdateCoins(null, null);
            }

            _rgAnalyticsService.TrackStorePurrchase(productID, count);
            if (PurchaseCompleted != null)
            {
                PurchaseCompleted(true);
            }
        }

        private void InitListeners()
        {
            GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent += OnPurchaseFailedEvent;
            GoogleIABManager.purchaseFailedEvent += OnPurchaseFailedResponse;
        }

        private void RemoveListeners()
        {
            GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent -= OnPurchaseFailedEvent;
            GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailedResponse;
        }

        /// <summary>
        /// Handles a store-reported success: the receipt is verified first, and only a verified
        /// purchase is granted.
        /// </summary>
        private void OnPurchaseSucceededEvent(GooglePurchase purchase)
        {
            bool isSuccess = AppContext.Instance.IAPVerificationService.checkPurchaseAndroid(purchase.productId, purchase.purchaseToken, purchase.orderId, purchase.purchaseTime, purchase.developerPayload, purchase.purchaseState.ToString());
            SDKLog.logToFile("purchase success " + isSuccess);
            // Cleared so that a later response-7 failure does not consume a product that has
            // already gone through.
            _consumeItem = null;



            if (isSuccess)
            {
                PurchaseComplete(purchase.productId);
            }
            else if (PurchaseCompleted != null)
            {
                PurchaseCompleted(false);
            }

            // AppsFlyer tracking runs whether or not verification passed, as long as the product
            // is in the loaded list.
            IAPProduct product = GetProdductById(purchase.productId);
            if (product != null)
            {
                AppsFlyer.setCurrencyCode(product.currencyCode);
                AppsFlyer.trackEvent(product.productId, getPrice(product.price));

                AppContext.Instance.AppsFlyerAnalytics.checkPurchaseAndroidAppsFlyer(AndroidKey, purchase.originalJson, purchase.signature);
            }

        }

        void OnPurchaseFailedEvent(string error)
        {
            SDKLog.logToFile("purchase failed action " + error);
        }

        /// <summary>
        /// Linear search of the loaded list; empty string if the list is not loaded or the id is
        /// missing.
        /// </summary>
        public string getItemCurrency(string productID)
        {
            if (_productList == null)
            {
                return string.Empty;
            }
            for (int i = 0, length = _productList.Count; i < length; i++)
            {
                if (_productList[i].productId == productID)
                {
                    return _productList[i].currencyCode;
                }
            }
            return string.Empty;
        }

        public IAPProduct GetProdductById(string productID)
        {
            if (_productList == null)
            {
                return null;
            }
            for (int i = 0, length = _productList.Count; i < length; i++)
            {
                if (_productList[i].productId == productID)
                {
                    return _productList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the numeric price from getPrice, while GetItemCurrencyPrice returns the store's
        /// formatted string.
        /// </summary>
        public string GetItemPrice(string productID)
        {
            if (_productList == null)
            {
                return string.Empty;
            }
            for (int i = 0, length = _productList.Count; i < length; i++)
            {
                if (_productList[i].productId == productID)
                {
                    string price = getPrice(_productList[i].price);
                    return price;
                }
            }
            return string.Empty;
        }

        public string GetItemCurrencyPrice(string productID)
        {
            if (_productList == null)
            {
                return string.Empty;
            }
            for (int i = 0, length = _productList.Count; i < length; i++)
            {
                if (_productList[i].productId == productID)
                {
                    return _productList[i].price;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Keeps only digits and separators, maps ',' to '.', trims a leading or trailing dot, then
        /// keeps only the last dot. Example "1,299.99": filtered to "1.299.99", the reverse pass
        /// gives "99.9921" with the earlier dot dropped, and reversing back gives "1299.99".
        /// "€0,99" becomes "0.99", and "Rs.50" becomes "50" after trimming.
        /// </summary>
        private string getPrice(string currencyPrice)
        {
            Char[] validChar = new Char[] {
				'.',',','0','1','2','3','4','5','6','7','8','9'
			};
            Char[] charArray = currencyPrice.ToCharArray();
            string result = string.Empty;
            foreach (char aChar in charArray)
            {
                // Each character is compared with the valid set; the set has no repeats, so a
                // character is appended at most once.
                foreach (char validChar1 in validChar)
                {
                    if (validChar1.Equals(aChar))
                    {
                        if (aChar.Equals(','))
                        {
                            result += '.';
                        }
                        else
                        {
                            result += aChar;
                        }
                    }
                }
            }

            charArray = result.ToCharArray();
            if (charArray.Length > 0 && (charArray[0].Equals(',') || charArray[0].Equals('.')))
            {
                result = string.Empty;
                for (int i = 1, length = charArray.Length; i < length; i++)
                {
                    result += charArray[i];
                }
            }
            charArray = result.ToCharArray();
            if (charArray.Length > 0 && (charArray[charArray.Length - 1].Equals(',') || charArray[charArray.Length - 1].Equals('.')))
            {
                result = string.Empty;
                for (int i = 0, length = charArray.Length - 1; i < length; i++)
                {
                    result += charArray[i];
                }
            }

            charArray = result.ToCharArray();
            result = string.Empty;
            bool dot = false;
            // Walks backwards so that the first dot seen, the rightmost one, is the one kept as
            // the decimal point.
            for (int i = charArray.Length - 1; i >= 0; i--)
            {
                if (charArray[i] == '.')
                {
                    if (dot)
                        continue;
                    dot = true;
                }
                result += charArray[i];
            }

            charArray = result.ToCharArray();
            result = string.Empty;
            // Reverses the backward-built string into its original order.
            for (int i = charArray.Length - 1; i >= 0; i--)
            {
                result += charArray[i];
            }

            return result;
        }

        private void OnConnectionSucess()
        {

        }

        void InitIap()
        {
            SDKLog.logToFile("init purchase key");
            IAP.init(AndroidKey);

            var ids = AppContext.Instance.ItemPurchaseService.GetIapIds();
            InitIds(ids);
        }

        /// <summary>
        /// The product for _currentBuyItemID must be in the loaded list, because its fields are
        /// read without a null check.
        /// </summary>
        public Dictionary<string, string> GetCurrentItemInfo()
        {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            IAPProduct product = GetProdductById(_currentBuyItemID);
            eventValues.Add("af_currency", product.currencyCode);
            eventValues.Add("af_revenue", product.price);
            eventValues.Add("af_quantity", "1");
            return eventValues;
        }

        /// <summary>
        /// Empty or null ids are ignored, so calling this with a cleared _consumeItem is a no-op.
        /// </summary>
        void ConsumeItem(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return;
            }
            SDKLog.logToFile("consumeItem " + id);
            GoogleIAB.consumeProduct(id);
        }

        void ConsumeItems(string[] id)
        {
            GoogleIAB.consumeProducts(id);
        }

        /// <summary>
        /// Only response code 7 triggers consuming the remembered product, after which it is
        /// cleared so it is consumed only once.
        /// </summary>
        void OnPurchaseFailedResponse(string error, int response)
        {
            if (response == 7)
            {
                ConsumeItem(_consumeItem);
                _consumeItem = null;
            }
        }

        public void UpdateIap()
        {

        }
    }
}
