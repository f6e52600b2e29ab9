using System.Collections.Generic;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.api
{
    /// <summary>
    /// Base of the boosters: selected lists the positions a booster would hit, activation marks
    /// and returns the boxes it hits.
    /// </summary>
    public abstract class APower
    {
        public TypePower typePower;

        public TypeBalancePower typeBalance;

        /// <summary>
        /// When true the hit elements are marked removeImpact instead of remove.
        /// </summary>
        public bool impactRemove;

        public abstract void init();

        public abstract List<PVector2> selected(ITarget target, IField field, params PVector2[] positions);

        public abstract List<IBox> activation(ITarget target, IField field, params PVector2[] positions);
    }
}
