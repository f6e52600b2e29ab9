
namespace Modules.App.Models.Types.Enums
{
    /// <summary>
    /// GiantWorld is 4 and LORVOZAHome is 5, so declaration order does not match numeric order.
    /// </summary>
    public enum EnvironmentType
    {
        None = 0,

        DreamWorld = 1,
        Orphanage = 2,

        London = 3,
        LORVOZAHome = 5,

        GiantWorld = 4, 
     
        Copenhagen = 6,

        LORVOZACavern = 7,
        GiantLore = 8

    }
}
