
/*
 * Collects analytics event names and parameter values as static readonly strings. They cover
 * top-level events, resource and item names, message kinds, work types, level outcomes, tutorial
 * step labels and screen names. Some values are complete event names, while others hold only a
 * fragment with a leading or trailing underscore. Several fields share a value or differ only in
 * casing, so each must be used exactly as written.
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
                    /// <summary>
                    /// Top-level event names mix casing styles: the first two are camelCase, and
                    /// the rest are capitalised words joined by underscores.
                    /// </summary>
                    public class RgAnalyticsEvents
                    {
                        public static readonly string FirstLaunch = "firstLaunch";
                        public static readonly string GameLaunch = "gameLaunch";
                        public static readonly string LevelStart = "Level_Start";
                        public static readonly string LevelRetry = "Level_Retry";
                        public static readonly string LevelResult = "Level_Result";
                        public static readonly string Store = "Store";
                        public static readonly string AssetBuy = "Asset_Buy";
                        public static readonly string Facebook = "Facebook";
                        public static readonly string SocialShare = "Social_Share";
                        public static readonly string WatchAd = "Watch_Ad";
                        /// <summary>
                        /// FTUEN and LevelN end in an underscore, so each holds a stem rather than
                        /// a complete name. FTUEStart and FTUEComlpete below start with an
                        /// underscore.
                        /// </summary>
                        public static readonly string FTUEN = "FTUE_";
                        public static readonly string FreeInitialCoins = "Free_Initial_Coins";

                        public static readonly string LevelN = "Level_";
                        public static readonly string Lives = "Lives";
                        public static readonly string PowerUp = "PowerUp";
                        public static readonly string Moves = "Moves";

                        public static readonly string UnlockChapter = "Unlock_Chapter";
                        public static readonly string UnlockChapterCoins = "Gold_Coins";
                        /// <summary>
                        /// Lowercase "phizzwizards" here differs from Phizzwizards below only in
                        /// its first letter, so the two are distinct strings.
                        /// </summary>
                        public static readonly string UnlockChapterPizzwizards = "phizzwizards";

                        public static readonly string FConnect = "F_Connect";
                        public static readonly string FInvite = "F_Invite";


                        public static readonly string AskForLife = "Ask_For_Life";
                        public static readonly string AskForPhizzwizards = "Ask_For_Phizzwizards";
                        public static readonly string MessageAsk = "Ask";
                        public static readonly string MessageSend = "Send";

                        public static readonly string Phizzwizards = "Phizzwizards";
                        public static readonly string Life = "Life";

                        //Work type
                        public static readonly string Click = "Click";
                        public static readonly string Conversion = "Conversion";
                        public static readonly string Sink = "Sink";
                        public static readonly string Source = "Source";

                        /// <summary>
                        /// Won, Lost and Quit are the outcome values, capitalised like the other
                        /// single-word values.
                        /// </summary>
                        public static readonly string Won = "Won";
                        public static readonly string Lost = "Lost";
                        public static readonly string Quit = "Quit";

                        //FTUE

                        public static readonly string FTUEStart = "_Start";
                        public static readonly string FTUEComlpete = "_Complete";

                        /// <summary>
                        /// The FTUE_n_m fields group step labels by their first number. Groups 1
                        /// and 3 have three steps, and groups 2 and 4 have two.
                        /// </summary>
                        public static readonly string FTUEStep = "Step";

                        public static readonly string FTUE_1_1 = "Swipe_Down_Dream_Jar";
                        public static readonly string FTUE_1_2 = "Create_Booster";
                        public static readonly string FTUE_1_3 = "Clear_horizontal_line";


                        public static readonly string FTUE_2_1 = "Create_Bomb_Booster";
                        public static readonly string FTUE_2_2 = "Match_Bomo_Booster";

                        public static readonly string FTUE_3_1 = "Create_Cluster_Booster";
                        public static readonly string FTUE_3_2 = "Combine_Cluster_Booster";
                        public static readonly string FTUE_3_3 = "Mix_Two_Booster";

                        public static readonly string FTUE_4_1 = "Create_Special_Booster";
                        public static readonly string FTUE_4_2 = "Romove_All_Of_That_Color";


                        /// <summary>
                        /// GoldCoins and UnlockChapterCoins hold the same string, so events that
                        /// use either one cannot be told apart by value.
                        /// </summary>
                        public static readonly string GoldCoins = "Gold_Coins";

                        /// <summary>
                        /// Screen names are single words without underscores.
                        /// </summary>
                        public static readonly string MapScreen = "Map";
                        public static readonly string MenuScreen = "Menu";
                        public static readonly string InGameScreen = "InGame";
                    }
                }
            }
        }
    }
}
