// The rules engine's test scenes (src/m3core/v3/test/), built in code as the Unity scenes held
// them: one object carrying the test component, whose Start loads a level and runs its probe,
// logging the board. RuleConfigs also runs TestGameCore's config generators, as a developer ran
// them from the editor, writing config*.txt into the working folder.
using System;
using System.Reflection;
using m3core.v3.test;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host.Scenes
{
    public static class CoreTestScenes
    {
        public static readonly Type[] Tests = { typeof(TestGameCore), typeof(TestServiceDeleteMatches), typeof(TestServiceIntellij), typeof(TestServiceIntellijColors) };

        // TestGameCore's generators, in the order of the files the pointer names.
        public static readonly string[] Generators = { "generateConfigMatchShape", "generateConfigMatchStep", "generateConfigBoosters", "generateConfigElements", "generateConfigConnector", "generateConfigPath" };

        public static void Register()
        {
            foreach (var type in Tests)
            {
                var t = type;
                SceneManager.RegisterBuilder(t.Name, scene => new GameObject(t.Name).AddComponent(t));
            }
        }

        static void Load(Type type)
        {
            Register();
            SceneManager.LoadScene(type.Name);
        }

        [Mode(nameof(TestGameCore))] static void StartTestGameCore() => Load(typeof(TestGameCore));
        [Mode(nameof(TestServiceDeleteMatches))] static void StartTestServiceDeleteMatches() => Load(typeof(TestServiceDeleteMatches));
        [Mode(nameof(TestServiceIntellij))] static void StartTestServiceIntellij() => Load(typeof(TestServiceIntellij));
        [Mode(nameof(TestServiceIntellijColors))] static void StartTestServiceIntellijColors() => Load(typeof(TestServiceIntellijColors));

        // TestGameCore, then its generators once its Start has run; the host quits after them.
        [Mode("RuleConfigs")]
        static void StartRuleConfigs()
        {
            Load(typeof(TestGameCore));
            Engine.Post(() =>
            {
                var test = UnityEngine.Object.FindObjectOfType<TestGameCore>();
                foreach (var name in Generators)
                    typeof(TestGameCore).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(test, null);
                Application.Quit();
            });
        }
    }
}
