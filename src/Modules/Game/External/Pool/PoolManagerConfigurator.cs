/*
 * Builds the object pools a level needs and starts preloading them. Configure reads the level
 * description from the core loop held in CoreSettings, registers one pool per prefab key with
 * sizes derived from that level's counts, hands the stored start and finish callbacks to the
 * shared PoolManager and then calls Preload. The callbacks must be set before Configure, because
 * it reads them only at that moment. Every pool preloads up to its own limit, parents its objects
 * under the PoolManager's transform and uses the Error limit strategy.
 */
using Common.Managers.Pool.Impl;
using Common.Managers.Pool.Types.Delegate;
using Common.Managers.Pool.Types.Enum;
using Modules.Game.Core.Data.Objects.Library;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Data.Types.Const.Assets;
using m3core.v3.cmp;
using m3core.v3.game;

namespace Modules.Game.External.Pool
{
    /// <summary>
    /// Holds only references and callbacks; the PoolManager and the prefab library it fills and
    /// reads come from the settings objects passed in.
    /// </summary>
    public class PoolManagerConfigurator
    {
        #region Fields

        private CoreSettings _coreSettings;
        private PoolSettings _poolSettings;
        private AssetLibrarySettings _assetLibrarySettings;

        /// <summary>
        /// Both callbacks stay null until their setters run; Configure passes them to the
        /// PoolManager exactly as they are when it runs.
        /// </summary>
        private PoolCallback _poolPreloadingStartedCallback;
        private PoolCallback _poolPreloadingFinishedCallback;

        #endregion

        #region Constructs

        /// <summary>
        /// Only stores the three settings objects; nothing is read from them until Configure, so
        /// their contents may still be set after construction as long as that happens before
        /// Configure.
        /// </summary>
        public PoolManagerConfigurator(CoreSettings coreSettings, PoolSettings poolSettings, AssetLibrarySettings assetLibrarySettings)
        {
            _coreSettings = coreSettings;
            _poolSettings = poolSettings;
            _assetLibrarySettings = assetLibrarySettings;
        }

        #endregion

        #region API methods
        
        /// <summary>
        /// Replaces any earlier callback; calling this after Configure does not change the callback
        /// the PoolManager already received.
        /// </summary>
        public void SetOnPoolPreloadingStarted(PoolCallback callback)
        {
            _poolPreloadingStartedCallback = callback;
        }

        public void SetOnPoolPreloadingFinished(PoolCallback callback)
        {
            _poolPreloadingFinishedCallback = callback;
        }

        /// <summary>
        /// Pools are added before the callbacks are attached and before Preload, so the preload
        /// started here covers every pool registered below.
        /// </summary>
        public void Configure()
        {
            CoreConfigurator coreConfigurator = _coreSettings.CoreConfigurator;
            CoreLoop coreLoop = coreConfigurator.loop;
            // The level must already be loaded into the core configurator, since every
            // level-dependent pool size below is taken from this description.
            LevelDescription levelDescription = coreLoop.getLevelDescription();

            AddObjectPools(levelDescription);

            PoolManager poolManager = _poolSettings.PoolManager;
            poolManager.SetOnPreloadingStarted(_poolPreloadingStartedCallback);
            poolManager.SetOnPreloadingFinished(_poolPreloadingFinishedCallback);
            poolManager.Preload();
        }

        #endregion
        
        #region Methods

        /// <summary>
        /// Sizes derive from numberTiles: altNumberTiles is half of it with integer division,
        /// elements are twice it and sprites four times it, so 81 tiles give 40, 162 and 324, and a
        /// single tile gives 0, 2 and 4.
        /// </summary>
        private void AddObjectPools(LevelDescription levelDescription)
        {
            int numberTiles = levelDescription.numberTiles;
            int altNumberTiles = numberTiles / 2;
            int numberElements = numberTiles * 2;
            int numberSprites = numberTiles * 4;
            
            // The 60 in defaultPoolLimitPreloadCount goes into AddObjectPool's preloadFrames
            // argument, so those pools spread their preload over 60 frames, while the backdrop
            // pools, given defaultPoolPreloadFrames, preload in one frame; only the act pools
            // below use the 0.5 delay.
            const int defaultPoolPreloadFrames = 1;
            const int defaultPoolLimitPreloadCount = 60;
            const float defaultPoolPreloadDelay = 0.0f;
            const float actPoolPreloadDelay = 0.5f;
            
            // Containers and element views get two per tile, sprites four per tile, and tile views
            // one per tile.
            AddObjectPool(PrefabLibrary.Container, numberElements,
                defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);
            
            AddObjectPool(PrefabLibrary.Sprite, numberSprites,
                defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.TileView, numberTiles,
                defaultPoolLimitPreloadCount, defaultPoolPreloadDelay); 
            
            AddObjectPool(PrefabLibrary.ElementView, numberElements,
                defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);

            // Each backdrop piece from here to BackdropCenter gets a pool of exactly one object,
            // preloaded over a single frame with no delay.
            AddObjectPool(PrefabLibrary.BackdropFace, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutline, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);
            
            AddObjectPool(PrefabLibrary.BackdropDim, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);
            
            AddObjectPool(PrefabLibrary.BackdropFaceBorderRBT, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceBorderBLR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceBorderBRL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceBorderLBT, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceBorderLTB, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceBorderRTB, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceBorderTLR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceBorderTRL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceCornerEmptyBL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceCornerEmptyBR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceCornerEmptyTL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceCornerEmptyTR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceCornerFillBL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceCornerFillBR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceCornerFillTL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceCornerFillTR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceInnerBL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceInnerBR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropFaceInnerTL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);
            
            AddObjectPool(PrefabLibrary.BackdropFaceInnerTR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);
            
            AddObjectPool(PrefabLibrary.BackdropOutlineBorderRBT, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineBorderBLR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineBorderBRL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineBorderLBT, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineBorderLTB, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineBorderRTB, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineBorderTLR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineBorderTRL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineCornerEmptyBL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineCornerEmptyBR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineCornerEmptyTL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineCornerEmptyTR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineCornerFillBL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineCornerFillBR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineCornerFillTL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineCornerFillTR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineInnerBL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineInnerBR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropOutlineInnerTL, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);
            
            AddObjectPool(PrefabLibrary.BackdropOutlineInnerTR, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);

            AddObjectPool(PrefabLibrary.BackdropCenter, 1,
                defaultPoolPreloadFrames, defaultPoolPreloadDelay);
            
            // One jar crash per tile, registered for every level, unlike the feature pools that
            // follow.
            AddObjectPool(PrefabLibrary.JarCrash, numberTiles,
                defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);
            
            int numberGrabs = levelDescription.numberGrabs;
            // Pools for optional features are registered only when the level has at least one such
            // item, so a zero count adds no pool at all; for example 3 grabs give a BottomRow pool
            // of 6.
            if (numberGrabs > 0)
            {
                int count = numberGrabs * 2;
                AddObjectPool(PrefabLibrary.BottomRow, count, defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);
            }

            // numberSubstrate is read at indices 0, 1 and 2, one per Base crash pool, so the array
            // needs at least three entries; a zero entry skips only its own pool.
            int[] numberSubstrate = levelDescription.numberSubstrate;

            if (numberSubstrate[0] > 0)
            {
                AddObjectPool(PrefabLibrary.Base1Crash, numberSubstrate[0],
                    defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);
            }

            if (numberSubstrate[1] > 0)
            {
                AddObjectPool(PrefabLibrary.Base2Crash, numberSubstrate[1],
                    defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);
            }

            if (numberSubstrate[2] > 0)
            {
                AddObjectPool(PrefabLibrary.Base3Crash, numberSubstrate[2],
                    defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);
            }

            // Stone, stopper, lock and portal pools are each sized one to one from their level
            // count.
            int numberStone = levelDescription.numberStone;
            if (numberStone > 0)
            {
                AddObjectPool(PrefabLibrary.StoneCrash, numberStone,
                    defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);
            }

            int numberStopper = levelDescription.numberStopper;
            if (numberStopper > 0)
            {
                AddObjectPool(PrefabLibrary.StopperCrash, numberStopper,
                    defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);
            }

            int numberLocked = levelDescription.numberLocked;
            if (numberLocked > 0)
            {
                AddObjectPool(PrefabLibrary.LockCrash, numberLocked,
                    defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);
            }

            int numberPortals = levelDescription.numberPortals;
            if (numberPortals > 0)
            {
                AddObjectPool(PrefabLibrary.Portal, numberPortals,
                    defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);
            }
            
            int[] numberPlague = levelDescription.numberPlague;

            // Only index 1 of numberPlague is read, so the array needs at least two entries; that
            // one count sizes both the crash and the spawn pool.
            int numberPlague2 = numberPlague[1];
            if (numberPlague2 > 0)
            {
                AddObjectPool(PrefabLibrary.PlagueCrash, numberPlague2,
                    defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);
                
                AddObjectPool(PrefabLibrary.PlagueSpawn, numberPlague2,
                    defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);
            }

            // numberSand is read like numberSubstrate, indices 0 to 2 feeding the three Freeze
            // crash pools, so it also needs three entries.
            int[] numberSand = levelDescription.numberSand;

            if (numberSand[0] > 0)
            {
                AddObjectPool(PrefabLibrary.Freeze1Crash, numberSand[0],
                    defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);
            }

            if (numberSand[1] > 0)
            {
                AddObjectPool(PrefabLibrary.Freeze2Crash, numberSand[1],
                    defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);
            }

            if (numberSand[2] > 0)
            {
                AddObjectPool(PrefabLibrary.Freeze3Crash, numberSand[2],
                    defaultPoolLimitPreloadCount, defaultPoolPreloadDelay);
            }
            
            // Act pools
            
            int hvbBoosterPivotCount = altNumberTiles;
            // Act pools use the 0.5 preload delay instead of 0; the six booster pools each get
            // half the tile count, e.g. 40 for 81 tiles.
            AddObjectPool(PrefabLibrary.HVBBoosterAppFlash, hvbBoosterPivotCount, 
                defaultPoolLimitPreloadCount, actPoolPreloadDelay);
            
            int cBoosterPivotCount = altNumberTiles;
            AddObjectPool(PrefabLibrary.CBoosterAppFlash, cBoosterPivotCount, 
                defaultPoolLimitPreloadCount, actPoolPreloadDelay);
            
            int sBoosterPivotCount = altNumberTiles;
            AddObjectPool(PrefabLibrary.SBoosterAppFlash, sBoosterPivotCount, 
                defaultPoolLimitPreloadCount, actPoolPreloadDelay);
            
            int hvbBoosterRayCount = altNumberTiles;
            AddObjectPool(PrefabLibrary.HVBoosterActRay, hvbBoosterRayCount, 
                defaultPoolLimitPreloadCount, actPoolPreloadDelay);

            int bBoosterExplosionCount = altNumberTiles;
            AddObjectPool(PrefabLibrary.BBoosterActExplosion, bBoosterExplosionCount, 
                defaultPoolLimitPreloadCount, actPoolPreloadDelay);

            int sBoosterSwirlCount = altNumberTiles;
            AddObjectPool(PrefabLibrary.SBoosterActSwirl, sBoosterSwirlCount, 
                defaultPoolLimitPreloadCount, actPoolPreloadDelay);

            // From here on the counts are fixed and independent of the level, except ScoresText,
            // which follows numberTiles.
            int ssComboSwirlCount = 1;
            AddObjectPool(PrefabLibrary.SSComboActSwirl, ssComboSwirlCount, 
                defaultPoolLimitPreloadCount, actPoolPreloadDelay);

            int src300FrobscottleBubbleCount = 3;
            AddObjectPool(PrefabLibrary.FrobscottleBubble, src300FrobscottleBubbleCount, 
                defaultPoolLimitPreloadCount, actPoolPreloadDelay);

            int src300SnozzcumberSplashCount = 27;
            AddObjectPool(PrefabLibrary.SnozzcumberSplash, src300SnozzcumberSplashCount, 
                defaultPoolLimitPreloadCount, actPoolPreloadDelay);

            int lorvozaCaseCount = 1;
            AddObjectPool(PrefabLibrary.LORVOZACase, lorvozaCaseCount, 
                defaultPoolLimitPreloadCount, actPoolPreloadDelay);

            int lorvozaNetCount = 1;
            AddObjectPool(PrefabLibrary.LORVOZANet, lorvozaNetCount, 
                defaultPoolLimitPreloadCount, actPoolPreloadDelay);

            int lorvozaTrumpetCount = 1;
            AddObjectPool(PrefabLibrary.LORVOZATrumpet, lorvozaTrumpetCount, 
                defaultPoolLimitPreloadCount, actPoolPreloadDelay);

            // One score text per tile, e.g. 81 for an 81-tile level.
            int finishScoresCount = numberTiles;
            AddObjectPool(PrefabLibrary.ScoresText, finishScoresCount, 
                defaultPoolLimitPreloadCount, actPoolPreloadDelay);

            int hintDreamCount = 10;
            AddObjectPool(PrefabLibrary.HintDream, hintDreamCount, 
                defaultPoolLimitPreloadCount, actPoolPreloadDelay);

            int hintTutorialLockedPointerCount = 2;
            AddObjectPool(PrefabLibrary.TutorialPointer, hintTutorialLockedPointerCount, 
                defaultPoolLimitPreloadCount, actPoolPreloadDelay);
        }

        /// <summary>
        /// Looks the prefab up by its key and reuses that key as the pool name, then registers the
        /// pool with the shared PoolManager; limitCount is passed both as the cap and as the
        /// preload count, so each pool preloads up to its limit.
        /// </summary>
        private void AddObjectPool(string prefabKey, int limitCount, int preloadFrames, float preloadDelay)
        {
            PrefabAssetLibrary prefabAssetLibrary = _assetLibrarySettings.PrefabAssetLibrary;
            UnityEngine.Transform prefab = prefabAssetLibrary.GetPrefab(prefabKey);

            PoolManager poolManager = _poolSettings.PoolManager;

            // Fixed choices for every pool: parent is the PoolManager's transform, grouping and
            // object limiting are on, Error is the limit strategy, preloading is spread over
            // frames, and the pending time is 0.5.
            GameObjectPool objectPool = CreateObjectPool(prefabKey, prefab, poolManager.Transform, true, true,
                limitCount, PoolLimitStrategy.Error, limitCount, preloadDelay,
                true, preloadFrames, 0.5f);

            // Registration must happen before Configure calls Preload for this pool to be part of
            // that preload.
            poolManager.AddPool(objectPool);
        }

        /// <summary>
        /// Copies each argument onto a new GameObjectPool and returns it without registering it;
        /// AddObjectPool does the registering.
        /// </summary>
        private GameObjectPool CreateObjectPool(string name, UnityEngine.Transform prefab, UnityEngine.Transform parent, bool grouping, 
            bool limitObjects, int limitCount, PoolLimitStrategy limitStrategy, 
            int preloadCount, float preloadDelay, bool preloadOverFrames, int preloadFrames, float pendingTime)
        {
            GameObjectPool pool = new GameObjectPool(prefab);
            pool.Name = name;
            
            pool.Parent = parent;
            pool.Grouping = grouping;
            
            pool.LimitObjects = limitObjects;
            pool.LimitCount = limitCount;
            pool.LimitStrategy = limitStrategy;
            
            pool.PreloadCount = preloadCount;
            pool.PreloadDelay = preloadDelay;
            pool.PreloadOverFrames = preloadOverFrames;
            pool.PreloadFrames = preloadFrames;
            
            pool.PendingTime = pendingTime;

            return pool;
        }
        
        #endregion
    }
}
