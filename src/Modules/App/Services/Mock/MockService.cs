using System.Collections.Generic;
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.App.Domain;
using Modules.App.Domain.Types;
using Modules.App.Models;
using Modules.App.Models.Types.Const;
using Modules.App.Models.Types.Enums;
using Modules.App.Services.State.Types;

namespace Modules.App.Services.Mock
{
    /// <summary>
    /// Game data that no server sends: the journeys (chapters) with their levels, the special-offer
    /// and free coin packs, the names of the fake friends on the offline leaderboard and the
    /// loading tips. Every level named here ships GameData/lv{N}/config and target.
    /// </summary>
    public class MockService
    {
        /// <summary>
        /// Number of levels in each chapter, in map order: levels 1-3, 4-5, 6-7 ... 14-15.
        /// </summary>
        private static readonly int[] LevelsInJourney = { 3, 2, 2, 2, 2, 2, 2 };

        /// <summary>
        /// A locked chapter opens by itself three hours after its last level is won.
        /// </summary>
        public const long JourneyTimeLocker = 3L * 60L * 60L * 1000L;

        private static readonly JourneyType[] JourneyOrder =
        {
            JourneyType.Orphanage, JourneyType.London, JourneyType.GiantWorld, JourneyType.LORVOZAHome,
            JourneyType.Copenhagen, JourneyType.LORVOZACavern, JourneyType.GiantLore
        };

        private static readonly LocationType[] LocationOrder =
        {
            LocationType.Orphanage, LocationType.London, LocationType.GiantWorld, LocationType.LORVOZAHome,
            LocationType.Copenhagen, LocationType.LORVOZACavern, LocationType.GiantLore
        };

        private static readonly EnvironmentType[] EnvironmentOrder =
        {
            EnvironmentType.Orphanage, EnvironmentType.London, EnvironmentType.GiantWorld, EnvironmentType.LORVOZAHome,
            EnvironmentType.Copenhagen, EnvironmentType.LORVOZACavern, EnvironmentType.GiantLore
        };

        private static readonly string[] FakeNames =
        {
            "Sophie", "Mary", "Tom", "Lucy", "Jack", "Emma", "Oliver", "Grace"
        };

        public MockService()
        {
        }

        /// <summary>
        /// The catalogue fills the numbered packs; the special offer and the free pack come from
        /// here.
        /// </summary>
        public void InitializePurchases()
        {
            PurchaseModel purchaseModel = MonoSingleton<AppContext>.Instance.PurchaseModel;

            CoinsPurchase specialOffer = new CoinsPurchase();
            specialOffer.Name = "special_offer";
            specialOffer.Amount = 1000;
            specialOffer.Price = 5;
            specialOffer.CurrencyPrice = "USD";
            specialOffer.Type = PurchaseType.CoinsPack_SpecialOffer;
            specialOffer.IsDiscount = true;
            specialOffer.Discount = "50%";
            purchaseModel.PurchaseCoinsPack_SpecialOffer = specialOffer;

            CoinsPurchase freeCoins = new CoinsPurchase();
            freeCoins.Name = "free_coins";
            freeCoins.Amount = 100;
            freeCoins.Price = 0;
            freeCoins.Type = PurchaseType.StartCoinsPack;
            purchaseModel.FreeCoinsPack = freeCoins;
        }

        /// <summary>
        /// Seven chapters in map order, none in a bundle; every chapter but the last ends in a
        /// lock.
        /// </summary>
        public void InitializeJourneys()
        {
            JourneyModel journeyModel = MonoSingleton<AppContext>.Instance.JourneyModel;

            List<Journey> journeys = new List<Journey>();
            int levelNumber = 1;
            for (int i = 0; i < JourneyOrder.Length; i++)
            {
                Journey journey = new Journey();
                journey.Type = JourneyOrder[i];
                journey.Number = i + 1;
                journey.LocationType = LocationOrder[i];
                journey.EnvironmentType = EnvironmentOrder[i];
                journey.Levels = new int[LevelsInJourney[i]];
                for (int j = 0; j < journey.Levels.Length; j++)
                {
                    journey.Levels[j] = levelNumber++;
                }
                journey.IsBundled = false;
                journey.IsHasLocker = i < JourneyOrder.Length - 1;
                journey.TimeLocker = JourneyTimeLocker;
                journeys.Add(journey);
            }

            journeyModel.Journeys = journeys;
        }

        public void InitializeFriends()
        {
            FriendModel friendModel = MonoSingleton<AppContext>.Instance.FriendModel;
            friendModel.FakeNames = FakeNames;
        }

        /// <summary>
        /// One tip per booster and power-up; the text is the loading hint key of its type.
        /// </summary>
        public void InitializeTips()
        {
            TipsModel tipsModel = MonoSingleton<AppContext>.Instance.TipsModel;

            List<Tip> tips = new List<Tip>();
            for (int type = (int)TipType.PowerUpCase; type <= (int)TipType.PowerUpTrumpet; type++)
            {
                Tip tip = new Tip();
                tip.Type = (TipType)type;
                tip.Text = string.Format(AppLocalisation.LoadingHintTemplate, type);
                tips.Add(tip);
            }

            tipsModel.Tips = tips;
        }
    }
}
