/*
 * Builds the shop's purchase data from the pricing-tool item collection. Initialize loads the
 * collection and an optional local price table. InitPlayer then fills the shared PurchaseModel
 * with coin packs from the Iap category and with boosters and other goods from their own
 * categories, so it needs Initialize first. Each item becomes a purchase object through
 * SetBaseParameters. Coin packs also get a store price and a display price from
 * IAPPurchaseService, falling back to the item's own price or the local table when the store
 * returns nothing. Release drops all three caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.App.Domain;
using Modules.App.Domain.Base;
using Modules.App.Models;
using Modules.App.Models.Types.Const;
using Modules.App.Services.State.Types;
using Newtonsoft.Json;
using RGPlugins;
using RGPlugins.PricingTool;
using RGPlugins.Utilities;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Modules.App.Services.SDK.Purchase
{
	public class ItemPurchaseService
	{
		/// <summary>
		/// Encrypted or plain JSON file that maps pack names to prices; GetLocalPrice reads it once
		/// during Initialize.
		/// </summary>
		private const string LocalPricePath = "local_price.txt";
        
        #region cache item
        /// <summary>
        /// cache collection items 
        /// </summary>
        private ItemCollection _itemsCollection;
        /// <summary>
        /// cache local price reference to local_price.txt
        /// </summary>
        private Dictionary<string, float> _localPrice;
        /// <summary>
        /// Shared model from AppContext that InitPlayer writes the built purchases into; InitPlayer
        /// fetches it again, so it is set even after Release has cleared it.
        /// </summary>
        private PurchaseModel _purchaseModel;
        #endregion
        
        /// <summary>
        /// Must run before InitPlayer and the lookups: the methods that query _itemsCollection
        /// without a null check throw NullReferenceException until this has set it.
        /// </summary>
        public void Initialize()
		{
            PluginsManager.InitializeRGPricingTool();

            //Get pricing tool items
            _itemsCollection = PluginsManager.GetAllPricingToolItems();
            
            _purchaseModel = MonoSingleton<AppContext>.Instance.PurchaseModel;
            // If the file is missing or empty, _localPrice keeps its current value, and while that
            // is null GetLocalPriceByName answers -1.
            GetLocalPrice(LocalPricePath);
        }

		/// <summary>
		/// After this, Initialize has to run again before any lookup, or the lookups without a null
		/// check throw.
		/// </summary>
		public void Release()
		{
			_localPrice = null;
			_itemsCollection = null;
			
			_purchaseModel = null;
		}
		
		public void InitPlayer()
		{
			_purchaseModel = MonoSingleton<AppContext>.Instance.PurchaseModel;
			
			// Coin packs are assigned first; InitializeInGamePurchase indexes its lists without
			// bounds checks, so a short Boosters or Others category throws there after the coin
			// packs are already set.
			InitializeIapItems();
			InitializeInGamePurchase();
		}

        /// <summary>
        /// Return Item with a specific ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Item GetItemByID(int id)
        {
            // Returns null rather than throwing when Initialize has not run or Release has cleared
            // the collection.
            if (_itemsCollection != null)
            {
                return _itemsCollection.GetItem(id);
            }

            return null;
        }

        /// <summary>
        /// Return item by name from name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Item GetItemByName(string name)
        {
            if (_itemsCollection != null)
            {
                return _itemsCollection.GetItem(name);
            }

            return null;
        }

        /// <summary>
        /// Return all id of iaps
        /// </summary>
        /// <returns></returns>
        public string[] GetIapIds()
        {
            List<string> ids = new List<string>();
            // Enumerates the collection directly, so it throws if Initialize has not run.
            foreach (Item item in _itemsCollection)
            {
                if (item.Category == PurchaseCategory.Iap)
                {
                    //description
                    string productID = PurchaseItems.IapName + "." + item.Name;
                    //get productID
                    if (item.Extra_1 != "0" && !string.IsNullOrEmpty(item.Extra_1) && item.Name.Contains(item.Extra_1))
                    {
                        // Items whose name contains a non-empty Extra_1 other than "0" share one
                        // product id built from Extra_1, added once; e.g. names coins_a and
                        // coins_b with Extra_1 coins both give IapName.coins.
                        productID = PurchaseItems.IapName + "." + item.Extra_1;
                        if (!ids.Contains(productID))
                        {
                            ids.Add(productID);
                        }
                    }
                    else
                    {
                        // Other items get an id from their own name, added without a duplicate
                        // check.
                        productID = PurchaseItems.IapName + "." + item.Name;
                        ids.Add(productID);
                    }
                }
            }

            return ids.ToArray();
        }

        private string GetItemNameByProductId(string id)
        {
            // Strips the IapName prefix plus one more character for the dot, which reverses
            // GetProductIDByItemName; an id shorter than that makes String.Remove throw
            // ArgumentOutOfRangeException.
            int length = PurchaseItems.IapName.ToCharArray().Length + 1;
            string itemName = id.Remove(0, length);

            return itemName;
        }

        public int GetCountByProductId(string id)
        {
            string itemName = GetItemNameByProductId(id);
            Item item = _itemsCollection.GetItem(itemName);
            if (item != null)
            {
                return item.Quantity;
            }

            // Unknown product ids give 0 here, whereas the coin lookups below give -1.
            return 0;
        }

        public string GetProductIDByItemName(string name)
        {
            return PurchaseItems.IapName + "." + name;
        }

        /// <summary>
        /// return coin value of coin package if something wrong return -1
        /// </summary>
        /// <param name="itemName"></param>
        /// <returns></returns>
        public int GetItemPriceByCoins(string itemName)
        {
            Item item = _itemsCollection.GetItem(itemName);
            if (item != null)
            {
                // Price1 is a float and is rounded to a whole number of coins, e.g. 149.6 becomes
                // 150.
                return Mathf.RoundToInt(item.Price1);
            }

            return -1;
        }

        /// <summary>
        /// return quantity of money in package if something wrong return -1
        /// </summary>
        /// <param name="itemName"></param>
        /// <returns></returns>
        public int GetItemCountCoins(string itemName)
        {
            Item item = _itemsCollection.GetItem(itemName);
            if (item != null)
            {
                return item.Quantity;
            }

            return -1;
        }

        /// <summary>
        /// A non-empty name excludes the items whose name contains it rather than selecting them;
        /// the default empty string excludes nothing. The result keeps the collection's enumeration
        /// order.
        /// </summary>
        private List<Item> GetItemsByCategory(string category, string name = "")
        {
            List<Item> items = new List<Item>();
            foreach (Item item in _itemsCollection)
            {
                if (!string.IsNullOrEmpty(name) && item.Name.Contains(name))
                {
                    continue;
                }

                if (item.Category == category)
                {
                    items.Add(item);
                }
            }

            return items;
        }
		
        
        public void InitializeIapItems()
        {
            List<CoinsPurchase> items = GetIapItemsList();
            // With fewer than eight coin packs none of the eight model slots changes; packs after
            // the eighth are ignored.
            if (items != null && items.Count >= 8)
            {
                _purchaseModel.PurchaseCoinsPack_1 = items[0];
                _purchaseModel.PurchaseCoinsPack_2 = items[1];
                _purchaseModel.PurchaseCoinsPack_3 = items[2];
                _purchaseModel.PurchaseCoinsPack_4 = items[3];
                _purchaseModel.PurchaseCoinsPack_5 = items[4];
                _purchaseModel.PurchaseCoinsPack_6 = items[5];
                _purchaseModel.PurchaseCoinsPack_7 = items[6];
                _purchaseModel.PurchaseCoinsPack_8 = items[7];
            }
        }
        

        private List<CoinsPurchase> GetIapItemsList()
        {
            List<CoinsPurchase> items = new List<CoinsPurchase>();
            // Iap items whose name contains vgp are left out of the coin packs.
            List<Item> itemsByCategory = GetItemsByCategory(PurchaseCategory.Iap, "vgp");
            foreach (var item in itemsByCategory)
            {
                CoinsPurchase iapItem = null;
                iapItem = CreateCoinsPurchase(item);
                items.Add(iapItem);
            }

            return items;
        }
        
        private CoinsPurchase CreateCoinsPurchase(Item item)
        {
            CoinsPurchase coinsPurchase = new CoinsPurchase();
            // SetBaseParameters returns the same object it was given, so the cast back to
            // CoinsPurchase holds.
            coinsPurchase = (CoinsPurchase) SetBaseParameters(coinsPurchase, item);
            string cost = GetIapPrice(item);
            float localPrice = float.Parse(cost);
            // Replaces the rounded Price1 set above with the store price rounded up, e.g. "4.99"
            // gives 5; float.Parse throws FormatException if the string is not a number.
            coinsPurchase.Price = Mathf.CeilToInt(localPrice);
            coinsPurchase.CurrencyPrice = GetIapCurrencyPrice(item);
            return coinsPurchase;
        }

        /// <summary>
        /// Maps an item's Order to its PurchaseType; orders 5 to 8 all give CoinsPack_5, and any
        /// order not listed gives None.
        /// </summary>
        private PurchaseType GetPurchaseItemType(int itemId)
        {
            switch (itemId)
            {
				case 1:return PurchaseType.CoinsPack_1;
				case 2:return PurchaseType.CoinsPack_2;
				case 3:return PurchaseType.CoinsPack_3;
				case 4:return PurchaseType.CoinsPack_4;
				case 5:return PurchaseType.CoinsPack_5;
				case 6:return PurchaseType.CoinsPack_5;
				case 7:return PurchaseType.CoinsPack_5;
				case 8:return PurchaseType.CoinsPack_5;
				
				case 17:return PurchaseType.Powerup_Net;
				case 18:return PurchaseType.Powerup_DreamTrumpet;
				case 19:return PurchaseType.Powerup_Case;
				case 20:return PurchaseType.Powerup_Frobscottle;
				case 21:return PurchaseType.Powerup_Snozzcumber;
				
				case 25: return PurchaseType.StartCoinsPack;
					
                default: return PurchaseType.None;
            }
        }

        private string GetIapPrice(Item item)
        {
            string productId = GetProductIDByItemName(item.Name);
            string cost = MonoSingleton<AppContext>.Instance.IAPPurchaseService.GetItemPrice(productId);
            // Example: with no store price and a Price1 of 2, the cost becomes "5", which
            // CreateCoinsPurchase turns into a price of 5.
            if (string.IsNullOrEmpty(cost))
            {
                //fake price for test if share not inited
                cost = (item.Price1 + 3f).ToString();
            }

            return cost;
        }

        private string GetIapCurrencyPrice(Item item)
        {
            string productId = GetProductIDByItemName(item.Name);
            string costCurrency = MonoSingleton<AppContext>.Instance.IAPPurchaseService.GetItemCurrencyPrice(productId);
            // With no store string the display text comes from the local table: "-1 $" when no
            // table was loaded and "0 $" for a name missing from it.
            if (string.IsNullOrEmpty(costCurrency))
            {
                //fake price for test if share not inited
                costCurrency = GetLocalPriceByName(item.Name) + " $";
            }

            return costCurrency;
        }

		
		
        /// <summary>
        /// parse purchase items
        /// </summary>
        private void InitializeInGamePurchase()
        {
	        // Assumes at least five Boosters items in collection order; with fewer, the indexer
	        // below throws ArgumentOutOfRangeException.
	        List<PowerupPurchase> items = GetItemsList();
			
            _purchaseModel.PurchaseBoosterNet = items[0];
            _purchaseModel.PurchaseBoosterDreamTrumpet = items[1];
            _purchaseModel.PurchaseBoosterCase = items[2];
            _purchaseModel.PurchaseBoosterFrobscottle = items[3];
            _purchaseModel.PurchaseBoosterSnozzcumber = items[4];



			// Others items are also taken by position: lives refill, extra moves, location unlock
			// and start coins must be the first four in collection order.
			List<PurchaseBase> itemsOther = GetOtherItemsList();

            _purchaseModel.PurchaseLivesRefill = itemsOther[0];
            _purchaseModel.PurchaseExtraMoves = itemsOther[1];
            _purchaseModel.PurchaselLocationUnlock = itemsOther[2];
			_purchaseModel.StartCoins = itemsOther[3];
		}

        private List<PowerupPurchase> GetItemsList()
        {
            List<PowerupPurchase> items = new List<PowerupPurchase>();
            List<Item> itemsByCategory = GetItemsByCategory(PurchaseCategory.Boosters);
            foreach (var item in itemsByCategory)
            {
                PowerupPurchase energyItem = null;
                energyItem = CreatePowerUpPurchase(item);
                items.Add(energyItem);
            }

            return items;
        }
        
        private List<PurchaseBase> GetOtherItemsList()
        {
            List<PurchaseBase> items = new List<PurchaseBase>();
            List<Item> itemsByCategory = GetItemsByCategory(PurchaseCategory.Others);
            foreach (var item in itemsByCategory)
            {
	            PurchaseBase purchaseItem = null;
	            purchaseItem = CreateBasePurchase(item);
	            items.Add(purchaseItem);
            }

            return items;
        }

        private PowerupPurchase CreatePowerUpPurchase(Item item)
        {
            PowerupPurchase powerupPurchase = new PowerupPurchase();
            powerupPurchase = (PowerupPurchase) SetBaseParameters(powerupPurchase, item);
            return powerupPurchase;
        }

        private PurchaseBase CreateBasePurchase(Item item)
        {
            PurchaseBase purchaseBase = new PurchaseBase();
            purchaseBase = SetBaseParameters(purchaseBase, item);
            return purchaseBase;
        }

        /// <summary>
        /// Copies the shared fields from the pricing item onto any purchase subtype and returns the
        /// same instance; prices are rounded to whole numbers and Type comes from the item's Order.
        /// </summary>
        private PurchaseBase SetBaseParameters(PurchaseBase basePurchase, Item item)
        {
            basePurchase.Amount = item.Quantity;
            basePurchase.Name = item.Name;
            basePurchase.Price = Mathf.RoundToInt(item.Price1);
            basePurchase.Type = GetPurchaseItemType(item.Order);
            basePurchase.Discount = item.Discount;
            basePurchase.IsDiscount = item.IsOnDiscount;
            basePurchase.Price2 = Mathf.RoundToInt(item.Price2);
            basePurchase.Category = item.Category;
            basePurchase.IsHotSell = item.IsHotSelling;
            basePurchase.IsNewSell = item.IsNewItem;
            return basePurchase;
        }
        
        /// <summary>
        /// Reads the file through PluginsManager, tries to decrypt it and parses the result as a
        /// JSON object of name to price.
        /// </summary>
        private void GetLocalPrice(string path)
        {
            string data = PluginsManager.GetFileData(path);
            if (string.IsNullOrEmpty(data))
            {
                return;
            }

            // A failed or empty decryption leaves the raw text in place, so a plain JSON file also
            // loads.
            string decData = CryptoUtil.DecryptData(data);
            if (!string.IsNullOrEmpty(decData))
            {
                data = decData;
            }

            // Invalid JSON makes JsonConvert throw, and the exception leaves Initialize.
            _localPrice = JsonConvert.DeserializeObject<Dictionary<string, float>>(data); 
        }


        /// <summary>
        /// Encrypts the price text and writes the UTF-16 code units of the result as raw bytes.
        /// </summary>
        private void WritelLocalPrice(string prices, string path)
        {
            string data = prices;
            string encData = CryptoUtil.EncryptData(data);
            // Two bytes per char, since Buffer.BlockCopy copies the char array's in-memory code
            // units byte for byte.
            byte[] fileData = new byte[encData.Length * 2];
            Buffer.BlockCopy(encData.ToCharArray(), 0, fileData, 0, fileData.Length);
            Util.WriteFile(path, fileData);
        }

        public float GetLocalPriceByName(string packName)
        {
            if (_localPrice == null)
            {
                return -1f;
            }

            // TryGetValue leaves price at 0 when the name is absent, so a missing pack gives 0
            // while a missing table gives -1.
            _localPrice.TryGetValue(packName, out float price);
            return price;
        }
	}
}
