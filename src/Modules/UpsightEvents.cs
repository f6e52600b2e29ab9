
/*
 * Names events for a separate analytics set in lowercase snake_case. For example, "level_start"
 * differs from RgAnalyticsEvents.LevelStart ("Level_Start") only in casing.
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
                    public class UpsightEvents
                    {
                        /// <summary>
                        /// Each value is a static readonly string and must be matched exactly as
                        /// written.
                        /// </summary>
                        public static readonly string MainMenu = "main_menu";
                        public static readonly string LevelStart = "level_start";
                        public static readonly string LevelComplete = "level_complete";
                        public static readonly string Store = "store";
                        public static readonly string MoreGames = "more_games";
                        public static readonly string LivesSection = "lives_section";
                    }
                }
            }
        }
    }
}
