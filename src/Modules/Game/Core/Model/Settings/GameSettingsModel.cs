/*
 * Stores the eight settings objects the game starts with (debug, pool, input, asset library,
 * hints, tutorial hints, core and field) and exposes them read-only. The InitializeGameVO overload
 * unpacks a payload into the eight-argument overload, which assigns each field as given. There is
 * no Reset override, and Release sets all eight fields to null. Initialize does not call Release
 * first, but every field is overwritten, so the result is the same.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Data.Objects.VO.Initialize;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.Settings
{
    ///////////////////////////////////////////////////////////////////////
    public class GameSettingsModel : ModelBase
    {
        #region Private Fields
        private DebugSettings      _debugSettings;
        private PoolSettings       _poolSettings;
        private InputSettings      _inputSettings;
        private AssetLibrarySettings _assetLibrarySettings;
        private HintsSettings        _hintsSettings;
        /// <summary>
        /// Same HintsSettings type as _hintsSettings but a separate slot, filled from
        /// payload.TutorialHintsSettings.
        /// </summary>
        private HintsSettings        _tutorialHintsSettings;
        private CoreSettings       _coreSettings;
        private FieldSettings      _fieldSettings;
        #endregion

        #region Constructor
        public GameSettingsModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public DebugSettings DebugSettings {
            get {
                return _debugSettings;
            }
        }

        public PoolSettings PoolSettings {
            get {
                return _poolSettings;
            }
        }

        public InputSettings InputSettings {
            get {
                return _inputSettings;
            }
        }

        public AssetLibrarySettings AssetLibrarySettings {
            get {
                return _assetLibrarySettings;
            }
        }

        public HintsSettings HintsSettings {
            get {
                return _hintsSettings;
            }
        }

        public HintsSettings TutorialHintsSettings {
            get {
                return _tutorialHintsSettings;
            }
        }

        public CoreSettings CoreSettings {
            get {
                return _coreSettings;
            }
        }

        public FieldSettings FieldSettings {
            get {
                return _fieldSettings;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// payload must not be null; its properties are passed in the order the other overload
        /// declares its parameters, so each of the two hint settings lands in its own slot.
        /// </summary>
        public void Initialize(InitializeGameVO payload) {
            Initialize(payload.DebugSettings, payload.PoolSettings, payload.InputSettings, payload.AssetLibrarySettings,
                payload.HintsSettings, payload.TutorialHintsSettings, payload.CoreSettings, payload.FieldSettings);
        }

        public void Initialize(DebugSettings debugSettings,
                                PoolSettings poolSettings,
                                InputSettings inputSettings,
                                AssetLibrarySettings assetLibrarySettings,
                                HintsSettings hintsSettings,
                                HintsSettings tutorialHintsSettings,
                                CoreSettings coreSettings,
                                FieldSettings fieldSettings) {
            // Each argument is stored as given, with no null check, so a missing setting shows up
            // only when the matching property is read.
            _debugSettings      = debugSettings;
            _poolSettings       = poolSettings;
            _inputSettings      = inputSettings;
            _assetLibrarySettings = assetLibrarySettings;
            _hintsSettings        = hintsSettings;
            _tutorialHintsSettings = tutorialHintsSettings;
            _coreSettings       = coreSettings;
            _fieldSettings      = fieldSettings;
        }

        #region Model Lifecyle
        /////////////////
        public override void Release() {
            // Only the references are cleared; the settings objects are not otherwise disposed
            // here.
            _debugSettings      = null;
            _poolSettings       = null;
            _inputSettings      = null;
            _assetLibrarySettings = null;
            _hintsSettings        = null;
            _tutorialHintsSettings = null;
            _coreSettings       = null;
            _fieldSettings      = null;
        }
        #endregion
        #endregion
    }
}
