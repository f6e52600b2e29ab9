/*
 * Holds a power type and the list of field positions it affects, both as plain settable properties
 * for IPowerUpAffect.
 */
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.impl.power_up {
    public class PowerUpAffect : IPowerUpAffect {
        public PowerUpAffect () {
        }

        public TypePower power {
            get;
            set;
        }

        public List<PVector2> positions {
            get;
            set;
        }
    }
}
