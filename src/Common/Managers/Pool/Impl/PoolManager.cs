using System.Collections;
using System.Collections.Generic;
using Common.Managers.Pool.Types.Delegate;
using UnityEngine;

namespace Common.Managers.Pool.Impl
{
    /// <summary>
    /// Holds the object pools by name, preloads them all together and spawns and despawns their
    /// copies.
    /// </summary>
    public class PoolManager : MonoBehaviour
    {
        #region Fields

        private readonly List<GameObjectPool> _pools = new List<GameObjectPool>();
        private readonly Dictionary<string, GameObjectPool> _poolsByName = new Dictionary<string, GameObjectPool>();

        private PoolCallback _preloadingStartedCallback;
        private PoolCallback _preloadingFinishedCallback;

        private bool _isPreloading;
        private bool _isPreloaded;
        private int _preloadingPoolsCount;

        #endregion

        #region Properties

        public Transform Transform
        {
            get
            {
                return transform;
            }
        }

        public bool IsPreloading
        {
            get
            {
                return _isPreloading;
            }
        }

        public bool IsPreloaded
        {
            get
            {
                return _isPreloaded;
            }
        }

        #endregion

        #region API methods

        /// <summary>
        /// The pool is found by its Name from then on; a name may be used once until Unload.
        /// </summary>
        public void AddPool(GameObjectPool pool)
        {
            _poolsByName.Add(pool.Name, pool);
            _pools.Add(pool);
        }

        public void SetOnPreloadingStarted(PoolCallback callback)
        {
            _preloadingStartedCallback = callback;
        }

        public void SetOnPreloadingFinished(PoolCallback callback)
        {
            _preloadingFinishedCallback = callback;
        }

        /// <summary>
        /// Preloads every pool at once, each after its own delay. The finished callback runs when
        /// the last pool is done, in a later frame unless there is nothing to wait for. A call
        /// while preloading is ignored.
        /// </summary>
        public void Preload()
        {
            if (_isPreloading)
            {
                return;
            }

            _isPreloading = true;
            _isPreloaded = false;

            if (_preloadingStartedCallback != null)
            {
                _preloadingStartedCallback();
            }

            _preloadingPoolsCount = _pools.Count;
            if (_preloadingPoolsCount == 0)
            {
                FinishPreloading();
                return;
            }

            for (int i = 0; i < _pools.Count; i++)
            {
                StartCoroutine(PreloadPool(_pools[i]));
            }
        }

        /// <summary>
        /// Stops preloading, destroys every pool's copies and forgets the pools, so the next
        /// level configures and preloads them again.
        /// </summary>
        public void Unload()
        {
            StopAllCoroutines();

            for (int i = 0; i < _pools.Count; i++)
            {
                _pools[i].Unload();
            }

            _pools.Clear();
            _poolsByName.Clear();

            _preloadingPoolsCount = 0;
            _isPreloading = false;
            _isPreloaded = false;
        }

        /// <summary>
        /// Takes a copy from the named pool, puts it under the parent and activates it. Returns
        /// null when there is no such pool or its limit strategy refuses.
        /// </summary>
        public Transform Spawn(string prefabName, Transform parent, bool worldPositionStays)
        {
            GameObjectPool pool;
            if (prefabName == null || !_poolsByName.TryGetValue(prefabName, out pool))
            {
                Debug.LogError("No pool named '" + prefabName + "'.");
                return null;
            }

            return pool.Spawn(parent, worldPositionStays);
        }

        /// <summary>
        /// Deactivates a spawned copy and gives it back to its pool.
        /// </summary>
        public void Despawn(Transform instance)
        {
            if (instance == null)
            {
                return;
            }

            for (int i = 0; i < _pools.Count; i++)
            {
                if (_pools[i].Despawn(instance))
                {
                    return;
                }
            }

            Debug.LogWarning("'" + instance.name + "' was not spawned by a pool.");
        }

        #endregion

        #region Methods

        private IEnumerator PreloadPool(GameObjectPool pool)
        {
            yield return pool.Preload();

            _preloadingPoolsCount--;
            if (_preloadingPoolsCount == 0)
            {
                FinishPreloading();
            }
        }

        private void FinishPreloading()
        {
            _isPreloading = false;
            _isPreloaded = true;

            if (_preloadingFinishedCallback != null)
            {
                _preloadingFinishedCallback();
            }
        }

        #endregion
    }
}
