using m3core.v3.cmp;
using m3core.v3.impl;
using m3core.v3.type;

namespace m3core.v3.api
{
    /// <summary>
    /// A booster described by a mask of BTile cells.
    /// </summary>
    public interface IBooster
    {
        TypePower typePower { get; set; }

        TypeField typeField { get; set; }

        PVector2 size { get; set; }

        BTile[,] mask { get; set; }

        bool removeImpact { get; set; }

        TypeBalancePower typeBalance { get; set; }
    }
}
