
/*
 * Names Unity scenes as static readonly strings in three groups: the core scenes, the location
 * scenes for each place, and the environment scenes that pair with them. DreamWorldEnvironment has
 * no matching location here. Because the fields are static readonly rather than const, callers
 * read each value at run time instead of compiling it in.
 */
namespace Modules
{
    namespace App
    {
        namespace Models
        {
            namespace Types
            {
                namespace Const
                {
                    public class AppScenes
                    {											
						/// <summary>
						/// Each value must match a scene name exactly, because string comparison is
						/// case-sensitive.
						/// </summary>
						public static readonly string Preloader = "Preloader";
						public static readonly string App = "App";
						public static readonly string UI = "UI";
						
						public static readonly string OrphanageLocation = "OrphanageLocation";
						public static readonly string LondonLocation = "LondonLocation";
						public static readonly string GiantWorldLocation = "GiantWorldLocation";
						public static readonly string LORVOZAHomeLocation = "LORVOZAHomeLocation";
						public static readonly string CopenhagenLocation = "CopenhagenLocation";
						
						/// <summary>
						/// Both of these locations also have entries in the environment list below.
						/// </summary>
						public static readonly string LORVOZACavernLocation = "LORVOZACavernLocation";
						public static readonly string GiantLoreLocation = "GiantLoreLocation";
						
						/// <summary>
						/// Environment names mostly follow the pattern of place plus "Environment",
						/// matching the location list above.
						/// </summary>
						public static readonly string DreamWorldEnvironment = "DreamWorldEnvironment";
						public static readonly string OrphanageEnvironment = "OrphanageEnvironment";
						public static readonly string LondonEnvironment = "LondonEnvironment";
						public static readonly string GiantWorldEnvironment = "GiantWorldEnvironment";
						public static readonly string LORVOZAHomeEnvironment = "LORVOZAHomeEnvironment";
						public static readonly string CopenhagenEnvironment = "CopenhagenEnvironment";
						
						/// <summary>
						/// The field name and the string differ: this field resolves to the scene
						/// "LORVOZACavernEnvironment", not to a "LORVOZADreamCavern" scene.
						/// </summary>
						public static readonly string LORVOZADreamCavernEnvironment = "LORVOZACavernEnvironment";
						public static readonly string GiantLoreEnvironment = "GiantLoreEnvironment";
                    }
                }
            }
        }
    }
}
