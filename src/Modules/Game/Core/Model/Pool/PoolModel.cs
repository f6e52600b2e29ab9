/*
 * Holds the PoolManager taken from PoolSettings and exposes it read-only. Initialize drops any
 * earlier reference before it stores the new one, and Release only clears the reference.
 */
using Common.Managers.Pool.Impl;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.Pool
{
    ///////////////////////////////////////////////////////////////////////
    public class PoolModel : ModelBase
    {
        #region Private Fields
        private PoolManager _poolManager;
        #endregion

        #region Constructor
        public PoolModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public PoolManager PoolManager {
            get {
                return _poolManager;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// poolSettings must not be null; the manager is taken by reference, not created here.
        /// </summary>
        public void Initialize(PoolSettings poolSettings) {
            Release();

            _poolManager = poolSettings.PoolManager;
        }

        #region Model Lifecyle
        /////////////////
        public override void Release() {
            // Only the reference is cleared; the manager itself is not shut down here.
            _poolManager = null;
        }
        #endregion
        #endregion
    }
}
