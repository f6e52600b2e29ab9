/*
 * Base for mediators that need the application's shared models, managers, providers and services.
 * Initialize takes each of them from the AppContext singleton into protected fields and then calls
 * Activation; Release calls Deactivation and then clears the fields. Subclasses override
 * Activation and Deactivation to subscribe and unsubscribe, and they rely on this order: the
 * fields are filled before Activation runs and are still set while Deactivation runs.
 */
using Common.Managers.Input;
using Common.Managers.Pool.Impl;
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.App.Models;
using Modules.App.Services;
using Modules.App.Services.Audio;
using Modules.App.Services.Display;
using Modules.App.Services.Facebook;
using Modules.App.Services.Game;
using Modules.App.Services.Localization;
using Modules.App.Services.Resource;
using Modules.App.Services.SDK.Ads;
using Modules.App.Services.SDK.Analytics;
using Modules.App.Services.SDK.Purchase;
using Modules.App.Services.State;
using Modules.App.Services.UI;
using UnityEngine;

namespace Modules.Mediators.Base
{
    public abstract class MediatorBase : MonoBehaviour
    {
        /// <summary>
        /// Filled by Initialize from AppContext, and set back to null in Release after Deactivation
        /// has run.
        /// </summary>
        protected AppContext _appContext;
        protected AppModel _appModel;
        protected TempModel _tempModel;
        protected PlayerModel _playerModel;
        protected PurchaseModel _purchaseModel;
        protected FriendModel _friendModel;
        protected TipsModel _tipsModel;
        protected MessageModel _messageModel;
        protected JourneyModel _journeyModel;
        protected GameLocationModel _locationModel;

        protected StateManager _stateManager;
        protected UIManager _uiManager;
        protected ScreenManager _screenManager;
        protected EasyTouchInputManager _inputManager;
        protected SoundManager _soundManager;
        protected PoolManager _poolManager;
        protected LocalizationManager _localizationManager;
        protected SpriteProvider _spriteProvider;
        protected ColorProvider _colorProvider;

        protected DataService _dataService;
        protected PurchaseService _purchaseService;
        protected UpsightService _upsightService;
        protected IAPPurchase _IAPPurchaseService;
        protected RgAnalyticsService _rgAnalyticsService;
        protected AvatarsLoaderService _avatarsLoaderService;

        /// <summary>
        /// This method is virtual, so a subclass that overrides it must call the base version to
        /// get these fields and the Activation call.
        /// </summary>
        public virtual void Initialize()
        {
            _appContext = MonoSingleton<AppContext>.Instance;
            _appModel = _appContext.AppModel;
            _tempModel = _appContext.TempModel;
            _playerModel = _appContext.PlayerModel;
            _purchaseModel = _appContext.PurchaseModel;
            _friendModel = _appContext.FriendModel;
            _tipsModel = _appContext.TipsModel;
            _messageModel = _appContext.MessageModel;
            _journeyModel = _appContext.JourneyModel;
            _locationModel = _appContext.GameLocationModel;
            _stateManager = _appContext.StateManager;
            _uiManager = _appContext.UIManager;
            _screenManager = _appContext.ScreenManager;
            _inputManager = _appContext.InputManager;
            _soundManager = _appContext.SoundManager;
            _poolManager = _appContext.PoolManager;
            _localizationManager = _appContext.LocalizationManager;
            _spriteProvider = _appContext.SpriteProvider;
            _colorProvider = _appContext.ColorProvider;
            _dataService = _appContext.DataService;
            _purchaseService = _appContext.PurchaseService;
            _upsightService = _appContext.UpsightService;
            _IAPPurchaseService = _appContext.IAPPurchaseService;
            _rgAnalyticsService = _appContext.RgAnalyticsService;
            _avatarsLoaderService = _appContext.AvatarsLoaderService;

            // Called last so that an overriding Activation can already use every field assigned
            // above.
            Activation();
        }

        public virtual void Release()
        {
            // Called first so that an overriding Deactivation can still reach the managers and
            // models, for example to unsubscribe from panel events.
            Deactivation();

            _stateManager = null;
            _uiManager = null;
            _screenManager = null;
            _inputManager = null;
            _soundManager = null;
            _poolManager = null;
            _localizationManager = null;
            _spriteProvider = null;
            _colorProvider = null;
            _dataService = null;
            _purchaseService = null;
            _upsightService = null;
            _rgAnalyticsService = null;
            _tempModel = null;
            _playerModel = null;
            _purchaseModel = null;
            _friendModel = null;
            _tipsModel = null;
            _appModel = null;
            _messageModel = null;
            _journeyModel = null;
            _avatarsLoaderService = null;
            _locationModel = null;
            _appContext = null;
        }

        /// <summary>
        /// Both hooks are empty by default, so a mediator with nothing to subscribe need not
        /// override them.
        /// </summary>
        protected virtual void Activation() { }

        protected virtual void Deactivation() { }
    }
}
