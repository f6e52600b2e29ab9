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

        // The game from its start: the Preloader scene (the default host mode).
        [Mode("Game", IsDefault = true)]
        public static void Start()
        {
            Register();
            SceneManager.LoadScene(Names.Preloader);
        }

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
            AppWiring.Set(preloader, "_appSettings", new AppSettings { IsCheatsEnabled = IsCheatsEnabled });
        }

        static void BuildApp(Scene scene)
        {
            var root = new GameObject("AppRoot");
            root.AddComponent<AppContext>();
            var appRoot = root.AddComponent<AppRoot>();

            var stateManager = AppWiring.Child<StateManager>(appRoot);
            AppWiring.Child<PreloaderState>(stateManager);
            AppWiring.Child<MenuState>(stateManager);
            AppWiring.Child<LoadingMapState>(stateManager);
            var mapState = AppWiring.Child<MapState>(stateManager);
            AppWiring.Child<LoadingInGameState>(stateManager);
            var inGameState = AppWiring.Child<InGameState>(stateManager);
            AppWiring.Child<Modules.States.Preloader.TestSDKState>(stateManager);
            AppWiring.Child<CheatsState>(stateManager);

            var character = AppWiring.Child<FriendlyGiantCharacter>(appRoot);
            var animator = AppWiring.Child<FriendlyGiantAnimator>(character);
            // The giant's clips (art we lack) call the power-up's apply method at the frame it takes effect.
            var clips = animator.gameObject.AddComponent<Animator>();
            clips.ClipEvents[FriendlyGiantAnimator.FrobscottleTrigger] = (1f, nameof(FriendlyGiantAnimator.EventFrobscottlePowerUpApply));
            clips.ClipEvents[FriendlyGiantAnimator.SnozzcumberTrigger] = (1f, nameof(FriendlyGiantAnimator.EventSnozzcumberPowerUpApply));
            AppWiring.Set(character, "_characterAnimator", animator);
            // The map camera's drag speed and how far a drag may stretch past a chapter's ends, as the saved scene holds them.
            var mapCamera = AppWiring.Child<MapCameraController>(mapState);
            AppWiring.Set(mapCamera, "_moveSpeed", 1f);
            AppWiring.Set(mapCamera, "_springOffset", 2f);
            var goalTrails = AppWiring.Child<GoalTrailSystem>(inGameState);
            AppWiring.Set(inGameState, "_goalTrailSystem", goalTrails.gameObject);

            AppWiring.Child<ScreenManager>(appRoot);
            var input = AppWiring.Child<EasyTouchInputManager>(appRoot);
            var soundManager = AppWiring.Child<SoundManager>(appRoot);
            foreach (var player in new[] { "_sfxPlayer", "_musicPlayer" })
            {
                var soundPlayer = AppWiring.Child<SoundPlayer>(soundManager, player);
                soundPlayer.gameObject.AddComponent<AudioSource>();
                AppWiring.Set(soundManager, player, soundPlayer);
            }
            var pools = AppWiring.Child<PoolManager>(appRoot);
            AppWiring.Child<SpriteProvider>(appRoot);
            AppWiring.Child<ColorProvider>(appRoot);
            AppWiring.Child<NetworkService>(appRoot);
            BuildGame(appRoot, inGameState, pools, input);
            AppWiring.Child<LocalizationManager>(appRoot);

            AppWiring.Fill(root);
        }

        // The in-game engine under GameController: its bootstrap, the stage, the asset libraries (as
        // the GameTest scene builds them) and the in-game state's camera for touch input.
        static void BuildGame(AppRoot appRoot, InGameState inGameState, PoolManager pools, EasyTouchInputManager input)
        {
            var camera = AppWiring.Child<Camera>(inGameState, "GameCamera");
            camera.orthographic = true;
            camera.orthographicSize = 10f;
            camera.transform.position = new Vector3(0f, 0f, -10f);
            AppWiring.Set(inGameState, "_camera", camera);

            var gameController = AppWiring.Child<GameController>(appRoot);
            AppWiring.Child<GameBootstrap>(gameController);
            var stage = AppWiring.Child<Transform>(gameController, "Stage");
            var prefabs = AppWiring.Child<Transform>(gameController, "Prefabs");
            AppWiring.Set(gameController, "_gameConfiguration", new GameConfiguration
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
            AppWiring.Set(uiManager.InGameWindow, "_panelSettings", uiManager.InGamePanelSettings);

            // One progress interval per star.
            SceneWiring.SetArraySize(typeof(Modules.UI.Controls.InGame.Panels.PanelScores), "_starProgressIntervals", 3);
            // Three key slots on a chapter's portal.
            SceneWiring.SetArraySize(typeof(Modules.UI.Controls.Map.Nodes.MapLevelPortalKeys), "_objectEmptyKeys", 3);
            SceneWiring.SetArraySize(typeof(Modules.UI.Controls.Map.Nodes.MapLevelPortalKeys), "_objectActiveKeys", 3);

            // Five friend slots on a level node (MapLevelNodeFriends.MaxFriends).
            SceneWiring.SetArraySize(typeof(Modules.UI.Controls.Map.Nodes.MapLevelNodeFriends), "_nodeFriends", 5);

            // Windows and popups hide themselves when they wake up (UIScreenView.Initialize).
            AppWiring.Fill(uiManager.gameObject);
        }

        static void BuildLocation(Scene scene)
        {
            var location = new GameObject(scene.name).AddComponent<LocationController>();
            var levels = new Transform[LevelNodes];
            for (int i = 0; i < levels.Length; i++)
            {
                levels[i] = AppWiring.Child<Transform>(location, "LevelNode" + i);
                levels[i].position = new Vector3(0, 0, i * 10);
            }
            AppWiring.Set(location, "_levelNodesGizmos", levels);
            // Index 0 is the previous-chapter portal, 1 the next one.
            SceneWiring.SetArraySize(typeof(LocationController), "_portalNodesGizmos", 2);
            SceneWiring.SetArraySize(typeof(LocationController), "_charactersGizmos", 3);
            AppWiring.Fill(location.gameObject);
        }

        static void BuildEnvironment(Scene scene)
        {
            var environment = new GameObject(scene.name).AddComponent<EnvironmentController>();
            AppWiring.Child<ParalaxCameraMovement>(environment);
            AppWiring.Fill(environment.gameObject);
        }
    }
}
