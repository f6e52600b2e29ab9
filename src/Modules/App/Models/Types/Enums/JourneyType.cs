
namespace Modules.App.Models.Types.Enums
{
    /// <summary>
    /// The numbers mirror EnvironmentType one for one, including GiantWorld = 4 and LORVOZAHome = 5.
    /// </summary>
    public enum JourneyType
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
