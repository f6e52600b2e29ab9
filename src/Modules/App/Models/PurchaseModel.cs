/*
 * Holds the purchase offers in one named slot each: powerup boosters, numbered coin packs, a
 * special offer, free coins, and base purchases such as lives refill, extra moves and location
 * unlock, plus the state of the purchase in progress. Every property is a plain get/set over its
 * backing field with no checks, so a slot is null until something assigns it, and any assignment
 * replaces it outright.
 */
using Modules.App.Domain;
using Modules.App.Domain.Base;
using Modules.Mediators.Popups.ResultPurchase;

namespace Modules.App.Models
{
    public class PurchaseModel
    {
        /// <summary>
        /// Outcome flag of the latest purchase; nothing here resets it, so it keeps its last value
        /// until it is assigned again.
        /// </summary>
        public bool IsPurchaseSuccessful;
        /// <summary>
        /// Purchase in progress, typed as the shared base so that an object from any slot, powerup
        /// or coins, can be placed here.
        /// </summary>
        public PurchaseBase CurrentPurchase;
        /// <summary>
        /// Context for the purchase-result popup, only stored here.
        /// </summary>
        public ResultPurchaseContext ResultPurchaseContext;

        /// <summary>
        /// Powerup slots, typed PowerupPurchase so callers get the powerup-specific members without
        /// a cast.
        /// </summary>
        private PowerupPurchase _purchaseBoosterNet;
        private PowerupPurchase _purchaseBoosterCase;
        private PowerupPurchase _purchaseBoosterDreamTrumpet;
        private PowerupPurchase _purchaseBoosterFrobscottle;
        private PowerupPurchase _purchaseBoosterSnozzcumber;
        /// <summary>
        /// Coin pack slots numbered one to eight, followed by the special-offer and free packs. All
        /// share the CoinsPurchase type, so code that picks a pack by number must map the number to
        /// a property itself.
        /// </summary>
        private CoinsPurchase _purchaseCoinsPack_1;
        private CoinsPurchase _purchaseCoinsPack_2;
        private CoinsPurchase _purchaseCoinsPack_3;
        private CoinsPurchase _purchaseCoinsPack_4;
        private CoinsPurchase _purchaseCoinsPack_5;
        private CoinsPurchase _purchaseCoinsPack_6;
        private CoinsPurchase _purchaseCoinsPack_7;
        private CoinsPurchase _purchaseCoinsPack_8;
        private CoinsPurchase _purchaseCoinsPack_SpecialOffer;
        private CoinsPurchase _freeCoinsPack;

        /// <summary>
        /// These four use only the base type, so offer-specific members cannot be reached through
        /// them without a cast.
        /// </summary>
        private PurchaseBase _purchaseLivesRefill;
        private PurchaseBase _purchaseExtraMoves;
        private PurchaseBase _purchaselLocationUnlock;
        private PurchaseBase _startCoins;

        public PowerupPurchase PurchaseBoosterNet
        {
            get { return _purchaseBoosterNet; }
            set { _purchaseBoosterNet = value; }
        }

        public PowerupPurchase PurchaseBoosterCase
        {
            get { return _purchaseBoosterCase; }
            set { _purchaseBoosterCase = value; }
        }

        public PowerupPurchase PurchaseBoosterDreamTrumpet
        {
            get { return _purchaseBoosterDreamTrumpet; }
            set { _purchaseBoosterDreamTrumpet = value; }
        }

        public PowerupPurchase PurchaseBoosterFrobscottle
        {
            get { return _purchaseBoosterFrobscottle; }
            set { _purchaseBoosterFrobscottle = value; }
        }

        public PowerupPurchase PurchaseBoosterSnozzcumber
        {
            get { return _purchaseBoosterSnozzcumber; }
            set { _purchaseBoosterSnozzcumber = value; }
        }

        public CoinsPurchase PurchaseCoinsPack_1
        {
            get { return _purchaseCoinsPack_1; }
            set { _purchaseCoinsPack_1 = value; }
        }

        public CoinsPurchase PurchaseCoinsPack_2
        {
            get { return _purchaseCoinsPack_2; }
            set { _purchaseCoinsPack_2 = value; }
        }

        public CoinsPurchase PurchaseCoinsPack_3
        {
            get { return _purchaseCoinsPack_3; }
            set { _purchaseCoinsPack_3 = value; }
        }

        public CoinsPurchase PurchaseCoinsPack_4
        {
            get { return _purchaseCoinsPack_4; }
            set { _purchaseCoinsPack_4 = value; }
        }

        public CoinsPurchase PurchaseCoinsPack_5
        {
            get { return _purchaseCoinsPack_5; }
            set { _purchaseCoinsPack_5 = value; }
        }

        public CoinsPurchase PurchaseCoinsPack_6
        {
            get { return _purchaseCoinsPack_6; }
            set { _purchaseCoinsPack_6 = value; }
        }

        public CoinsPurchase PurchaseCoinsPack_7
        {
            get { return _purchaseCoinsPack_7; }
            set { _purchaseCoinsPack_7 = value; }
        }

        public CoinsPurchase PurchaseCoinsPack_8
        {
            get { return _purchaseCoinsPack_8; }
            set { _purchaseCoinsPack_8 = value; }
        }

        public CoinsPurchase FreeCoinsPack
        {
            get { return _freeCoinsPack; }
            set { _freeCoinsPack = value; }
        }

        public CoinsPurchase PurchaseCoinsPack_SpecialOffer
        {
            get { return _purchaseCoinsPack_SpecialOffer; }
            set { _purchaseCoinsPack_SpecialOffer = value; }
        }

        public PurchaseBase PurchaseLivesRefill
        {
            get { return _purchaseLivesRefill; }
            set { _purchaseLivesRefill = value; }
        }

        public PurchaseBase PurchaseExtraMoves
        {
            get { return _purchaseExtraMoves; }
            set { _purchaseExtraMoves = value; }
        }

        public PurchaseBase PurchaselLocationUnlock
        {
            get { return _purchaselLocationUnlock; }
            set { _purchaselLocationUnlock = value; }
        }

        /// <summary>
        /// Typed as PurchaseBase rather than CoinsPurchase, so it cannot be swapped with the coin
        /// pack slots.
        /// </summary>
        public PurchaseBase StartCoins
        {
            get { return _startCoins; }
            set { _startCoins = value; }
        }
    }
}
