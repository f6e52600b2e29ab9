using System.Collections.Generic;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.api
{
    /// <summary>
    /// The positions a selected power-up would affect.
    /// </summary>
    public interface IPowerUpAffect
    {
        TypePower power { get; }

        List<PVector2> positions { get; }
    }
}
