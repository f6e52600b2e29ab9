/*
 * Tracks which power-up is active and whether its use still needs validation. NO_POWER marks the
 * empty state: Reset, and through it Initialize and Release, put it back. HasActivePowerUp is true
 * for any other value.
 */
using m3core.v3.type;
using Modules.Game.Core.Context;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.PowerUp
{
    ///////////////////////////////////////////////////////////////////////
    public class PowerUpModel : ModelBase
    {
        #region Private Fields
        // PowerUp
        private TypePower _activePowerUp;
        
        // Validation
        private bool _needValidate;
        #endregion

        #region Constructor
        public PowerUpModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public TypePower ActivePowerUp {
            get {
                return _activePowerUp;
            }
            set {
                _activePowerUp = value;
            }
        }

        public bool NeedValidate {
            get {
                return _needValidate;
            }
            set {
                _needValidate = value;
            }
        }

        public bool HasActivePowerUp {
            get {
                // Computed, not stored: after Reset ActivePowerUp is NO_POWER, so this reads
                // false, and setting any other TypePower makes it true.
                return _activePowerUp != TypePower.NO_POWER;
            }
        }
        #endregion

        #region Public Methods
        #region Model Lifecyle
        //////////////////////
        public override void Initialize() {
            Release();
        }

        ////////////////
        public override void Reset() {
            // Reset writes NO_POWER explicitly because HasActivePowerUp compares against that
            // value.
            _activePowerUp = TypePower.NO_POWER;

            _needValidate = false;
        }

        /////////////////
        public override void Release() {
            Reset();
        }
        #endregion
        #endregion
    }
}
