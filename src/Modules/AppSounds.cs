
/*
 * Maps sound identifiers to string keys for audio clips. The keys are grouped as music, match and
 * tile effects, booster appear and activation sounds, booster combinations, obstacle destruction,
 * power-up use, level flow, UI sounds and reactions. Every field is a static readonly string.
 * Several fields hold the same value, so they resolve to the same clip.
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
                    /// Most keys are lower snake_case, but some use other casing, spaces of
                    /// punctuation or parentheses, so each value has to be matched exactly, casing
                    /// and punctuation included.
                    /// </summary>
                    public class AppSounds
                    {
						// Sounds
                        public static readonly string LobbyMusic = "lobby_music";
                        public static readonly string GameMusic = "game_music";
                        public static readonly string MatchIncorrect = "match_incorrect";

                        public static readonly string MatchClick = "match_click";

                        public static readonly string MatchBroken = "match_broken";
                        /// <summary>
                        /// The eight passive match variants differ only in the digit at the end of
                        /// the key, numbered 1 to 8.
                        /// </summary>
                        public static readonly string MatchPassive1 = "match_passive_1";
                        public static readonly string MatchPassive2 = "match_passive_2";
                        public static readonly string MatchPassive3 = "match_passive_3";
                        public static readonly string MatchPassive4 = "match_passive_4";
                        public static readonly string MatchPassive5 = "match_passive_5";
                        public static readonly string MatchPassive6 = "match_passive_6";
                        public static readonly string MatchPassive7 = "match_passive_7";
                        public static readonly string MatchPassive8 = "match_passive_8";

						public static readonly string AppNewElement = "app_new_element";
						public static readonly string MatchFall = "match_fall";
						
						
						/// <summary>
						/// Booster keys use an app_ or act_ prefix. Only the color and cluster
						/// boosters have both, and the cluster booster also has a separate loop
						/// key.
						/// </summary>
						public static readonly string AppBasicBooster = "app_basic_booster";
                        public static readonly string ActLinearBooster = "act_linear_booster";
                        public static readonly string ActTBooster = "act_T_booster";
						public static readonly string AppColorBooster = "app_color_booster";
                        public static readonly string ActColorBooster = "act_color_booster";
                        public static readonly string AppClusterBooster = "app_cluster_booster";
                        public static readonly string ActClusterBooster = "act_cluster_booster";
                        public static readonly string ActClusterBoosterLoop = "act_cluster_booster_loop";

                        /// <summary>
                        /// Combo keys contain plus signs and hyphens, for example
                        /// "combo_linear+t-l_booster", so they must be kept verbatim.
                        /// </summary>
                        public static readonly string ComboLLBooster = "combo_linear+linear_booster";
                        public static readonly string ComboLinearTLBooster = "combo_linear+t-l_booster";
                        public static readonly string CcomboLinearColourBooster = "combo_linear+colour_booster";
                        /// <summary>
                        /// This field holds just the key "combo_linear", with no cluster part.
                        /// </summary>
                        public static readonly string ComboLinearClusterBooster = "combo_linear";
                        public static readonly string ComboBomb = "combo_bomb";
                        public static readonly string ComboTL_TLBooster = "combo_bomb_t-l+t-l_booster";
                        /// <summary>
                        /// This value, like the one for Combo_ColorBombClusterBooster, uses the
                        /// same PascalCase text as its field name rather than snake_case.
                        /// </summary>
                        public static readonly string ComboT_CusterBomb = "ComboT_ClusterBomb";
                        public static readonly string Combo_BombColourColourBooster = "combo_bomb_colour+colour_booster";
                        public static readonly string Combo_ColorBombClusterBooster = "Combo_ColorBombClusterBooster";
                        public static readonly string ComboCluster = "combo_cluster";

                        public static readonly string DestructionBase1 = "destruction_base_1";
                        public static readonly string DestructionBase2 = "destruction_base_2";
                        public static readonly string DestructionBase3 = "destruction_base_3";
                        public static readonly string DestructionStone = "destruction_stone";
                        /// <summary>
                        /// The key is spelled "destrution_locked", and it has to be matched with
                        /// exactly that spelling.
                        /// </summary>
                        public static readonly string DestrutionLocked = "destrution_locked";
                        public static readonly string DestructionMoss = "destruction_moss";
						public static readonly string SpawnMoss = "spawn_moss";
                        /// <summary>
                        /// All three freeze fields hold "destruction_freeze", so every freeze level
                        /// resolves to the same clip.
                        /// </summary>
                        public static readonly string DestructionFreeze1 = "destruction_freeze";
                        public static readonly string DestructionFreeze2 = "destruction_freeze";
                        public static readonly string DestructionFreeze3 = "destruction_freeze";
                        public static readonly string DestructionStopper = "destruction_stopper";

                        public static readonly string ActNet = "act_net";
                        public static readonly string ActTrumpet = "act_trumpet";
                        public static readonly string SelectTileTrumpet = "select_tile_trumpet";
                        public static readonly string ActSnozzcumber = "act_snozzcumber";
                        public static readonly string ActFrobbscottle = "act_frobbscottle";
                        public static readonly string ActCase = "act_case";
						public static readonly string ConfirmationPowerup = "confirmation_powerup";
                        public static readonly string CancelPowerup = "cancel_powerup";
						public static readonly string AppEmoText = "app_emo_text";
                        /// <summary>
                        /// Unlike the neighbouring keys, "shuffle" here and "hint" below have no
                        /// prefix.
                        /// </summary>
                        public static readonly string ShufflingSfx = "shuffle";
                        public static readonly string ButtonStart = "button_start";
                        public static readonly string LoseLevel = "lose_level";
                        public static readonly string WinLevel = "win_level";
						
						public static readonly string WindowBuyMoves = "window_buy_moves";
						public static readonly string SetCollect = "set_collect";
						public static readonly string HintsSfx = "hint";
						
						public static readonly string ClickButton = "click_button"; // UI 1
                        public static readonly string WindowOpen = "window_open"; // UI 2
                        public static readonly string WindowClose = "window_close"; // UI 3
						
						public static readonly string NewLevel = "new_level"; // UI 4
						public static readonly string LocationUnlock = "location_unlock"; // UI 5
						
						/// <summary>
						/// The key ends in "_2", and no other continued-lose key appears in this
						/// class.
						/// </summary>
						public static readonly string LoseLevelContinued = "lose_level_continued_2"; 
						
						/// <summary>
						/// The star keys are numbered 1 to 3, one key per star.
						/// </summary>
						public static readonly string AppStar1 = "app_star_1";
						public static readonly string AppStar2 = "app_star_2";
						public static readonly string AppStar3 = "app_star_3";
						
						public static readonly string WinMelody = "win_melody";
						public static readonly string LoseMelody = "lose_melody";
						
						public static readonly string BuyCoins = "buy_coins";
						
						public static readonly string WalkSound = "walk_sound";
						
						/// <summary>
						/// Emo text keys are numbered 1 to 5 with no underscore before the digit,
						/// unlike the star and passive keys.
						/// </summary>
						public static readonly string EmoText1 = "emo_text1";
                        public static readonly string EmoText2 = "emo_text2";
                        public static readonly string EmoText3 = "emo_text3";
                        public static readonly string EmoText4 = "emo_text4";
                        public static readonly string EmoText5 = "emo_text5";
						
						public static readonly string Joy1Sfx = "joy1";
                        /// <summary>
                        /// The key includes the parentheses and the text inside them, so it must be
                        /// written exactly as shown.
                        /// </summary>
                        public static readonly string Joy5Sfx = "joy5(blastReaction2)";
                        /// <summary>
                        /// "Snozzcumber" is a separate key from ActSnozzcumber's "act_snozzcumber",
                        /// and it differs in casing as well.
                        /// </summary>
                        public static readonly string SnozzcumberSfx = "Snozzcumber";
                        public static readonly string Waiting4Sfx = "waiting4";
						/// <summary>
						/// Holds the same key as ClickButton, so the cross button resolves to the
						/// generic click clip.
						/// </summary>
						public static readonly string CrossButtonClickSfx = "click_button";
						
                    }
                }
            }
        }
    }
}
