using UnityEngine;

namespace Common.Tools.Behaviour
{
    /// <summary>
    /// MonoBehaviour that caches its transform and game object. Subclasses set up in Initialize,
    /// which runs on Awake, and tear down in Release, which runs on OnDestroy; each override calls
    /// the base method.
    /// </summary>
    public class CachedBehaviour : MonoBehaviour
    {
        #region Fields

        protected Transform _cachedTransform;
        protected GameObject _cachedGameObject;

        #endregion

        #region API methods

        /// <summary>
        /// Also works before Awake, for objects that have never been active.
        /// </summary>
        public Transform GetCachedTransform()
        {
            if (ReferenceEquals(_cachedTransform, null))
            {
                _cachedTransform = transform;
            }

            return _cachedTransform;
        }

        public GameObject GetCachedObject()
        {
            if (ReferenceEquals(_cachedGameObject, null))
            {
                _cachedGameObject = gameObject;
            }

            return _cachedGameObject;
        }

        #endregion

        #region Methods

        protected virtual void Initialize()
        {
            _cachedTransform = transform;
            _cachedGameObject = gameObject;
        }

        protected virtual void Release()
        {
            _cachedTransform = null;
            _cachedGameObject = null;
        }

        #endregion

        #region Unity methods

        private void Awake()
        {
            Initialize();
        }

        private void OnDestroy()
        {
            Release();
        }

        #endregion
    }
}
