/*
 * A package for applying a power-up, carrying shuffle units. The constructor fixes the package
 * type to POWER_UP and the power to POWER_UP_CASE and starts with an empty unit list; their
 * setters can still change them later.
 */
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.type;

namespace m3core.v3.cmp
{
    /// <summary>
    /// Пакет для применения бустера
    /// </summary>
    public class PackagePowerUpCase : IPackage
    {

        public int packageIndex { get; set; }

        public TypeContext typeContext { get; set; }

        public TypeActionPackage typePackage { get; set; }

        public TypePower typePower { get; set; }

        public PackageState packageState { get; set; }

        public List<ShuffleUnit> units;

        public PackagePowerUpCase()
        {
            typePackage = TypeActionPackage.POWER_UP;
            typePower = TypePower.POWER_UP_CASE;
            units = new List<ShuffleUnit>();
        }
    }
}
