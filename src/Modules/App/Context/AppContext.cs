/*
 * Builds the app's three scopes (models, services and UI mediators) and exposes their members as
 * pass-through properties on a singleton. Initialize creates all three scopes and hooks their
 * Initialized events before starting the model and service scopes. The mediator scope is started
 * only after the service scope reports done, because it reads UIManager through this context. Each
 * scope's completion runs one shared check, and the context's own Initialized event is raised only
 * when all three report IsInitialized. StartContext then activates the menu state, and Release
 * unhooks and releases the scopes and drops every reference.
 */
namespace Modules.App.Context
{
    using UnityEngine;
    using Common.Managers.Pool.Impl;
    using Common.Managers.Input;
    using Modules.App.Preloader;
    using Modules.App.Context.Scope;
    using Modules.App.Context.Base.Api;
    using Common.Tools.Singleton;
    using Modules.App.Models;
    using Modules.App.Services;
    using Modules.App.Services.UI;
    using Modules.App.Services.Display;
    using Modules.App.Services.Audio;
    using Modules.App.Services.State;
    using Modules.App.Services.Resource;
    using Modules.App.Services.Bundle;
    using Modules.App.Services.Game;
    using Modules.App.Services.SQLite;
    using Modules.App.Services.SDK.Purchase;
    using Modules.App.Services.SDK.Analytics;
    using Modules.App.Services.SDK.Appsflyer;
    using Modules.App.Services.Mock;
    using Modules.App.Services.Network;
    using Modules.App.Services.Facebook;
    using Modules.App.Services.Localization;

    /// <summary>
    /// App context.
    /// </summary>
    public class AppContext : MonoSingleton<AppContext>, IAppContextInjectable
    {
        #region Fields

        /// <summary>
        /// Set by Initialize and cleared by Release; it holds the root that called Initialize.
        /// </summary>
        private AppRoot _appRoot;

        /// <summary>
        /// Every model property reads through this scope, so those properties throw a
        /// NullReferenceException before Initialize and after Release, while it is null.
        /// </summary>
        private AppModelScope _appModelScope;

        /// <summary>
        /// Service properties, StartContext and the mediator scope's setup all read through this
        /// scope.
        /// </summary>
        private AppServiceScope _appServiceScope;

        /// <summary>
        /// This scope is initialized last, from AppServiceScope_Initialized, because it needs
        /// UIManager from the service scope.
        /// </summary>
        private AppMediatorScope _appMediatorScope;

        #endregion // Fields

        #region Events

        /// <summary>
        /// Raised by OnInitialized once the model, service and mediator scopes all report
        /// IsInitialized. AppRoot listens to it to start the context.
        /// </summary>
        public event System.Action Initialized;

        #endregion // Events

        #region Properties

        /// <summary>
        /// Null before Initialize and after Release.
        /// </summary>
        public AppRoot AppRoot
        {
            get
            {
                return _appRoot;
            }
        }

        #region Models

        /// <summary>
        /// Each model property below forwards to the model scope on every read, with no caching, so
        /// it returns whatever the scope holds at the time of the call.
        /// </summary>
        public AppModel AppModel
        {
            get
            {
                return _appModelScope.AppModel;
            }
        }

        public TempModel TempModel
        {
            get
            {
                return _appModelScope.TempModel;
            }
        }

        public PlayerModel PlayerModel
        {
            get
            {
                return _appModelScope.PlayerModel;
            }
        }

        public AssetModel AssetModel
        {
            get
            {
                return _appModelScope.AssetModel;
            }
        }

        public PurchaseModel PurchaseModel
        {
            get
            {
                return _appModelScope.PurchaseModel;
            }
        }

        public MessageModel MessageModel
        {
            get
            {
                return _appModelScope.MessageModel;
            }
        }

        public FriendModel FriendModel
        {
            get
            {
                return _appModelScope.FriendModel;
            }
        }

        public TipsModel TipsModel
        {
            get
            {
                return _appModelScope.TipsModel;
            }
        }

        public GameLocationModel GameLocationModel
        {
            get
            {
                return _appModelScope.GameLocationModel;
            }
        }

        public JourneyModel JourneyModel
        {
            get
            {
                return _appModelScope.JourneyModel;
            }
        }

        #endregion // Models

        #region Services

        /// <summary>
        /// Each service property below forwards to the service scope in the same way. UIManager is
        /// also what the mediator scope reads to find the views it attaches mediators to.
        /// </summary>
        public UIManager UIManager
        {
            get
            {
                return _appServiceScope.UIManager;
            }
        }

        public ScreenManager ScreenManager
        {
            get
            {
                return _appServiceScope.ScreenManager;
            }
        }

        public SoundManager SoundManager
        {
            get
            {
                return _appServiceScope.SoundManager;
            }
        }

        public StateManager StateManager
        {
            get
            {
                return _appServiceScope.StateManager;
            }
        }

        public PoolManager PoolManager
        {
            get
            {
                return _appServiceScope.PoolManager;
            }
        }

        public EasyTouchInputManager InputManager
        {
            get
            {
                return _appServiceScope.InputManager;
            }
        }

        public SpriteProvider SpriteProvider
        {
            get
            {
                return _appServiceScope.SpriteProvider;
            }
        }

        public ColorProvider ColorProvider
        {
            get
            {
                return _appServiceScope.ColorProvider;
            }
        }

        public AssetBundleProvider AssetBundleProvider
        {
            get
            {
                return _appServiceScope.AssetBundleProvider;
            }
        }

        public JourneyService JourneyService
        {
            get
            {
                return _appServiceScope.JourneyService;
            }
        }

        public MockService MockService
        {
            get
            {
                return _appServiceScope.MockService;
            }
        }

        public NetworkService NetworkService
        {
            get
            {
                return _appServiceScope.NetworkService;
            }
        }

        public SQLGameService SQLGameService
        {
            get
            {
                return _appServiceScope.SQLGameService;
            }
        }

        public GameController GameController
        {
            get
            {
                return _appServiceScope.GameController;
            }
        }

        public LocalizationManager LocalizationManager
        {
            get
            {
                return _appServiceScope.LocalizationManager;
            }
        }

        public Services.SDK.PushNotifications.NotificationService NotificationService
        {
            get
            {
                return _appServiceScope.NotificationService;
            }
        }

        public IAPVerificationService IAPVerificationService
        {
            get
            {
                return _appServiceScope.IAPVerificationService;
            }
        }

        public ItemPurchaseService ItemPurchaseService
        {
            get
            {
                return _appServiceScope.ItemPurchaseService;
            }
        }

        public RgAnalyticsService RgAnalyticsService
        {
            get
            {
                return _appServiceScope.RgAnalyticsService;
            }
        }

        public IAPPurchase IAPPurchaseService
        {
            get
            {
                return _appServiceScope.IAPPurchaseService;
            }
        }

        public AppsFlyerAnalytics AppsFlyerAnalytics
        {
            get
            {
                return _appServiceScope.AppsFlyerAnalytics;
            }
        }

        public PurchaseService PurchaseService
        {
            get 
            {
                return _appServiceScope.PurchaseService;
            }
        }

        public FacebookService FacebookService
        {
            get
            {
                return _appServiceScope.FacebookService;
            }
        }

        public DataService DataService
        {
            get
            {
                return _appServiceScope.DataService;
            }
        }
        public Services.SDK.Ads.UpsightService UpsightService
        {
            get
            {
                return _appServiceScope.UpsightService;
            }
        }

        public SocialGameService SocialGameService
        {
            get
            {
                return _appServiceScope.SocialGameService;
            }
        }

        public AchievementService AchievementService
        {
            get
            {
                return _appServiceScope.AchievementService;
            }
        }

        public AvatarsLoaderService AvatarsLoaderService
        {
            get
            {
                return _appServiceScope.AvatarsLoaderService;
            }
        }

        #endregion // Services

        #endregion // Properties

        #region Public

        /// <summary>
        /// AppRoot calls this only after its own Start has run. appSettings goes to the model scope
        /// alone.
        /// </summary>
        public void Initialize(AppRoot appRoot, AppSettings appSettings)
        {
            _appRoot = appRoot;
            // All three scopes are created and subscribed before any is initialized. That way a
            // scope that finishes synchronously inside its Initialize finds the others non-null
            // when CheckInitializeCompletion reads their IsInitialized.
            _appServiceScope = new AppServiceScope();
            _appServiceScope.Initialized += AppServiceScope_Initialized;
            _appModelScope = new AppModelScope();
            _appModelScope.Initialized += AppModelScope_Initialized;
            _appMediatorScope = new AppMediatorScope();
            _appMediatorScope.Initialized += AppMediatorScope_Initialized;

            // Models start before services. The mediator scope is not started here because its
            // setup needs the services first.
            _appModelScope.Initialize(this, appSettings);
            _appServiceScope.Initialize(this);
        }

        void AppModelScope_Initialized()
        {
            CheckInitializeCompletion();
        }

        /// <summary>
        /// On this pass the mediator scope has not yet run its Initialize, so the check cannot
        /// complete. The mediator scope is started only now because it reads UIManager through this
        /// context's service scope.
        /// </summary>
        void AppServiceScope_Initialized()
        {
            CheckInitializeCompletion();
            _appMediatorScope.Initialize(this);
        }

        void AppMediatorScope_Initialized()
        {
            CheckInitializeCompletion();
        }

        /// <summary>
        /// Each scope is unhooked before it is released, so nothing it raises while releasing
        /// reaches CheckInitializeCompletion, which reads scope fields that are being set to null.
        /// Null checks let Release run before Initialize or a second time without error. The order
        /// is models, then mediators, then services.
        /// </summary>
        public void Release()
        {
            _appRoot = null;

            if (_appModelScope != null)
            {
                _appModelScope.Initialized -= AppModelScope_Initialized;
                _appModelScope.Release();
            }
            _appModelScope = null;

            if (_appMediatorScope != null)
            {
                _appMediatorScope.Initialized -= AppMediatorScope_Initialized;
                _appMediatorScope.Release();
            }
            _appMediatorScope = null;

            if (_appServiceScope != null)
            {
                _appServiceScope.Initialized -= AppServiceScope_Initialized;
                _appServiceScope.Release();
            }
            _appServiceScope = null;
        }

        /// <summary>
        /// Needs a completed Initialize, since it reads the state manager from the service scope
        /// and switches it to the menu state. AppRoot calls it between its starting and started
        /// callbacks.
        /// </summary>
        public void StartContext()
        {
            StateManager manager = _appServiceScope.StateManager;
            manager.Activate(manager.MenuState);
        }

        /// <summary>
        /// Shared by all three scope handlers. Whichever scope finishes last is the one that passes
        /// this check and raises Initialized.
        /// </summary>
        void CheckInitializeCompletion()
        {
            if (_appModelScope.IsInitialized && _appServiceScope.IsInitialized && _appMediatorScope.IsInitialized)
            {
                OnInitialized();
            }
        }

        /// <summary>
        /// The null check skips raising when nothing has subscribed.
        /// </summary>
        void OnInitialized()
        {
            if (Initialized != null)
            {
                Initialized();
            }
        }

        #endregion // Methods
    }
}
