// The effect preview scenes of the loose scripts CrashTest and hv_crash_test, built in code as the
// Unity scenes held them: the script on a placeholder object with its placeholder pieces (a unit
// and its crash; three gems, each a sprite with a crash particle system below it). No art.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host.Scenes
{
    public static class EffectPreviewScenes
    {
        public const string Crash = "CrashTest";
        public const string HvCrash = "hv_crash_test";

        public static void Register()
        {
            SceneManager.RegisterBuilder(Crash, scene =>
            {
                var test = new GameObject(Crash).AddComponent<CrashTest>();
                SceneWiring.Fill(test.gameObject);
            });
            SceneManager.RegisterBuilder(HvCrash, scene =>
            {
                var test = new GameObject(HvCrash).AddComponent<hv_crash_test>();
                test.objs = new GameObject[3];
                for (int i = 0; i < test.objs.Length; i++)
                {
                    var gem = new GameObject("gem" + i);
                    gem.transform.SetParent(test.transform, false);
                    gem.AddComponent<SpriteRenderer>();
                    var crash = new GameObject("crash");
                    crash.transform.SetParent(gem.transform, false);
                    crash.AddComponent<ParticleSystem>();
                    test.objs[i] = gem;
                }
            });
        }

        [Mode(Crash)]
        static void StartCrash()
        {
            Register();
            SceneManager.LoadScene(Crash);
        }

        [Mode(HvCrash)]
        static void StartHvCrash()
        {
            Register();
            SceneManager.LoadScene(HvCrash);
        }
    }
}
