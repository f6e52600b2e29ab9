// The seed generator's test scenes (src/m3core/v3/test/TestGenerator.cs, TestGeneratoNT.cs), built
// in code as the Unity scenes held them: the test component beside its queue of seed runs (a thread
// per seed, or a coroutine per seed). Both read config.txt (an SGConfigItem) from the working folder
// and write lv<id>/seeds/<n>.txt, lv<id>/statistics/<n>.txt, trace_log_*.txt and states/<n>/ there;
// each quits when the last seed is written. In its network mode (--backend) it takes the level
// from the admin server and uploads what it makes there instead.
using m3core.v3.game.thread;
using m3core.v3.test;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host.Scenes
{
    public static class SeedGeneratorScenes
    {
        public const string Thread = "TestGenerator";
        public const string Coroutine = "TestGeneratoNT";

        public static void Register()
        {
            SceneManager.RegisterBuilder(Thread, scene =>
            {
                var go = new GameObject(Thread);
                var stack = go.AddComponent<StackThread>();
                var test = go.AddComponent<TestGenerator>();
                test.stackThread = stack;
                // With the backend stand-in running (--backend) the network mode is ticked: the level
                // comes from the admin server, and seeds, statistics and states go to it.
                test.usingApiNetwork = Backend.BackendServer.BaseUrl != null;
                SceneWiring.Fill(go);
            });
            SceneManager.RegisterBuilder(Coroutine, scene =>
            {
                var go = new GameObject(Coroutine);
                var stack = go.AddComponent<StackCoroutine>();
                var test = go.AddComponent<TestGeneratoNT>();
                test.stackCoroutine = stack;
                // Ticked in the scene's inspector so that Start runs the batch from config.txt.
                test.beginTest = true;
                SceneWiring.Fill(go);
            });
        }

        [Mode(Thread)]
        public static void StartThread()
        {
            Register();
            SceneManager.LoadScene(Thread);
        }

        [Mode(Coroutine)]
        public static void StartCoroutine()
        {
            Register();
            SceneManager.LoadScene(Coroutine);
        }
    }
}
