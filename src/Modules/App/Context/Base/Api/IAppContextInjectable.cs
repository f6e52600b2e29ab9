/*
 * Gathers the app's models and services behind read-only properties, split into a Models region
 * and a Services region, so a class can reach them through one interface. Every member is a
 * getter, so the interface gives no way to assign or replace an instance. Creating, filling and
 * keeping each one is left to the implementing class, and nothing here sets a call order or a
 * lifetime.
 */
using Common.Managers.Input;
using Common.Managers.Pool.Impl;
using Modules.App.Context.Base.Api;
using Modules.App.Models;
using Modules.App.Services;
using Modules.App.Services.Bundle;
using Modules.App.Services.Display;
using Modules.App.Services.Facebook;
using Modules.App.Services.Game;
using Modules.App.Services.Mock;
using Modules.App.Services.Audio;
using Modules.App.Services.Network;
using Modules.App.Services.Resource;
using Modules.App.Services.SDK.Ads;
using Modules.App.Services.SDK.Analytics;
using Modules.App.Services.SDK.Appsflyer;
using Modules.App.Services.SDK.Purchase;
using Modules.App.Services.SQLite;
using Modules.App.Services.State;
using Modules.App.Services.UI;

namespace Modules.App.Context.Base.Api
{
    /// <summary>
    /// Defines common dependency properties for App services.
    /// </summary>
    public interface IAppContextInjectable
    {
        #region Models

        AppModel AppModel { get; }
        TempModel TempModel { get; }
        AssetModel AssetModel { get; }
        TipsModel TipsModel { get; }

        GameLocationModel GameLocationModel { get; }

        JourneyModel JourneyModel { get; }

        #endregion


        #region Services
        UIManager UIManager { get; }
        ScreenManager ScreenManager { get; }

        SoundManager SoundManager { get; }
        StateManager StateManager { get; }
        PoolManager PoolManager { get; }
        /// <summary>
        /// The property is named InputManager, but its type is EasyTouchInputManager, so callers
        /// use the shorter name.
        /// </summary>
        EasyTouchInputManager InputManager { get; }
        SpriteProvider SpriteProvider { get; }
        ColorProvider ColorProvider { get; }
        AssetBundleProvider AssetBundleProvider { get; }
        JourneyService JourneyService { get; }
        MockService MockService { get; }
        NetworkService NetworkService { get; }
        SQLGameService SQLGameService { get; }
        GameController GameController { get; }

        /// <summary>
        /// The type is qualified by its namespace because none of the using directives above
        /// imports Services.SDK.PushNotifications.
        /// </summary>
        Services.SDK.PushNotifications.NotificationService NotificationService { get; } 

        IAPVerificationService IAPVerificationService { get; }
        ItemPurchaseService ItemPurchaseService { get; }

        RgAnalyticsService RgAnalyticsService { get; }
        /// <summary>
        /// Exposed as IAPPurchaseService although its type is IAPPurchase. It is a separate member
        /// from PurchaseService and ItemPurchaseService.
        /// </summary>
        IAPPurchase IAPPurchaseService { get; }

        AppsFlyerAnalytics AppsFlyerAnalytics { get; }

        PurchaseService PurchaseService { get; }
        FacebookService FacebookService { get; }
        DataService DataService { get; }
        UpsightService UpsightService { get; }

        SocialGameService SocialGameService { get; }

        AchievementService AchievementService { get; }
        AvatarsLoaderService AvatarsLoaderService { get; }

        #endregion
    }
}
