// The in-game engine's test scene (src/Modules/Game/Test/Game), built in code as the Unity scene
// held it: camera, stage, touch input, pools, the game bootstrap and the test harness, whose view's
// buttons call the mediator's *Click methods.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Common.Managers.Input;
using Common.Managers.Pool.Impl;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Setup;
using Modules.Game.Test.Game.Controller;
using Modules.Game.Test.Game.Mediator;
using Modules.Game.Test.Game.View;

namespace Host.Scenes
{
    public static class GameTestScene
    {
        public const string Name = "GameTest";

        // The level the harness loads (GameTestContext.LevelNumber, set in the scene's inspector).
        public static int LevelNumber = 1;

        public static void Register() => SceneManager.RegisterBuilder(Name, Build);

        // Host mode: the scene waits on its view's buttons (the tests press them).
        [Mode(Name)]
        public static void Start()
        {
            Register();
            SceneManager.LoadScene(Name);
        }

        static void Build(Scene scene)
        {
            var camera = new GameObject("Camera").AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 10f;
            camera.transform.position = new Vector3(0f, 0f, -10f);

            var stage = new GameObject("Stage").transform;
            var input = new GameObject("Input").AddComponent<EasyTouchInputManager>();
            var pools = new GameObject("Pools").AddComponent<PoolManager>();
            var prefabs = new GameObject("Prefabs").transform;
            var bootstrap = new GameObject("GameBootstrap").AddComponent<GameBootstrap>();

            var harness = new GameObject("GameTest");
            var context = harness.AddComponent<GameTestContext>();
            context.GameBootstrap = bootstrap;
            context.DebugSettings = new DebugSettings { LogEnabled = true };
            context.FieldSettings = new FieldSettings { Stage = stage, TileSize = new Vector2(1f, 1f), TileSpacing = new Vector2(0.05f, 0.05f), BackdropFaceColor = Color.white, BackdropOutlineColor = Color.white, BackdropDimColor = Color.white };
            context.PoolSettings = new PoolSettings { PoolManager = pools };
            context.InputSettings = new InputSettings { InputCamera = camera, InputManager = input };
            context.AssetLibrarySettings = GameAssets.Build(prefabs);
            context.HintsSettings = new HintsSettings { IsEnabled = true, LastActivityDelay = 5f, IntervalTime = 5f };
            context.TutorialHintsSettings = new HintsSettings { IsEnabled = true, LastActivityDelay = 3f, IntervalTime = 3f };
            context.LevelNumber = LevelNumber;

            harness.AddComponent<GameTestController>();
            var mediator = harness.AddComponent<GameTestMediator>();
            var view = new GameObject("GameTestView").AddComponent<GameTestView>();
            // The references the scene file holds: the context, controller and view, and the view's
            // buttons, texts and panels.
            SceneWiring.Fill(harness);
            SceneWiring.Fill(view.gameObject);

            // A button _xButton calls the mediator's XClick, as its onClick was set in the scene
            // (the stop button has none).
            foreach (var field in typeof(GameTestView).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                var name = field.Name.TrimStart('_');
                if (field.FieldType != typeof(Button))
                    continue;
                var click = typeof(GameTestMediator).GetMethod(char.ToUpper(name[0]) + name.Substring(1, name.Length - 1 - "Button".Length) + "Click");
                if (click != null)
                    ((Button)field.GetValue(view)).onClick.AddListener(() => click.Invoke(mediator, null));
            }
        }
    }
}
