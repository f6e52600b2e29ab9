/*
 * Collects the app's services in two ways and then initializes most of them in a fixed order.
 * Components already in the scene are looked up under the AppRoot, including inactive ones, and
 * plain service objects are constructed here. The scope is not ready when Initialize returns: a
 * coroutine on the AppRoot loads the UI scene additively, rebinds and initializes UIManager from
 * it, and only then sets IsInitialized and raises Initialized. Code that needs UIManager or a
 * ready scope must wait for that event. Release shuts the services down, unloads the UI scene and
 * nulls most of the fields.
 */
using System.Collections;
using Modules.App.Models.Types.Const;
using Modules.App.Services;
using Modules.App.Services.Audio;
using Modules.App.Services.Bundle;
using Modules.App.Services.Display;
using Modules.App.Services.Facebook;
using Modules.App.Services.Game;
using Modules.App.Services.Localization;
using Modules.App.Services.Mock;
using Modules.App.Services.Network;
using Modules.App.Services.Resource;
using Modules.App.Services.SDK.Ads;
using Modules.App.Services.SDK.Analytics;
using Modules.App.Services.SDK.Appsflyer;
using Modules.App.Services.SDK.PushNotifications;
using Modules.App.Services.SDK.Purchase;
using Modules.App.Services.SQLite;
using Modules.App.Services.State;
using Modules.App.Services.UI;
using Common.Managers.Pool.Impl;
using Common.Managers.Input;
using UnityEngine.SceneManagement;
using UnityEngine;

namespace Modules.App.Context.Scope
{
    public class AppServiceScope : Base.AppScopeBase
    {
        public StateManager StateManager;
        public UIManager UIManager;
        public ScreenManager ScreenManager;
        public EasyTouchInputManager InputManager;
        public SoundManager SoundManager;
        public PoolManager PoolManager;
        public SpriteProvider SpriteProvider;
        public ColorProvider ColorProvider;
        public AssetBundleProvider AssetBundleProvider;
        public NetworkService NetworkService;
        public SQLGameService SQLGameService;
        public JourneyService JourneyService;
        public MockService MockService;
        public GameController GameController;
        public LocalizationManager LocalizationManager;
        public NotificationService NotificationService;
        public IAPVerificationService IAPVerificationService;
        public ItemPurchaseService ItemPurchaseService;
        public RgAnalyticsService RgAnalyticsService;
        public IAPPurchase IAPPurchaseService;
        public AppsFlyerAnalytics AppsFlyerAnalytics;
        public PurchaseService PurchaseService;
        public FacebookService FacebookService;
        public DataService DataService;
        public UpsightService UpsightService;
        public SocialGameService SocialGameService;
        public AchievementService AchievementService;
        public AvatarsLoaderService AvatarsLoaderService;

        /// <summary>
        /// Overrides the base hook. The UIManager found here is provisional: InitializeAdditive
        /// later overwrites the field with the instance it finds after the UI scene loads.
        /// </summary>
        public override void Initialize(AppContext appContext)
        {
            AppRoot appRoot = appContext.AppRoot;
            // Passing true makes the search include inactive children, so a component on a
            // disabled GameObject under AppRoot is still found; if no such component exists, the
            // field is left null.
            StateManager = appRoot.GetComponentInChildren<StateManager>(true);
            ScreenManager = appRoot.GetComponentInChildren<ScreenManager>(true);
            InputManager = appRoot.GetComponentInChildren<EasyTouchInputManager>(true);
            SoundManager = appRoot.GetComponentInChildren<SoundManager>(true);
            PoolManager = appRoot.GetComponentInChildren<PoolManager>(true);
            UIManager = appRoot.GetComponentInChildren<UIManager>(true);
            SpriteProvider = appRoot.GetComponentInChildren<SpriteProvider>(true);
            ColorProvider = appRoot.GetComponentInChildren<ColorProvider>(true);
            NetworkService = appRoot.GetComponentInChildren<NetworkService>(true);
            GameController = appRoot.GetComponentInChildren<GameController>(true);
            LocalizationManager = appRoot.GetComponentInChildren<LocalizationManager>(true);

            // These services are plain objects rather than components, so they are created with
            // new; MockService and SocialGameService are created here but get no Initialize call
            // below.
            AssetBundleProvider = new AssetBundleProvider();
            SQLGameService = new SQLGameService();
            JourneyService = new JourneyService();
            MockService = new MockService();
            NotificationService = new NotificationService();
            IAPVerificationService = new IAPVerificationService();
            ItemPurchaseService = new ItemPurchaseService();
            RgAnalyticsService = new RgAnalyticsService();
            IAPPurchaseService = new IAPPurchase();
            AppsFlyerAnalytics = new AppsFlyerAnalytics();
            PurchaseService = new PurchaseService();
            FacebookService = new FacebookService();
            DataService = new DataService();
            UpsightService = new UpsightService();
            SocialGameService = new SocialGameService();
            AchievementService = new AchievementService();
            AvatarsLoaderService = new AvatarsLoaderService();

            // Initialization starts only after every field above has been assigned, and it follows
            // this order; Release later shuts down in roughly the same order rather than the
            // reverse.
            JourneyService.Intialize();
            SoundManager.Initialize();
            AssetBundleProvider.Initialize();
            SQLGameService.Initialize();
            LocalizationManager.Initialize();
            NotificationService.Initialize();
            IAPVerificationService.Initialize();
            ItemPurchaseService.Initialize();
            RgAnalyticsService.Initialize();
            AppsFlyerAnalytics.Initialize();
            IAPPurchaseService.Initialize();
            PurchaseService.Initialize();
            FacebookService.Initialize(null, null);
            DataService.Initialize();
            UpsightService.Initialize();
            AchievementService.Initialize ();
            AvatarsLoaderService.Initialize();
            
            // AppScopeBase derives from nothing, so the scope cannot run a coroutine itself and
            // borrows AppRoot's; this also means Initialize returns before the UI scene has
            // loaded.
            appRoot.StartCoroutine(InitializeAdditive(AllInitialized));
        }

        public override void Release()
        {
            // Released before UnloadScene so UIManager can act while the UI scene's objects still
            // exist.
            UIManager.Release();
            SceneManager.UnloadScene(AppScenes.UI);
            JourneyService.Release();
            SoundManager.Release();
            AssetBundleProvider.Release();
            SQLGameService.Release();
            LocalizationManager.Release();
            NotificationService.Release();
            IAPVerificationService.Release();
            ItemPurchaseService.Release();
            RgAnalyticsService.Release();
            IAPPurchaseService.Release();
            AppsFlyerAnalytics.Release();
            PurchaseService.Release();
            DataService.Release();
            UpsightService.Release();
            SocialGameService.Release();
            AchievementService.Release();
            AvatarsLoaderService.Release();
            
            UIManager = null;
            StateManager = null;
            ScreenManager = null;
            InputManager = null;
            SoundManager = null;
            PoolManager = null;
            SpriteProvider = null;
            ColorProvider = null;
            AssetBundleProvider = null;
            NetworkService = null;
            SQLGameService = null;
            JourneyService = null;
            MockService = null;
            LocalizationManager = null;
            NotificationService = null;
            IAPVerificationService = null;
            ItemPurchaseService = null;
            RgAnalyticsService = null;
            IAPPurchaseService = null;
            AppsFlyerAnalytics = null;
            PurchaseService = null;
            DataService = null;
            UpsightService = null;
            SocialGameService = null;
            AchievementService = null;
            AvatarsLoaderService = null;
        }

        IEnumerator InitializeAdditive(System.Action initializedCallback)
        {
            // Additive mode keeps the scenes already loaded, including the one holding AppRoot,
            // and adds the UI scene beside them.
            AsyncOperation async = SceneManager.LoadSceneAsync(AppScenes.UI, LoadSceneMode.Additive);
            // Yielding the AsyncOperation suspends the coroutine until loading completes, so the
            // UI scene's objects exist when the next line searches for them.
            yield return async;
            // FindObjectOfType searches every loaded scene for an active UIManager. It returns
            // null if none is active, and then the Initialize call below throws.
            UIManager = Object.FindObjectOfType<UIManager>();
            UIManager.Initialize();
            // In this class the callback is always AllInitialized, passed in from Initialize.
            if (initializedCallback != null)
            {
                initializedCallback();
            }
        }

        /// <summary>
        /// Sets the flag before raising the event, so handlers that read IsInitialized already see
        /// true.
        /// </summary>
        private void AllInitialized()
        {
            _isInitialized = true;
            OnInitialized();
        }
    }
}
