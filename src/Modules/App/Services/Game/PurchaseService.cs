/*
 * Spends the current player's coins on lives, boosters, location unlocks and extra moves, saves
 * the changes through the data service and reports successful purchases to analytics. Every
 * purchase goes through IsBuy, which checks and deducts the price in one step, so a true result
 * means the coins are already spent. The outcome reaches the optional callback before the
 * analytics call. Initialize must run before InitPlayer, because InitPlayer uses the analytics
 * service, and only Initialize sets it.
 */
using System;
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.App.Models;
using Modules.App.Models.Types.Const;
using Modules.App.Services.SDK.Analytics;
using Modules.App.Services.State.Types;

namespace Modules.App.Services.Game
{
    public class PurchaseService
    {
        private Domain.Player _player;
        private PurchaseModel _purchaseModel;
        private DataService _dataService;
        private RgAnalyticsService _rgAnalyticsService;
        private TempModel _tempModel;

        public PurchaseService()
        { }

        public void Initialize()
        {
            _purchaseModel = MonoSingleton<AppContext>.Instance.PurchaseModel;
            _player = MonoSingleton<AppContext>.Instance.PlayerModel.CurrentPlayer;
            _dataService = MonoSingleton<AppContext>.Instance.DataService;
            _tempModel = MonoSingleton<AppContext>.Instance.TempModel;
            _rgAnalyticsService = MonoSingleton<AppContext>.Instance.RgAnalyticsService;
        }

        public void Release()
        {
            _purchaseModel = null;
            _player = null;
            _dataService = null;
            _rgAnalyticsService = null;
            _tempModel = null;
        }

        /// <summary>
        /// Re-reads the models and the current player, and initializes the analytics player. The
        /// cached analytics service itself is not re-read here.
        /// </summary>
        public void InitPlayer()
        {
            _purchaseModel = MonoSingleton<AppContext>.Instance.PurchaseModel;
            _player = MonoSingleton<AppContext>.Instance.PlayerModel.CurrentPlayer;
            _dataService = MonoSingleton<AppContext>.Instance.DataService;
            _tempModel = MonoSingleton<AppContext>.Instance.TempModel;
            _rgAnalyticsService.InitPlayer();
        }

        public void BuyRefillLife(Action<bool> onSucess = null)
        {
            int price = _purchaseModel.PurchaseLivesRefill.Price;
            bool isBuy = IsBuy(price);
            if (!isBuy)
            {
                BuyComplete(onSucess, isBuy);
                return;
            }

            // This is computed before lives are added. With a refill amount of 5 and 2 lives held,
            // analytics records 3, while AddLifes receives the full refill amount of 5.
            int amount = _purchaseModel.PurchaseLivesRefill.Amount - _player.AmountLives;
            _dataService.AddLifes(_purchaseModel.PurchaseLivesRefill.Amount);
            BuyComplete(onSucess, isBuy);
            _rgAnalyticsService.TrackBuy(RgAnalyticsEvents.Lives, amount, price);
        }

        public void BuyBooster(PurchaseType type, int price, int amount, Action<bool> onSucess = null)
        {
            // In the tutorial the booster is free, so a price of 0 passes IsBuy whenever the coin
            // count is not negative.
            if (_tempModel.IsTutorialEnabled)
            {
                price = 0;
            }
            bool isBuy = IsBuy(price);
            if (!isBuy)
            {
                BuyComplete(onSucess, isBuy);
                return;
            }

            // In the tutorial the counter is zeroed first, so the player ends with exactly the
            // bought amount. With 4 nets held and an amount of 2, the count becomes 2, not 6.
            if (_tempModel.IsTutorialEnabled)
            {
                ResetPowerup(type);
            }

            // Only the five powerup types change a counter. Any other type still pays the price
            // and saves powerups without changing a count.
            switch (type)
            {
                case PurchaseType.Powerup_Case: _player.AmountPowerupCase += amount; break;
                case PurchaseType.Powerup_DreamTrumpet: _player.AmountPowerupDreamTrumpet += amount; break;
                case PurchaseType.Powerup_Frobscottle: _player.AmountPowerupFrobscottle += amount; break;
                case PurchaseType.Powerup_Net: _player.AmountPowerupNet += amount; break;
                case PurchaseType.Powerup_Snozzcumber: _player.AmountPowerupSnozzcumber += amount; break;
            }
            _dataService.UpdatePowerUps();

            BuyComplete(onSucess, isBuy);
            _rgAnalyticsService.TrackBuy(RgAnalyticsEvents.PowerUp, amount, price, type.ToString());
        }

        private void ResetPowerup(PurchaseType type)
        {
            switch (type)
            {
                case PurchaseType.Powerup_Case: _player.AmountPowerupCase = 0; break;
                case PurchaseType.Powerup_DreamTrumpet: _player.AmountPowerupDreamTrumpet = 0; break;
                case PurchaseType.Powerup_Frobscottle: _player.AmountPowerupFrobscottle = 0; break;
                case PurchaseType.Powerup_Net: _player.AmountPowerupNet = 0; break;
                case PurchaseType.Powerup_Snozzcumber: _player.AmountPowerupSnozzcumber = 0; break;
            }
        }

        public void BuyUnlockLocation(Action<bool> onSucess = null)
        {
            int price = _purchaseModel.PurchaselLocationUnlock.Price;
            bool isBuy = IsBuy(price);
            if (isBuy)
            {
                // Only coins are charged and the purchase is tracked; this method changes no
                // unlock state itself.
                _rgAnalyticsService.TrackBuy(RgAnalyticsEvents.UnlockChapter, 1, _player.LastUnlockLevel - 1, price);
            }

            BuyComplete(onSucess, isBuy);
        }

        public void BuyExtraMoves(Action<bool> onSucess = null)
        {
            int price = _purchaseModel.PurchaseExtraMoves.Price;
            int amount = _purchaseModel.PurchaseExtraMoves.Amount;
            bool isBuy = IsBuy(price);
            if (isBuy)
            {
                // Only coins are charged and the purchase is tracked; no move count changes here,
                // and the caller learns the outcome through the callback.
                _rgAnalyticsService.TrackBuy(RgAnalyticsEvents.Moves, amount, price);
            }

            BuyComplete(onSucess, isBuy);
        }

        /// <summary>
        /// Charges the price when the player can afford it. With 100 coins, a price of 30 leaves 70
        /// and returns true, while a price of 120 returns false and changes nothing. The new coin
        /// total is saved before returning.
        /// </summary>
        private bool IsBuy(int price)
        {
            if (_player.AmountCoins < price)
            {
                return false;
            }

            _player.AmountCoins -= price;

            _dataService.UpdateCoins();

            return true;
        }

        private void BuyComplete(Action<bool> onSucess, bool isComplete)
        {
            if (onSucess != null)
            {
                onSucess(isComplete);
            }
        }
    }
}
