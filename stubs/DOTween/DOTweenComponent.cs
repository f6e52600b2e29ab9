// Stand-in for DOTween (DG.Tweening): the hidden object whose Update advances the tweens each frame of the engine stand-in.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent _instance;

        internal static void Ensure()
        {
            if (_instance != null)
                return;
            // A new object after the engine stand-in was reset: the tweens of the old run are dropped.
            TweenManager.Clear();
            var go = new GameObject("[DOTween]");
            go.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<DOTweenComponent>();
        }

        private void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }
}
