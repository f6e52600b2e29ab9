/*
 * Creates the app's data models in one pass, exposes them as public fields, then marks the scope
 * initialized and raises Initialized before returning. Only AppModel, which receives the settings,
 * MessageModel and FriendModel get an Initialize call; the others are used as constructed. Release
 * calls Release on AppModel, MessageModel, FriendModel and GameLocationModel, then drops all
 * references.
 */
using Modules.App.Models;
using Modules.App.Preloader;

namespace Modules.App.Context.Scope
{
    public class AppModelScope: Base.AppScopeBase
    {
        public AppModel AppModel;
        public TempModel TempModel;
        public PlayerModel PlayerModel;
        public AssetModel AssetModel;
        public PurchaseModel PurchaseModel;
        public MessageModel MessageModel;
        public FriendModel FriendModel;
        public TipsModel TipsModel;
        public GameLocationModel GameLocationModel;
        public JourneyModel JourneyModel;

        /// <summary>
        /// Its extra AppSettings parameter makes this an overload, not an override: calling
        /// Initialize(AppContext) through the base type reaches the empty base method.
        /// </summary>
        public void Initialize(AppContext appContext, AppSettings appSettings)
        {
            AppModel = new AppModel();
            AppModel.Initialize(appSettings);
            TempModel = new TempModel();
            PlayerModel = new PlayerModel();
            AssetModel = new AssetModel();
            PurchaseModel = new PurchaseModel();

            MessageModel = new MessageModel();
            MessageModel.Initialize();

            FriendModel = new FriendModel();
            FriendModel.Initialize();

            TipsModel = new TipsModel();
            GameLocationModel = new GameLocationModel();
            JourneyModel = new JourneyModel();

            _isInitialized = true;
            OnInitialized();
        }

        public override void Release()
        {
            TempModel = null;
            AppModel.Release();
            AppModel = null;
            MessageModel.Release();
            MessageModel = null;
            FriendModel.Release();
            FriendModel = null;
            GameLocationModel.Release();
            GameLocationModel = null;
            PlayerModel = null;
            AssetModel = null;
            PurchaseModel = null;
            TipsModel = null;
            JourneyModel = null;
        }
    }
}
