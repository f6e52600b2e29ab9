/*
 * Attaches one mediator component to each window, popup and settings-panel view held by the UI
 * manager, keeps a public reference to each, and releases them together. Initialize reads
 * UIManager through the given AppContext, so it depends on the service scope being ready. For each
 * view it adds the mediator to the view's GameObject and initializes it before moving on to the
 * next view. At the end it marks the scope initialized and calls OnInitialized, which lets
 * AppContext complete. Release calls Release on each non-null mediator and then clears all the
 * references.
 */
namespace Modules.App.Context.Scope
{
    using Modules.App.Context.Scope.Base;
    using Modules.App.Services.UI;
    using Modules.Mediators.Windows.Menu;
    using Modules.Mediators.Windows.Map;
    using Modules.Mediators.Windows.InGame;
    using Modules.Mediators.Windows.LoadingIngame;
    using Modules.Mediators.Popups.GetMoreLives;
    using Modules.Mediators.Popups.LevelTargetNormal;
    using Modules.Mediators.Popups.Messages;
    using Modules.Mediators.Popups.OutOfMoves;
    using Modules.Mediators.Popups.RateUs;
    using Modules.Mediators.Popups.ResultPurchase;
    using Modules.Mediators.Popups.Shop;
    using Modules.Mediators.Popups.UnlockLocation;
    using Modules.Mediators.Popups.AskFriends;
    using Modules.Mediators.Popups.BoosterPurchase;
    using Modules.Mediators.Popups.Information;
    using Modules.Mediators.Popups.GoalReinforcement;
    using Modules.Mediators.Popups.NoMoreMoves;
    using Modules.Mediators.Popups.QuitLevel;
    using Modules.Mediators.Popups.LocationUnlocked;
    using Modules.Mediators.Popups.Credits;
    using Modules.Mediators.Popups.LevelCelebration;
    using Modules.Mediators.Popups.Synchronization;
    using Modules.Mediators.Popups.PlayService;
    using Modules.Mediators.Panels;

    /// <summary>
    /// App mediator scope.
    /// </summary>
    public class AppMediatorScope : AppScopeBase
    {
        #region Fields

        /// <summary>
        /// The four window mediators, for the menu, map, in-game and in-game loading views, come
        /// first. Like every field here, each stays null until Initialize attaches it and is null
        /// again after Release.
        /// </summary>
        public MenuWindowMediator MenuWindowMediator;

        public MapWindowMediator MapWindowMediator;

        public InGameWindowMediator InGameWindowMediator;

        public LoadingInGameWindowMediator LoadingInGameWindowMediator;

        /// <summary>
        /// The popup mediators follow, each bound to the UI manager popup of the matching name.
        /// </summary>
        public GetMoreLivesPopupMediator GetMoreLivesPopupMediator;

        public LevelTargetNormalPopupMediator LevelTargetNormalPopupMediator;

        public MessagesPopupMediator MessagesPopupMediator;

        public OutOfMovesPopupMediator OutOfMovesPopupMediator;

        public RateUsPopupMediator RateUsPopupMediator;

        public ResultPurchasePopupMediator ResultPurchasePopupMediator;

        public ShopPopupMediator ShopPopupMediator;

        public UnlockLocationPopupMediator UnlockLocationPopupMediator;

        public AskFriendsPopupMediator AskFriendsPopupMediator;

        public BoosterPurchasePopupMediator BoosterPurchasePopupMediator;

        /// <summary>
        /// Despite its field name, this holds an InformationPopupMediator attached to
        /// uiManager.InformationPopup.
        /// </summary>
        public InformationPopupMediator FacebookStatePopupMediator;

        public GoalReinforcementPopupMediator GoalReinforcementPopupMediator;

        public NoMoreMovesPopupMediator NoMoreMovesPopupMediator;

        /// <summary>
        /// The quit-level and quit-game mediators attach to uiManager.PopupQuitLevel and
        /// uiManager.PopupQuitGame, whose names differ in order from the other popups.
        /// </summary>
        public QuitLevelPopupMediator QuitLevelPopupMediator;

        public QuitGamePopupMediator QuitGamePopupMediator;

        public LocationUnlockedPopupMediator LocationUnlockedPopupMediator;

        public CreditsPopupMediator CreditsPopupMediator;

        public LevelCelebrationPopupMediator LevelCelebrationPopupMediator;

        public SynchronizationPopupMediator SynchronizationPopupMediator;

        public PlayServicePopupMediator PlayServicePopupMediator;

        /// <summary>
        /// The two settings-panel mediators, one for the map panel and one for the in-game panel,
        /// come last.
        /// </summary>
        public PanelMapSettingsMediator PanelMapSettingsMediator;

        public PanelInGameSettingsMediator PanelInGameSettingsMediator;

        #endregion // Fields

        #region Methods

        #region Public

        /// <summary>
        /// Called by AppContext only after its service scope has initialized, since UIManager is
        /// read through that scope.
        /// </summary>
        public override void Initialize(AppContext appContext)
        {
            UIManager uiManager = appContext.UIManager;

            // When there is no UI manager, no mediator is created, yet the scope is still marked
            // initialized below, so application start-up is not blocked.
            if (uiManager != null)
            {
                // Each pair adds the component and then initializes it at once, so each mediator
                // is set up before the next view is touched. The order matches the field
                // declarations.
                MenuWindowMediator = AddMediator<MenuWindowMediator>(uiManager.MenuWindow);
                MenuWindowMediator.Initialize();

                MapWindowMediator = AddMediator<MapWindowMediator>(uiManager.MapWindow);
                MapWindowMediator.Initialize();

                InGameWindowMediator = AddMediator<InGameWindowMediator>(uiManager.InGameWindow);
                InGameWindowMediator.Initialize();

                LoadingInGameWindowMediator = AddMediator<LoadingInGameWindowMediator>(uiManager.LoadingInGameWindow);
                LoadingInGameWindowMediator.Initialize();

                GetMoreLivesPopupMediator = AddMediator<GetMoreLivesPopupMediator>(uiManager.GetMoreLivesPopup);
                GetMoreLivesPopupMediator.Initialize();

                LevelTargetNormalPopupMediator = AddMediator<LevelTargetNormalPopupMediator>(uiManager.LevelTargetNormalPopup);
                LevelTargetNormalPopupMediator.Initialize();

                MessagesPopupMediator = AddMediator<MessagesPopupMediator>(uiManager.MessagesPopup);
                MessagesPopupMediator.Initialize();

                OutOfMovesPopupMediator = AddMediator<OutOfMovesPopupMediator>(uiManager.OutOfMovesPopup);
                OutOfMovesPopupMediator.Initialize();

                RateUsPopupMediator = AddMediator<RateUsPopupMediator>(uiManager.RateUsPopup);
                RateUsPopupMediator.Initialize();

                ResultPurchasePopupMediator = AddMediator<ResultPurchasePopupMediator>(uiManager.ResultPurchasePopup);
                ResultPurchasePopupMediator.Initialize();

                ShopPopupMediator = AddMediator<ShopPopupMediator>(uiManager.ShopPopup);
                ShopPopupMediator.Initialize();

                UnlockLocationPopupMediator = AddMediator<UnlockLocationPopupMediator>(uiManager.UnlockLocationPopup);
                UnlockLocationPopupMediator.Initialize();

                AskFriendsPopupMediator = AddMediator<AskFriendsPopupMediator>(uiManager.AskFriendsPopup);
                AskFriendsPopupMediator.Initialize();

                BoosterPurchasePopupMediator = AddMediator<BoosterPurchasePopupMediator>(uiManager.BoosterPurchasePopup);
                BoosterPurchasePopupMediator.Initialize();

                // Stored in the FacebookStatePopupMediator field.
                FacebookStatePopupMediator = AddMediator<InformationPopupMediator>(uiManager.InformationPopup);
                FacebookStatePopupMediator.Initialize();

                GoalReinforcementPopupMediator = AddMediator<GoalReinforcementPopupMediator>(uiManager.GoalReinforcementPopup);
                GoalReinforcementPopupMediator.Initialize();

                NoMoreMovesPopupMediator = AddMediator<NoMoreMovesPopupMediator>(uiManager.NoMoreMovesPopup);
                NoMoreMovesPopupMediator.Initialize();

                // These two use the PopupQuitLevel and PopupQuitGame views.
                QuitLevelPopupMediator = AddMediator<QuitLevelPopupMediator>(uiManager.PopupQuitLevel);
                QuitLevelPopupMediator.Initialize();   

                QuitGamePopupMediator = AddMediator<QuitGamePopupMediator>(uiManager.PopupQuitGame);
                QuitGamePopupMediator.Initialize();   

                LocationUnlockedPopupMediator = AddMediator<LocationUnlockedPopupMediator>(uiManager.LocationUnlockedPopup);
                LocationUnlockedPopupMediator.Initialize();

                CreditsPopupMediator = AddMediator<CreditsPopupMediator>(uiManager.CreditsPopup);
                CreditsPopupMediator.Initialize();

                LevelCelebrationPopupMediator = AddMediator<LevelCelebrationPopupMediator>(uiManager.LevelCelebrationPopup);
                LevelCelebrationPopupMediator.Initialize();

                SynchronizationPopupMediator = AddMediator<SynchronizationPopupMediator>(uiManager.SynchronizationPopup);
                SynchronizationPopupMediator.Initialize();

                PlayServicePopupMediator = AddMediator<PlayServicePopupMediator>(uiManager.PlayServicePopup);
                PlayServicePopupMediator.Initialize();

                // The settings panels come from MapPanelSettings and InGamePanelSettings on the UI
                // manager.
                PanelMapSettingsMediator = AddMediator<PanelMapSettingsMediator>(uiManager.MapPanelSettings);
                PanelMapSettingsMediator.Initialize();

                PanelInGameSettingsMediator = AddMediator<PanelInGameSettingsMediator>(uiManager.InGamePanelSettings);
                PanelInGameSettingsMediator.Initialize();
            }

            // Setting the flag before OnInitialized means that AppContext's completion check,
            // reached through that call, sees this scope as initialized.
            _isInitialized = true;

            OnInitialized();
        }

        /// <summary>
        /// Each mediator is null-checked because Initialize creates none when UIManager is null.
        /// The checks also let Release run before Initialize or a second time without error.
        /// </summary>
        public override void Release()
        {
            if (MenuWindowMediator != null)
            {
                MenuWindowMediator.Release();
            }

            if (MapWindowMediator != null)
            {
                MapWindowMediator.Release();
            }

            if (InGameWindowMediator != null)
            {
                InGameWindowMediator.Release();
            }

            if (LoadingInGameWindowMediator != null)
            {
                LoadingInGameWindowMediator.Release();
            }

            if (GetMoreLivesPopupMediator != null)
            {
                GetMoreLivesPopupMediator.Release();
            }

            if (LevelTargetNormalPopupMediator != null)
            {
                LevelTargetNormalPopupMediator.Release();
            }

            if (MessagesPopupMediator != null)
            {
                MessagesPopupMediator.Release();
            }

            if (OutOfMovesPopupMediator != null)
            {
                OutOfMovesPopupMediator.Release();
            }

            if (RateUsPopupMediator != null)
            {
                RateUsPopupMediator.Release();
            }

            if (ResultPurchasePopupMediator != null)
            {
                ResultPurchasePopupMediator.Release();
            }

            if (ShopPopupMediator != null)
            {
                ShopPopupMediator.Release();
            }

            if (UnlockLocationPopupMediator != null)
            {
                UnlockLocationPopupMediator.Release();
            }

            if (AskFriendsPopupMediator != null)
            {
                AskFriendsPopupMediator.Release();
            }

            if (BoosterPurchasePopupMediator != null)
            {
                BoosterPurchasePopupMediator.Release();
            }

            if (FacebookStatePopupMediator != null)
            {
                FacebookStatePopupMediator.Release();
            }

            if (GoalReinforcementPopupMediator != null)
            {
                GoalReinforcementPopupMediator.Release();
            }

            if (NoMoreMovesPopupMediator != null)
            {
                NoMoreMovesPopupMediator.Release();
            }

            if (QuitLevelPopupMediator != null)
            {
                QuitLevelPopupMediator.Release();
            }

            if (QuitGamePopupMediator != null)
            {
                QuitGamePopupMediator.Release();
            }

            if (LocationUnlockedPopupMediator != null)
            {
                LocationUnlockedPopupMediator.Release();
            }

            if (CreditsPopupMediator != null)
            {
                CreditsPopupMediator.Release();
            }

            if (LevelCelebrationPopupMediator != null)
            {
                LevelCelebrationPopupMediator.Release();
            }

            if (SynchronizationPopupMediator != null)
            {
                SynchronizationPopupMediator.Release();
            }

            if (PlayServicePopupMediator != null)
            {
                PlayServicePopupMediator.Release();
            }

            if (PanelMapSettingsMediator != null)
            {
                PanelMapSettingsMediator.Release();
            }

            if (PanelInGameSettingsMediator != null)
            {
                PanelInGameSettingsMediator.Release();
            }

            // References are cleared only after every mediator has been released, so a repeated
            // Release finds nothing to release.
            MenuWindowMediator = null;
            MapWindowMediator = null;
            InGameWindowMediator = null;
            LoadingInGameWindowMediator = null;
            GetMoreLivesPopupMediator = null;
            LevelTargetNormalPopupMediator = null;
            MessagesPopupMediator = null;
            OutOfMovesPopupMediator = null;
            RateUsPopupMediator = null;
            ResultPurchasePopupMediator = null;
            ShopPopupMediator = null;
            UnlockLocationPopupMediator = null;
            AskFriendsPopupMediator = null;
            BoosterPurchasePopupMediator = null;
            FacebookStatePopupMediator = null;
            GoalReinforcementPopupMediator = null;
            NoMoreMovesPopupMediator = null;
            QuitLevelPopupMediator = null;
            QuitGamePopupMediator = null;
            LocationUnlockedPopupMediator = null;
            CreditsPopupMediator = null;
            LevelCelebrationPopupMediator = null;
            SynchronizationPopupMediator = null;
            PlayServicePopupMediator = null;
            PanelMapSettingsMediator = null;
            PanelInGameSettingsMediator = null;
        }

        #endregion // Methods

        #region Protected

        /// <summary>
        /// Each call attaches a new T component to the view's GameObject and returns it. The
        /// Component constraint is what allows AddComponent&lt;T&gt;.
        /// </summary>
        static T AddMediator<T>(Modules.UI.Base.UIViewBase view) where T : UnityEngine.Component
        {
            T result = view.gameObject.AddComponent<T>();

            return result;
        }

        #endregion // Methods
        #endregion // Methods
    }
}
