using System.Collections;
using System.Collections.Generic;
using Common.Managers.Pool.Types.Enum;
using UnityEngine;

namespace Common.Managers.Pool.Impl
{
    /// <summary>
    /// Copies of one prefab. Idle copies are inactive and wait under the pool's group (or the
    /// parent when grouping is off). A despawned copy is pending for PendingTime seconds: spawns
    /// take settled copies first and new ones while under the limit, and a pending copy only when
    /// the limit is reached. The pool is registered with and driven by the PoolManager.
    /// </summary>
    public class GameObjectPool
    {
        #region Nested types

        private struct IdleObject
        {
            public Transform Instance;
            public float ReadyTime;
        }

        #endregion

        #region Fields

        private readonly Transform _prefab;
        private Transform _group;

        private readonly List<Transform> _instances = new List<Transform>();
        private readonly HashSet<Transform> _spawned = new HashSet<Transform>();
        private readonly Queue<IdleObject> _idle = new Queue<IdleObject>();

        #endregion

        #region Properties

        public string Name { get; set; }

        public Transform Parent { get; set; }
        public bool Grouping { get; set; }

        public bool LimitObjects { get; set; }
        public int LimitCount { get; set; }
        public PoolLimitStrategy LimitStrategy { get; set; }

        public int PreloadCount { get; set; }
        public float PreloadDelay { get; set; }
        public bool PreloadOverFrames { get; set; }
        public int PreloadFrames { get; set; }

        public float PendingTime { get; set; }

        #endregion

        #region Constructs

        public GameObjectPool(Transform prefab)
        {
            _prefab = prefab;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Returns null when the limit strategy refuses the spawn.
        /// </summary>
        internal Transform Spawn(Transform parent, bool worldPositionStays)
        {
            Transform instance;
            if (_idle.Count > 0 && _idle.Peek().ReadyTime <= Time.time)
            {
                instance = _idle.Dequeue().Instance;
            }
            else if (!LimitObjects || _instances.Count < LimitCount)
            {
                instance = CreateInstance();
            }
            else if (_idle.Count > 0)
            {
                instance = _idle.Dequeue().Instance;
            }
            else
            {
                if (LimitStrategy == PoolLimitStrategy.Error)
                {
                    Debug.LogError("Pool '" + Name + "' has all its " + LimitCount + " objects in use.");
                }
                return null;
            }

            _spawned.Add(instance);
            instance.SetParent(parent, worldPositionStays);
            instance.gameObject.SetActive(true);
            return instance;
        }

        /// <summary>
        /// False when the instance is not one of this pool's spawned copies.
        /// </summary>
        internal bool Despawn(Transform instance)
        {
            if (!_spawned.Remove(instance))
            {
                return false;
            }

            AddIdle(instance, Time.time + PendingTime);
            return true;
        }

        /// <summary>
        /// After PreloadDelay, creates copies until the pool holds PreloadCount (never more than
        /// the limit), spread over PreloadFrames frames when PreloadOverFrames is on.
        /// </summary>
        internal IEnumerator Preload()
        {
            if (PreloadDelay > 0.0f)
            {
                yield return new WaitForSeconds(PreloadDelay);
            }

            int count = LimitObjects ? Mathf.Min(PreloadCount, LimitCount) : PreloadCount;
            int countPerFrame = count;
            if (PreloadOverFrames && PreloadFrames > 1)
            {
                countPerFrame = Mathf.CeilToInt(count / (float)PreloadFrames);
            }

            while (_instances.Count < count)
            {
                for (int i = 0; i < countPerFrame && _instances.Count < count; i++)
                {
                    AddIdle(CreateInstance(), Time.time);
                }

                if (_instances.Count < count)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Destroys every copy, spawned or idle, and the group.
        /// </summary>
        internal void Unload()
        {
            for (int i = 0; i < _instances.Count; i++)
            {
                Transform instance = _instances[i];
                if (instance != null)
                {
                    Object.Destroy(instance.gameObject);
                }
            }

            _instances.Clear();
            _spawned.Clear();
            _idle.Clear();

            if (Grouping && _group != null)
            {
                Object.Destroy(_group.gameObject);
            }
            _group = null;
        }

        #endregion

        #region Methods

        private Transform CreateInstance()
        {
            Transform instance = Object.Instantiate(_prefab);
            instance.gameObject.SetActive(false);
            instance.SetParent(GetGroup(), false);
            _instances.Add(instance);
            return instance;
        }

        private void AddIdle(Transform instance, float readyTime)
        {
            instance.gameObject.SetActive(false);
            instance.SetParent(GetGroup(), false);

            IdleObject idleObject;
            idleObject.Instance = instance;
            idleObject.ReadyTime = readyTime;
            _idle.Enqueue(idleObject);
        }

        private Transform GetGroup()
        {
            if (!Grouping)
            {
                return Parent;
            }

            if (_group == null)
            {
                _group = new GameObject(Name).transform;
                _group.SetParent(Parent, false);
            }

            return _group;
        }

        #endregion
    }
}
