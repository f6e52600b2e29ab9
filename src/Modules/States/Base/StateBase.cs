/*
 * Keeps a reference to every shared model, manager and service a state uses, as protected fields
 * filled from the AppContext singleton. It fixes the order of a state's lifecycle hooks, so
 * subclasses override Setup, Clear, Activation, Deactivation and UpdateOrientation instead of
 * Activate and Deactivate. The orientation handler is subscribed between Setup and Activation and
 * removed before Deactivation.
 */
using Common.Managers.Input;
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.App.Models;
using Modules.App.Services;
using Modules.App.Services.Audio;
using Modules.App.Services.Bundle;
using Modules.App.Services.Display;
using Modules.App.Services.Display.Types;
using Modules.App.Services.Game;
using Modules.App.Services.Localization;
using Modules.App.Services.Mock;
using Modules.App.Services.Resource;
using Modules.App.Services.SDK.Ads;
using Modules.App.Services.SDK.Analytics;
using Modules.App.Services.SDK.Purchase;
using Modules.App.Services.SDK.PushNotifications;
using Modules.App.Services.State;
using Modules.App.Services.State.Types;
using Modules.App.Services.UI;
using UnityEngine;

namespace Modules.States.Base
{
    /// <summary>
    /// Base of the app states that StateManager switches. Activate reads the shared models and
    /// services from the app context (again on every activation, since a state may null them in
    /// Clear), then runs Setup and Activation; Deactivate runs Deactivation and then Clear, which
    /// undoes what Setup did. While active, the state follows screen orientation changes.
    /// </summary>
    public abstract class StateBase : MonoBehaviour
    {
        /// <summary>
        /// Models from the app context, set by Initialize on each Activate.
        /// </summary>
        protected AppModel _appModel;
        protected TempModel _tempModel;
        protected PlayerModel _playerModel;
        protected PurchaseModel _purchaseModel;
        protected MessageModel _messageModel;
        protected JourneyModel _journeyModel;
        protected GameLocationModel _locationModel;
        protected AssetModel _assetModel;

        /// <summary>
        /// Managers and providers from the same context. _screenManager must not be null after
        /// Initialize, because Activate subscribes to it without a check.
        /// </summary>
        protected UIManager _uiManager;
        protected StateManager _stateManager;
        protected ScreenManager _screenManager;
        protected SoundManager _soundManager;
        protected EasyTouchInputManager _inputManager;
        protected LocalizationManager _localizationManager;
        protected ColorProvider _colorProvider;
        protected GameController _gameController;

        /// <summary>
        /// Services, including the analytics, purchase and notification wrappers. Like the fields
        /// above, they stay null until the first Activate.
        /// </summary>
        protected DataService _dataService;
        protected JourneyService _journeyService;
        protected MockService _mockService;
        protected AssetBundleProvider _assetBundleProvider;
        protected NotificationService _notificationService;
        protected PurchaseService _purchaseService;
        protected ItemPurchaseService _itemPurchaseService;
        protected IAPPurchase _iapPurchase;
        protected RgAnalyticsService _rgAnalyticsService;
        protected UpsightService _upsightService;
        protected SocialGameService _socialGameService;

        /// <summary>
        /// Abstract, so every concrete state must say which AppStateType it stands for.
        /// </summary>
        public abstract AppStateType StateType { get; }

        public void Activate(AppStateType fromState)
        {
            // The fields are read before Setup, so Setup and Activation can use any model or
            // service.
            Initialize();
            Setup();
            // The handler is subscribed after Setup, so orientation changes raised during Setup do
            // not reach UpdateOrientation.
            _screenManager.ScreenOrientationChanged += UpdateOrientation;
            Activation(fromState);
        }

        public void Deactivate(AppStateType toState)
        {
            // _screenManager is still null if this state was never activated, so this step does
            // not need a prior Activate.
            if (_screenManager != null)
            {
                _screenManager.ScreenOrientationChanged -= UpdateOrientation;
            }
            // Deactivation runs before Clear, so a subclass can still use what Setup built while
            // it shuts down.
            Deactivation(toState);
            Clear();
        }

        /// <summary>
        /// Empty by default; an override can rely on every context field being set already.
        /// </summary>
        protected virtual void Setup() { }

        /// <summary>
        /// Empty by default; it runs last in Deactivate, after the orientation handler is removed.
        /// </summary>
        protected virtual void Clear() { }

        protected virtual void Activation(AppStateType fromState) { }

        protected virtual void Deactivation(AppStateType toState) { }

        /// <summary>
        /// Called through ScreenOrientationChanged while the state is active; empty unless
        /// overridden.
        /// </summary>
        protected virtual void UpdateOrientation(ScreenOrientationType type) { }

        private void Initialize()
        {
            // Each field takes the context property's value at this moment. If the context later
            // replaces an object, the state keeps the old reference until its next activation.
            AppContext appContext = MonoSingleton<AppContext>.Instance;

            _appModel = appContext.AppModel;
            _tempModel = appContext.TempModel;
            _playerModel = appContext.PlayerModel;
            _purchaseModel = appContext.PurchaseModel;
            _messageModel = appContext.MessageModel;
            _journeyModel = appContext.JourneyModel;
            _locationModel = appContext.GameLocationModel;
            _assetModel = appContext.AssetModel;

            _uiManager = appContext.UIManager;
            _stateManager = appContext.StateManager;
            _screenManager = appContext.ScreenManager;
            _soundManager = appContext.SoundManager;
            _inputManager = appContext.InputManager;
            _localizationManager = appContext.LocalizationManager;
            _colorProvider = appContext.ColorProvider;
            _gameController = appContext.GameController;

            _dataService = appContext.DataService;
            _journeyService = appContext.JourneyService;
            _mockService = appContext.MockService;
            _assetBundleProvider = appContext.AssetBundleProvider;
            _notificationService = appContext.NotificationService;
            _purchaseService = appContext.PurchaseService;
            _itemPurchaseService = appContext.ItemPurchaseService;
            _iapPurchase = appContext.IAPPurchaseService;
            _rgAnalyticsService = appContext.RgAnalyticsService;
            _upsightService = appContext.UpsightService;
            _socialGameService = appContext.SocialGameService;
        }
    }
}
