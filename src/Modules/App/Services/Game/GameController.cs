/*
 * A MonoBehaviour facade over the game core. Setup finds the GameBootstrap among the children,
 * takes its GameProxy and wraps the given CoreConfigurator in CoreSettings. InitializeGame then
 * preloads the object pools if needed and, once preloading finishes, hands all configured settings
 * to the proxy. Most other public methods forward straight to the proxy, so Setup must run before
 * them. Clear and ReleaseGame both release the proxy and unload the pool manager.
 */
using Common.Managers.Pool.Types.Delegate;
using m3core.v3.cmp;
using m3core.v3.game;
using m3core.v3.type;
using Modules.Game.Core.Context.Scope.Signals;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Data.Objects.VO.Initialize;
using Modules.Game.Core.Data.Types.Enum.Game;
using Modules.Game.Core.Proxy;
using Modules.Game.Core.Setup;
using Modules.Game.External.Pool;
using UnityEngine;

namespace Modules.App.Services.Game
{
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Assigned in the inspector; provides the stage, pool manager and every settings object
        /// passed on at initialization.
        /// </summary>
        [SerializeField] protected GameConfiguration _gameConfiguration;

        private GameBootstrap _gameBootstrap;
        private GameProxy _gameProxy;
        private CoreSettings _coreSettings;

        public Transform GameStage { get { return _gameConfiguration.FieldSettings.Stage; } }
        public GameProxy GameProxy { get { return _gameProxy; } }
        public EventSignalScope GameEventSignalScope { get { return _gameProxy.EventSignalScope; } }
        public CoreConfigurator CoreConfigurator { get { return _coreSettings.CoreConfigurator; } }

        public void Setup(CoreConfigurator coreConfigurator)
        {
            // The bootstrap is looked up once, including inactive children; a repeated Setup
            // reuses it but replaces CoreSettings.
            if (_gameBootstrap == null)
            {
                _gameBootstrap = GetComponentInChildren<GameBootstrap>(true);
            }

            _gameProxy = _gameBootstrap.GameProxy;

            _coreSettings = new CoreSettings();
            _coreSettings.CoreConfigurator = coreConfigurator;

        }

        public void Clear()
        {
            // The only difference from ReleaseGame is this guard, so Clear is harmless before
            // Setup.
            if (_gameProxy == null)
            {
                return;
            }

            _gameProxy.Release();

            var poolSettings = _gameConfiguration.PoolSettings;
            var poolManager = poolSettings.PoolManager;
            poolManager.Unload();
        }

        public void InitializeGame()
        {
            PrepareGame();
        }

        public void StartGame()
        {
            // Uses a fixed 0.5 delay, while RestartGame takes the delay from the caller.
            _gameProxy.Start(0.5f);
        }

        public void AddPlayerExtraMoves()
        {
            _gameProxy.AddPlayerExtraMoves();
        }

        public void RestartGame(float delay)
        {
            _gameProxy.Start(delay);
        }

        public void ReleaseGame()
        {
            _gameProxy.Release();

            var poolSettings = _gameConfiguration.PoolSettings;
            var poolManager = poolSettings.PoolManager;
            poolManager.Unload();
        }

        public void ContinueGame(float delay)
        {
            // Extra moves are granted before the game continues.
            _gameProxy.AddPlayerExtraMoves();
            _gameProxy.Continue(delay);
        }

        public void ActivatePowerUp(TypePower typePower)
        {
            _gameProxy.ActivatePowerUp(typePower);
        }

        public void DeactivatePowerUp()
        {
            _gameProxy.DeactivatePowerUp();
        }

        public void TogglePowerUp(TypePower typePower)
        {
            // Toggling is ignored unless the player has control. With power A active, toggling A
            // deactivates it and toggling B calls ActivatePowerUp for B.
            var controlType = GetGameControl();
            if (controlType != GameControlType.Player)
            {
                return;
            }

            var activePower = GetActivatedPowerUp();
            if (activePower == typePower)
            {
                DeactivatePowerUp();
            }
            else
            {
                ActivatePowerUp(typePower);
            }
        }

        public TypePower GetActivatedPowerUp()
        {
            return _gameProxy.GetActivatedPowerUp();
        }

        public void ApproveInput()
        {
            _gameProxy.ApproveInput();
        }

        public void CancelInput()
        {
            _gameProxy.CancelInput();
        }
        
        public void ChangeGameControl(GameControlType controlType)
        {
            _gameProxy.ChangeGameControl(controlType);
        }

        public GameControlType GetGameControl()
        {
            return _gameProxy.GetGameControl();
        }
        
        public void StartTutorial()
        {
            _gameProxy.StartTutorial();
        }

        public void StartTutorial(int step)
        {
            _gameProxy.StartTutorial(step);
        }

        public void ChangeTutorialStep()
        {
            _gameProxy.ChangeTutorialStep();
        }

        public Vector2 GetCoordLocalPosition(PVector2 coord)
        {
            return _gameProxy.GetPosition(coord);
        }

        public Vector2 GetCoordWorldPosition(PVector2 coord)
        {
            var localPoint = _gameProxy.GetPosition(coord);
            // Converts the cell's local position through the stage transform to world space; z is
            // dropped on the way back to Vector2.
            var transformedPoint = GameStage.TransformPoint((Vector3)localPoint);
            return (Vector2)transformedPoint;
        }

        private void PrepareGame()
        {
            var poolSetting = _gameConfiguration.PoolSettings;
            var poolManager = poolSetting.PoolManager;
            // A preload already in progress makes this call return without doing anything.
            if (poolManager.IsPreloading)
            {
                return;
            }

            // A finished preload initializes the game at once; otherwise the configurator preloads
            // and calls PoolPreloadingFinished when done.
            if (poolManager.IsPreloaded != true)
            {
                var assetLibrarySettings = _gameConfiguration.AssetLibrarySettings;
                var poolManagerConfigurator = new PoolManagerConfigurator(_coreSettings, poolSetting, assetLibrarySettings);
                poolManagerConfigurator.SetOnPoolPreloadingFinished(PoolPreloadingFinished);
                poolManagerConfigurator.Configure();
            }
            else
            {
                PoolPreloadingFinished();
            }
        }

        private void PoolPreloadingFinished()
        {
            // Gathers every settings object plus the CoreSettings built in Setup, so Setup must
            // precede InitializeGame.
            var initVO = new InitializeGameVO();
            initVO.DebugSettings = _gameConfiguration.DebugSettings;
            initVO.CoreSettings = _coreSettings;

            initVO.PoolSettings = _gameConfiguration.PoolSettings;
            initVO.AssetLibrarySettings = _gameConfiguration.AssetLibrarySettings;
            initVO.HintsSettings = _gameConfiguration.HintsSettings;
            initVO.TutorialHintsSettings = _gameConfiguration.TutorialHintsSettings;
            initVO.InputSettings = _gameConfiguration.InputSettings;
            initVO.FieldSettings = _gameConfiguration.FieldSettings;

            _gameProxy.Initialize(initVO);
        }
    }
}
