/*
 * Drives PoolManager with GameObjectPool pools that log an error when a spawn would pass their
 * limit, and that preload over several frames. The first test follows one pool through despawn,
 * early reuse of a pending copy and refusal at the limit. The second test runs the frame loop
 * until both pools have preloaded, then unloads them and checks that spawning stops.
 */
using Common.Managers.Pool.Impl;
using Common.Managers.Pool.Types.Enum;
using UnityEngine;
using Xunit;

namespace Game.Tests.Common
{
    public class PoolTests
    {
        /// <summary>
        /// Every pool here preloads exactly its limit, so a fully preloaded pool holds LimitCount
        /// children under its group transform.
        /// </summary>
        private static GameObjectPool CreatePool(PoolManager manager, string name, int limit, int preloadFrames, float preloadDelay)
        {
            var pool = new GameObjectPool(new GameObject(name).transform);
            pool.Name = name;
            pool.Parent = manager.Transform;
            pool.Grouping = true;
            pool.LimitObjects = true;
            pool.LimitCount = limit;
            pool.LimitStrategy = PoolLimitStrategy.Error;
            pool.PreloadCount = limit;
            pool.PreloadDelay = preloadDelay;
            pool.PreloadOverFrames = true;
            pool.PreloadFrames = preloadFrames;
            pool.PendingTime = 0.5f;
            return pool;
        }

        [Fact]
        public void LimitReusesPendingCopiesThenRefusesWithError()
        {
            Engine.Reset();
            var manager = new GameObject("Pools").AddComponent<PoolManager>();
            // Limit 2: first and second fill it, so the third spawn must take the pending first,
            // and a fourth finds nothing left.
            manager.AddPool(CreatePool(manager, "Tile", 2, 1, 0.0f));

            // The first test runs no frames after the despawn, so the copy is still within its
            // 0.5-second PendingTime.
            var first = manager.Spawn("Tile", null, true);
            manager.Despawn(first);
            Assert.False(first.gameObject.activeSelf);

            // The despawned copy is still pending: a new one is made while under the limit.
            var second = manager.Spawn("Tile", null, true);
            Assert.NotSame(first, second);

            // At the limit the pending copy is taken early; with all copies out, the spawn fails.
            Assert.Same(first, manager.Spawn("Tile", null, true));
            Assert.True(first.gameObject.activeSelf);
            // The log size is taken just before the refused spawn, so only lines written by that
            // spawn can make the count grow.
            int errors = Debug.Lines.Count;
            Assert.Null(manager.Spawn("Tile", null, true));
            Assert.True(Debug.Lines.Count > errors);
        }

        [Fact]
        public void PreloadFillsEveryPoolAfterItsDelayThenCallsBackOnce()
        {
            Engine.Reset();
            var manager = new GameObject("Pools").AddComponent<PoolManager>();
            // Element: 6 copies over 3 frames with no delay. Effect: 2 copies in 1 frame, but only
            // after 0.5 seconds, which is why Time.time is checked below.
            manager.AddPool(CreatePool(manager, "Element", 6, 3, 0.0f));
            manager.AddPool(CreatePool(manager, "Effect", 2, 1, 0.5f));
            int finished = 0;
            manager.SetOnPreloadingFinished(() => finished++);

            manager.Preload();
            Assert.True(manager.IsPreloading);
            // RunUntil gives up after 120 frames and then returns false, so a preload that never
            // ends fails here instead of hanging.
            Assert.True(Engine.RunUntil(() => manager.IsPreloaded, 120));

            // Two pools finished, yet the callback ran only once.
            Assert.Equal(1, finished);
            Assert.False(manager.IsPreloading);
            Assert.True(Time.time >= 0.5f);
            Assert.Equal(6, manager.Transform.Find("Element").childCount);
            Assert.Equal(2, manager.Transform.Find("Effect").childCount);

            manager.Unload();
            Assert.False(manager.IsPreloaded);
            // After Unload the pool spawns nothing and Spawn returns null.
            Assert.Null(manager.Spawn("Element", null, true));
        }
    }
}
