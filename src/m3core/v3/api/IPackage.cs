using m3core.v3.type;

namespace m3core.v3.api
{
    /// <summary>
    /// One step of change handed to the view; callers cast to Package for the units.
    /// </summary>
    public interface IPackage
    {
        int packageIndex { get; set; }

        TypeContext typeContext { get; set; }

        TypeActionPackage typePackage { get; set; }

        TypePower typePower { get; set; }

        PackageState packageState { get; set; }
    }
}
