/*
 * Keeps the CoreLogic and CoreLoop taken from the CoreConfigurator of the given CoreSettings;
 * Initialize copies the two references and Release drops them. Reset is not overridden, so it
 * leaves both in place.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Model.Base;
using m3core.v3.game;

namespace Modules.Game.Core.Model.Core
{
    ///////////////////////////////////////////////////////////////////////
    /// CoreModel holds the rules engine of the running level
    public class CoreModel : ModelBase
    {
        #region Private Fields
        private CoreLogic _coreLogic;
        private CoreLoop  _coreLoop;
        #endregion

        #region Constructor
        public CoreModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public CoreLogic CoreLogic {
            get {
                return _coreLogic;
            }
        }

        public CoreLoop CoreLoop {
            get {
                return _coreLoop;
            }
        }
        #endregion

        #region Public Methods
        public void Initialize(CoreSettings coreSettings) {
            // Release runs first, so if coreSettings or its configurator is null the lines below
            // throw with both fields already null.
            Release();

            // The configurator has already loaded the level; the model only keeps its parts.
            var coreConfigurator = coreSettings.CoreConfigurator;
            _coreLogic = coreConfigurator.core;
            _coreLoop  = coreConfigurator.loop;
        }

        #region Model Lifecyle
        /////////////////
        public override void Release() {
            // Only this model's references are dropped; the configurator's own core and loop
            // fields are not touched.
            _coreLogic = null;
            _coreLoop  = null;
        }
        #endregion
        #endregion
    }
}
