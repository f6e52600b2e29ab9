using UnityEngine;

namespace Common.Tools.Singleton
{
    /// <summary>
    /// Gives the one scene instance of T through Instance. The instance registers itself on Awake;
    /// before that, Instance looks it up in the loaded scenes.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        #region Fields

        private static T _instance;

        #endregion

        #region Properties

        /// <summary>
        /// Null when no object of type T is loaded.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }

                return _instance;
            }
        }

        #endregion

        #region Unity methods

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = (T)this;
            }
        }

        private void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        #endregion
    }
}
