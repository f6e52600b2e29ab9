// Host (engine's part): the app's scenes built in code from the project's classes, with blank placeholders for art.
using System.Linq;
using Common.Managers.Input;
using Common.Managers.Pool.Impl;
using Modules.App.Context;
using Modules.App.Preloader;
using Modules.App.Services.Audio;
using Modules.App.Services.Audio.Player;
using Modules.App.Services.Display;
using Modules.App.Services.Game;
using Modules.App.Services.Localization;
using Modules.App.Services.Network;
using Modules.App.Services.Resource;
using Modules.App.Services.State;
using Modules.App.Services.UI;
using Modules.Characters.Impl.Friendly;
using Modules.Environments;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Setup;
using Modules.Locations;
using Modules.States.InGame;
using Modules.States.Loading;
using Modules.States.Map;
using Modules.States.Map.Cameras;
using Modules.States.Menu;
using Modules.States.Preloader;
using Modules.States.Test;
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.SceneManagement;
using Names = Modules.App.Models.Types.Const.AppScenes;

namespace Host.Scenes
{
    // The scenes the app loads by name: Preloader (its start), App (AppRoot with AppContext and the
    // managers AppServiceScope looks for under it), UI (UIManager with its windows, popups and
    // panels), the seven location scenes and the eight environment scenes.
    public static class AppScenes
    {
        // Level-node gizmos in each location scene: at least the longest chapter's level count.
        public const int LevelNodes = 3;

        public static readonly string[] Locations =
        {
            Names.OrphanageLocation, Names.LondonLocation, Names.GiantWorldLocation, Names.LORVOZAHomeLocation,
            Names.CopenhagenLocation, Names.LORVOZACavernLocation, Names.GiantLoreLocation
        };

        public static readonly string[] Environments =
        {
            Names.DreamWorldEnvironment, Names.OrphanageEnvironment, Names.LondonEnvironment, Names.GiantWorldEnvironment,
            Names.LORVOZAHomeEnvironment, Names.CopenhagenEnvironment, Names.LORVOZADreamCavernEnvironment, Names.GiantLoreEnvironment
        };

        // Cheats are off unless the start asks for them.
        public static bool IsCheatsEnabled;

        public static void Register()
        {
            SceneManager.RegisterBuilder(Names.Preloader, BuildPreloader);
            SceneManager.RegisterBuilder(Names.App, BuildApp);
            SceneManager.RegisterBuilder(Names.UI, BuildUI);
            foreach (var name in Locations) SceneManager.RegisterBuilder(name, BuildLocation);
            foreach (var name in Environments) SceneManager.RegisterBuilder(name, BuildEnvironment);
        }

        static void BuildPreloader(Scene scene)
        {
            var preloader = new GameObject("Preloader").AddComponent<AppPreloader>();
            SceneWiring.Set(preloader, "_appSettings", new AppSettings { IsCheatsEnabled = IsCheatsEnabled });
        }

        static void BuildApp(Scene scene)
        {
            var root = new GameObject("AppRoot");
            root.AddComponent<AppContext>();
            var appRoot = root.AddComponent<AppRoot>();

            var stateManager = SceneWiring.Child<StateManager>(appRoot);
            SceneWiring.Child<PreloaderState>(stateManager);
            SceneWiring.Child<MenuState>(stateManager);
            SceneWiring.Child<LoadingMapState>(stateManager);
            var mapState = SceneWiring.Child<MapState>(stateManager);
            SceneWiring.Child<LoadingInGameState>(stateManager);
            var inGameState = SceneWiring.Child<InGameState>(stateManager);
            SceneWiring.Child<Modules.States.Preloader.TestSDKState>(stateManager);
            SceneWiring.Child<CheatsState>(stateManager);

            var character = SceneWiring.Child<FriendlyGiantCharacter>(appRoot);
            var animator = SceneWiring.Child<FriendlyGiantAnimator>(character);
            SceneWiring.Child<Animator>(animator);
            SceneWiring.Set(character, "_characterAnimator", animator);
            SceneWiring.Child<MapCameraController>(mapState);
            var goalTrails = SceneWiring.Child<GoalTrailSystem>(inGameState);
            SceneWiring.Set(inGameState, "_goalTrailSystem", goalTrails.gameObject);

            SceneWiring.Child<ScreenManager>(appRoot);
            var input = SceneWiring.Child<EasyTouchInputManager>(appRoot);
            var soundManager = SceneWiring.Child<SoundManager>(appRoot);
            foreach (var player in new[] { "_sfxPlayer", "_musicPlayer" })
            {
                var soundPlayer = SceneWiring.Child<SoundPlayer>(soundManager, player);
                soundPlayer.gameObject.AddComponent<AudioSource>();
                SceneWiring.Set(soundManager, player, soundPlayer);
            }
            var pools = SceneWiring.Child<PoolManager>(appRoot);
            SceneWiring.Child<SpriteProvider>(appRoot);
            SceneWiring.Child<ColorProvider>(appRoot);
            SceneWiring.Child<NetworkService>(appRoot);
            BuildGame(appRoot, inGameState, pools, input);
            SceneWiring.Child<LocalizationManager>(appRoot);

            SceneWiring.Wire(root);
        }

        // The in-game engine under GameController: its bootstrap, the stage, the asset libraries (as
        // the GameTest scene builds them) and the in-game state's camera for touch input.
        static void BuildGame(AppRoot appRoot, InGameState inGameState, PoolManager pools, EasyTouchInputManager input)
        {
            var camera = SceneWiring.Child<Camera>(inGameState, "GameCamera");
            camera.orthographic = true;
            camera.orthographicSize = 10f;
            camera.transform.position = new Vector3(0f, 0f, -10f);
            SceneWiring.Set(inGameState, "_camera", camera);

            var gameController = SceneWiring.Child<GameController>(appRoot);
            SceneWiring.Child<GameBootstrap>(gameController);
            var stage = SceneWiring.Child<Transform>(gameController, "Stage");
            var prefabs = SceneWiring.Child<Transform>(gameController, "Prefabs");
            SceneWiring.Set(gameController, "_gameConfiguration", new GameConfiguration
            {
                DebugSettings = new DebugSettings(),
                FieldSettings = new FieldSettings { Stage = stage, TileSize = new Vector2(1f, 1f), TileSpacing = new Vector2(0.05f, 0.05f), BackdropFaceColor = Color.white, BackdropOutlineColor = Color.white, BackdropDimColor = Color.white },
                PoolSettings = new PoolSettings { PoolManager = pools },
                InputSettings = new InputSettings { InputCamera = camera, InputManager = input },
                AssetLibrarySettings = GameAssets.Build(prefabs),
                HintsSettings = new HintsSettings { IsEnabled = true, LastActivityDelay = 5f, IntervalTime = 5f },
                TutorialHintsSettings = new HintsSettings { IsEnabled = true, LastActivityDelay = 3f, IntervalTime = 3f }
            });
        }

        static void BuildUI(Scene scene)
        {
            var uiManager = new GameObject("UI").AddComponent<UIManager>();

            // Every window, popup and panel UIManager holds: one child each.
            foreach (var field in typeof(UIManager).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Where(f => typeof(UIViewBase).IsAssignableFrom(f.FieldType)))
            {
                var view = (UIViewBase)new GameObject(field.Name.TrimStart('_')).AddComponent(field.FieldType);
                view.transform.SetParent(uiManager.transform, false);
                field.SetValue(uiManager, view);
            }

            // The settings panels sit on the map and in-game windows; the in-game window holds its own.
            uiManager.MapPanelSettings.transform.SetParent(uiManager.MapWindow.transform, false);
            uiManager.InGamePanelSettings.transform.SetParent(uiManager.InGameWindow.transform, false);
            SceneWiring.Set(uiManager.InGameWindow, "_panelSettings", uiManager.InGamePanelSettings);

            // Windows and popups hide themselves when they wake up (UIScreenView.Initialize).
            SceneWiring.Wire(uiManager.gameObject);
        }

        static void BuildLocation(Scene scene)
        {
            var location = new GameObject(scene.name).AddComponent<LocationController>();
            var levels = new Transform[LevelNodes];
            for (int i = 0; i < levels.Length; i++)
            {
                levels[i] = SceneWiring.Child<Transform>(location, "LevelNode" + i);
                levels[i].position = new Vector3(0, 0, i * 10);
            }
            SceneWiring.Set(location, "_levelNodesGizmos", levels);
            SceneWiring.Wire(location.gameObject);
        }

        static void BuildEnvironment(Scene scene)
        {
            var environment = new GameObject(scene.name).AddComponent<EnvironmentController>();
            SceneWiring.Child<ParalaxCameraMovement>(environment);
            SceneWiring.Wire(environment.gameObject);
        }
    }
}
