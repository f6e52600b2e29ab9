/*
 * Drives a game from a test scene through GameProxy. Start caches the proxy and settings from the
 * scene's GameTestContext, so it has to run before any public method. InitializeGame loads the
 * configured level into a new CoreConfigurator, then either preloads the pools with
 * PoolPreloadingFinished as the completion callback or, if they are already preloaded, calls it at
 * once; that callback packs all settings into an InitializeGameVO and initializes the proxy. Most
 * other public methods forward to the proxy, logging first when LogEnabled is set, and the Test
 * methods size the input camera to the field.
 */
using UnityEngine;

using Common.Managers.Pool.Impl;
using Common.Managers.Pool.Types.Delegate;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Data.Objects.VO.Initialize;
using Modules.Game.Core.Proxy;
using Modules.Game.External.Pool;

using m3core.v3.type;
using m3core.v3.game;

namespace Modules.Game.Test.Game.Controller
{
    public class GameTestController : MonoBehaviour
    {   
        #region Fields

        [SerializeField] private GameTestContext _context;
        
        private GameProxy _gameProxy;
        
        private DebugSettings _debugSettings;
        
        private CoreSettings _coreSettings;
        
        private PoolSettings _poolSettings;
        private AssetLibrarySettings _assetLibrarySettings;
        
        private PoolManagerConfigurator _poolManagerConfigurator;
        
        #endregion
        
        #region MonoBehaviour methods
        
        private void Start()
        {
            Debug.Log("GameTestController Start");
            
            _gameProxy = _context.GameBootstrap.GameProxy;
            
            _debugSettings = _context.DebugSettings;
            
            _poolSettings = _context.PoolSettings;
            _assetLibrarySettings = _context.AssetLibrarySettings;
        }
        #endregion
        
        #region public API methods

        public void InitializeGame()
        {   
            if (_debugSettings.LogEnabled) 
                Debug.Log("InitializeGame");
            
            // Level number and tutorial flag are read from the context at call time, so changing
            // them before calling InitializeGame again loads a different level.
            CoreConfigurator coreConfigurator = SetupCoreConfigurator(_context.LevelNumber, _context.IsTutorialMode);

            // A fresh CoreSettings is made on every call; PoolPreloadingFinished reads this field
            // when it runs, so it always hands over the newest one.
            _coreSettings = new CoreSettings();
            _coreSettings.CoreConfigurator = coreConfigurator;
            
            SetupGame();
        }
        
        public void StartGame(float delay)
        {   
            if (_debugSettings.LogEnabled)
                Debug.Log("StartGame");

            _gameProxy.Start(delay);
        }

        /// <summary>
        /// Makes the same Start call as StartGame, only with a default delay of zero.
        /// </summary>
        public void RestartGame(float delay = 0f)
        {   
            if (_debugSettings.LogEnabled) 
                Debug.Log("RestartGame");

            _gameProxy.Start(delay);
        }

        public void ContinueGame(float delay = 0f)
        {
            if (_debugSettings.LogEnabled) 
                Debug.Log("ContinueGame");

            // Extra moves are added before Continue is called.
            _gameProxy.AddPlayerExtraMoves();
            _gameProxy.Continue(delay);
        }

        public void ReleaseGame()
        {
            if (_debugSettings.LogEnabled) 
                Debug.Log("ReleaseGame");
            
            _gameProxy.Release();
            
            PoolManager poolManager = _poolSettings.PoolManager;
            poolManager.Unload();
        }
        
        public void ActivatePowerUp(TypePower typePower)
        {
            if (_debugSettings.LogEnabled) 
                Debug.Log("ActivatePowerUp, typePower = " + typePower);
            
            _gameProxy.ActivatePowerUp(typePower);
        }

        public void DeactivatePowerUp()
        {   
            if (_debugSettings.LogEnabled) 
                Debug.Log("DeactivatePowerUp");

            _gameProxy.DeactivatePowerUp();
        }
        
        public void ApproveInput()
        {            
            if (_debugSettings.LogEnabled) 
                Debug.Log("ApproveInput");

            _gameProxy.ApproveInput();
        }

        public void CancelInput()
        {   
            if (_debugSettings.LogEnabled) 
                Debug.Log("CancelInput");
            
            _gameProxy.CancelInput();
        }

        /// <summary>
        /// Unlike the other forwarding methods, the two tutorial methods do not log.
        /// </summary>
        public void StartTutorial(int step = 0)
        {
            _gameProxy.StartTutorial(step);
        }

        public void ChangeTutorialStep()
        {
            _gameProxy.ChangeTutorialStep();
        }
        
        public void Test1()
        {
            Debug.LogWarning("Test1");
            
            InputSettings inputSettings = _context.InputSettings;
            
            Camera inputCamera = inputSettings.InputCamera;

            Vector2 fieldSize = _gameProxy.GetFieldSize();

            Vector2 coeffFieldSize = fieldSize * 100;

            // Reduces to fieldSize.y / 2 because the Screen.height terms cancel: a field 9 units
            // tall gives an orthographic size of 4.5, so the field's height fills the screen.
            float deltaHeight = Screen.height / 100f / 2f * (coeffFieldSize.y / Screen.height) ;
            inputCamera.orthographicSize = deltaHeight;
        }
        
        public void Test2(RectTransform rectPanel)
        {
            Debug.LogWarning("Test2");

            InputSettings inputSettings = _context.InputSettings;

            FieldSettings fieldSettings = _context.FieldSettings;
            Transform stage = fieldSettings.Stage;
            
            Camera inputCamera = inputSettings.InputCamera;

            Vector2 fieldSize = _gameProxy.GetFieldSize();
            
            Vector2 coeffFieldSize = fieldSize * 100;

            Rect rectPanelRect = rectPanel.rect;
            // Equals fieldSize.y * Screen.height / (2 * panel height): a 9-unit field, a
            // 1920-pixel screen and a 960-pixel panel give 9.6 * 0.9375 = 9, so 18 units are
            // visible and the field's 9 units take the panel's 960 pixels.
            float deltaHeight = Screen.height / 100f / 2f * (coeffFieldSize.y / rectPanelRect.height);
            inputCamera.orthographicSize = deltaHeight;
            
            // The panel's position is passed as a screen point and converted into a world point
            // for the stage, placing the field at the panel.
            Vector3 position = inputCamera.ScreenToWorldPoint(rectPanel.position);
            stage.localPosition = position;
        }

        public void Test3(RectTransform rectPanel)
        {
            Debug.LogWarning("Test3");
                        
            InputSettings inputSettings = _context.InputSettings;

            FieldSettings fieldSettings = _context.FieldSettings;
            Transform stage = fieldSettings.Stage;
            
            Camera inputCamera = inputSettings.InputCamera;

            Vector2 fieldSize = _gameProxy.GetFieldSize();
            
            Vector2 coeffFieldSize = fieldSize * 100;

            Rect rectPanelRect = rectPanel.rect;
            // Same as Test2 but fitted to width: an 8-unit-wide field, a 1920-pixel screen height
            // and a 1000-pixel panel give 9.6 * 0.8 = 7.68, i.e. 125 pixels per unit, so the field
            // spans the panel's 1000 pixels.
            float deltaHeight = Screen.height / 100f / 2f * (coeffFieldSize.x / rectPanelRect.width);
            inputCamera.orthographicSize = deltaHeight;
            
            Vector3 position = inputCamera.ScreenToWorldPoint(rectPanel.position);
            stage.localPosition = position;
        }
        #endregion

        #region Methods

        private CoreConfigurator SetupCoreConfigurator(int levelNumber, bool isTutorialMode)
        {
            // Every call builds a new configurator from this fixed config path, then loads the
            // level and sets the tutorial flag on it.
            string configPath = "GameData/configPath";
            
            CoreConfigurator coreConfigurator = new CoreConfigurator();
            coreConfigurator.loadPointerToConfig(configPath);
            coreConfigurator.loadLevel(levelNumber);
            coreConfigurator.setTutorialMode(isTutorialMode);
            return coreConfigurator;
        }

        private void SetupGame()
        {
            PoolManager poolManager = _poolSettings.PoolManager;

            // While a preload is running this call does nothing; if that preload was started here,
            // its finish callback still initializes the proxy, using whichever _coreSettings is
            // current when it fires.
            if (poolManager.IsPreloading) 
                return;
            
            if (!poolManager.IsPreloaded)
            {
                // Only the finish callback is set, so the start callback stays null; a new
                // configurator is built for each preload.
                _poolManagerConfigurator = new PoolManagerConfigurator(_coreSettings, _poolSettings, _assetLibrarySettings);
                _poolManagerConfigurator.SetOnPoolPreloadingFinished(PoolPreloadingFinished);
                _poolManagerConfigurator.Configure();
            }
            else
            {
                // Pools are already loaded, so the proxy is initialized right away without
                // preloading again.
                PoolPreloadingFinished();
            }
        }

        private void PoolPreloadingFinished()
        {
            // Gathers the cached settings plus the context's hints, tutorial hints, input and
            // field settings into one value object for the proxy.
            InitializeGameVO initializeGameVO = new InitializeGameVO();
            
            initializeGameVO.DebugSettings = _debugSettings;
            initializeGameVO.CoreSettings = _coreSettings;

            initializeGameVO.PoolSettings = _poolSettings;
            initializeGameVO.AssetLibrarySettings = _assetLibrarySettings;
            
            initializeGameVO.HintsSettings = _context.HintsSettings;
            initializeGameVO.TutorialHintsSettings = _context.TutorialHintsSettings;
            
            initializeGameVO.InputSettings = _context.InputSettings;
            initializeGameVO.FieldSettings = _context.FieldSettings;

            _gameProxy.Initialize(initializeGameVO);
        }
        #endregion
    }
}
