
/*
 * Numbers locations from Orphanage = 1. Members with the same names in EnvironmentType differ:
 * London is 2 here and 3 there.
 */
namespace Modules.App.Models.Types.Enums
{
    public enum LocationType
    {
        None = 0,

        Orphanage = 1,
        London = 2,

        GiantWorld = 3,

        LORVOZAHome = 4,
                
        Copenhagen = 5,

        LORVOZACavern = 6,
        GiantLore = 7
    }
}
