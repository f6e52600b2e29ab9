/*
 * Holds the string keys for user-facing text as public static readonly fields of one class. The
 * fields are grouped by the window or feature named in the comment above each group. Two composite
 * format templates with numbered placeholders are included alongside the fixed keys. Callers read
 * the fields directly: nothing here looks text up or checks that a key exists. The only method,
 * GetBoosterHintKey, maps a TypePower value onto one of the BoosterHint fields and returns an
 * empty string for any value it does not list.
 */
namespace Modules.App.Models.Types.Const
{
    /// <summary>
    /// The class is declared non-static, but every member is static, so instances carry nothing.
    /// The fields are static readonly rather than const, so callers read their values at run time
    /// and other assemblies do not inline them at compile time. For the same reason, none of them
    /// can be used as a switch case label or an attribute argument.
    /// </summary>
    public class AppLocalisation
    {
        /// <summary>
        /// Composite format template with two placeholders. For example,
        /// string.Format(TutorialHintTemplate, 3, 2) gives "tl3_2". Each argument is inserted
        /// through its ToString, so the key depends only on what the caller passes.
        /// </summary>
        public static readonly string TutorialHintTemplate = "tl{0}_{1}";
        /// <summary>
        /// One-placeholder template: string.Format(LoadingHintTemplate, 4) gives "ld_hint4". The
        /// set of keys it can produce is bounded only by the indices callers supply.
        /// </summary>
        public static readonly string LoadingHintTemplate = "ld_hint{0}";

        // CommonScreen
        public static readonly string Loading = "ld_loading";
        /// <summary>
        /// Keys need not share a prefix with their neighbours. This one sits in the same group as
        /// Loading but starts differently, so search by field name rather than by prefix.
        /// </summary>
        public static readonly string Downloading = "bd_text";

        // MenuWindow
        public static readonly string MenuWindowPlay = "lb_button1";
        /// <summary>
        /// Connect and Logout differ only in the final suffix of the same lb_button2 stem. Giving
        /// them one value would make both fields return the same key.
        /// </summary>
        public static readonly string MenuWindowConnect = "lb_button2_1";
        public static readonly string MenuWindowLogout = "lb_button2_2";

        // LivesPanel
        public static readonly string LivesPanelFull = "mp_lives";

        // LivesPopupWindow
        public static readonly string LivesPopupTitle = "lvp_title";
        /// <summary>
        /// Declaration order does not follow the key numbering. RefillLives below holds button1
        /// while AskFriends holds button2, so match fields by name, not by position.
        /// </summary>
        public static readonly string LivesPopupDescriptionFullLives = "lvp_text";
        public static readonly string LivesPopupAskFriends = "lvp_button2";
        public static readonly string LivesPopupTimer = "lvp_time";
        public static readonly string LivesPopupDescriptionAsk1 = "lvp_ask1";
        public static readonly string LivesPopupDescriptionAsk2 = "lvp_ask2";
        public static readonly string LivesPopupRefillLives = "lvp_button1";

        // ShopPopupWindow
        public static readonly string ShopPopupTitle = "bk_title";
        /// <summary>
        /// Every key in this group starts with bk_. Only this one carries a trailing digit, so it
        /// cannot be derived from the field name alone.
        /// </summary>
        public static readonly string ShopPopupOfferBonus = "bk_offer_bonus2";
        public static readonly string ShopPopupMostPopular = "bk_mostpop";
        public static readonly string ShopPopupBestValue = "bk_bestval";
        public static readonly string ShopPopupDiscount = "bk_discount";
        public static readonly string ShopPopupSpecialOffer = "bk_spoffer";
        public static readonly string ShopPopupVideo = "bk_video";
        public static readonly string ShopPopupHurry = "bk_hurry";
        public static readonly string ShopPopupNew = "bk_new";

        // AskFriendPopupWindow
        public static readonly string AskFriendsPopupTitle = "sg_title";
        /// <summary>
        /// This group, the AskLives group and the AskPhizzwizard group use the same tab1, tab2,
        /// select and button suffixes under different prefixes. Each field here therefore has a
        /// counterpart, differing only in its window prefix, in the two groups below.
        /// </summary>
        public static readonly string AskFriendsPopupAllFriends = "sg_tab1";
        public static readonly string AskFriendsPopupLORVOZAFriends = "sg_tab2";
        public static readonly string AskFriendsPopupSelectAll = "sg_select";
        public static readonly string AskFriendsPopupSend = "sg_button";

        // AskLivesPopupWindow
        public static readonly string AskLivesPopupTitle = "al_title";
        public static readonly string AskLivesPopupAllFriends = "al_tab1";
        public static readonly string AskLivesPopupLORVOZAFriends = "al_tab2";
        public static readonly string AskLivesPopupSelectAll = "al_select";
        public static readonly string AskLivesPopupSend = "al_button";

        // AskPhizzwizardPopupWindow
        public static readonly string AskPhizzwizardPopupTitle = "ah_title";
        public static readonly string AskPhizzwizardPopupAllFriends = "ah_tab1";
        public static readonly string AskPhizzwizardPopupLORVOZAFriends = "ah_tab2";
        public static readonly string AskPhizzwizardPopupSelectAll = "ah_select";
        public static readonly string AskPhizzwizardPopupSend = "ah_button";

		// LocationUnlockedWindow
		public static readonly string LocationUnlockedPopupNewLocation = "lup_title";
		/// <summary>
		/// Each key in this group starts with lup_, and its suffix is a shortened form of the field
		/// name rather than a copy of it.
		/// </summary>
		public static readonly string LocationUnlockedPopupCongratulations = "lup_congrat";
		public static readonly string LocationUnlockedPopupAllPhizzwizards = "lup_phizz";
		public static readonly string LocationUnlockedPopupContinue = "lup_continue";

		// MessagesPopupWindow
		public static readonly string MessagesPopupTitle = "ms_title";
		/// <summary>
		/// Each field's suffix mirrors its key's suffix: MessagesPopupKeyAsk_2_1 holds
		/// "ms_key_ask_2_1". The field can be found from the key and the key from the field.
		/// </summary>
		public static readonly string MessagesPopupKeyAsk_1 = "ms_key_ask_1";
		public static readonly string MessagesPopupKeyAsk_2_1 = "ms_key_ask_2_1";
		public static readonly string MessagesPopupKeyAsk_2_2 = "ms_key_ask_2_2";
		public static readonly string MessagesPopupKeySent_1 = "ms_key_sent_1"; 
		public static readonly string MessagesPopupKeySent_2_1 = "ms_key_sent_2_1";
		public static readonly string MessagesPopupKeySent_2_2 = "ms_key_sent_2_2";

		/// <summary>
		/// Unlike the key-message group above, the life ask keys end in a plain _2 with no
		/// _2_1/_2_2 split. This group therefore declares one field fewer than the key group.
		/// </summary>
		public static readonly string MessagesPopupLifeAsk_1 = "ms_life_ask_1";
		public static readonly string MessagesPopupLifeAsk_2 = "ms_life_ask_2";
		public static readonly string MessagesPopupLifeSent_1 = "ms_life_sent_1";
		public static readonly string MessagesPopupLifeSent_2_1 = "ms_life_sent_2_1";
		public static readonly string MessagesPopupLifeSent_2_2 = "ms_life_sent_2_2";

		/// <summary>
		/// The three button keys are numbered 1 to 3 in declaration order, so here position and key
		/// number agree.
		/// </summary>
		public static readonly string MessagesPopupButtonAccept = "ms_button1";
		public static readonly string MessagesPopupButtonSend = "ms_button2";
		public static readonly string MessagesPopupButtonAcceptSend = "ms_button3";

		// PrelevelNormalPopupWindow
		public static readonly string PrelevelNormalPopupTitle = "pl_title";
		/// <summary>
		/// Goal keys run from goal1 to goal4 across this window. Goal3 and goal4 sit under their
		/// own sub-comments below, but they still share the pl_ prefix.
		/// </summary>
		public static readonly string PrelevelNormalPopupGoalCollectJars = "pl_goal1";
		public static readonly string PrelevelNormalPopupGoalClearTiles = "pl_goal2";

		// Goal scoring
		public static readonly string PrelevelNormalPopupGoalScoringGoal = "pl_goal3";

		// Goal drop
		public static readonly string PrelevelNormalPopupGoalDropDream = "pl_goal4";


		/// <summary>
		/// These keys also use the pl_ prefix, so they belong to the same window as the goal keys
		/// despite the gap above.
		/// </summary>
		public static readonly string PrelevelNormalPopupGoalLeaderboards = "pl_leaderboards";
		public static readonly string PrelevelNormalPopupGoalPlay = "pl_button1";
		public static readonly string PrelevelNormalPopupGoalConnect = "pl_button2";

		// GoalReinforcement
		public static readonly string GoalReinforcementPopupTitle = "gr_title";
		/// <summary>
		/// Each suffix here is one word tied to a goal kind, and the same set of words recurs in
		/// the field names.
		/// </summary>
		public static readonly string GoalReinforcementPopupJars = "gr_jars";
		public static readonly string GoalReinforcementPopupClear = "gr_clear";
		public static readonly string GoalReinforcementPopupScore = "gr_score";
		public static readonly string GoalReinforcementPopupDrop = "gr_drop";
		public static readonly string GoalReinforcementPopupHighscore = "gr_highscore";

		// IntroducingTile
		public static readonly string IntroducingPopupTiles = "igr_tiles";
		public static readonly string IntroducingPopupStones = "igr_stones";
		public static readonly string IntroducingPopupNet = "igr_net";
		public static readonly string IntroducingPopupMud = "igr_mud";
		public static readonly string IntroducingPopupBomb = "igr_bomb";
		public static readonly string IntroducingPopupGate = "igr_gate";
		public static readonly string IntroducingPopupColorStones = "igr_cstones";
		public static readonly string IntroducingPopupMoss = "igr_moss";
		/// <summary>
		/// The field name and key differ in form (Spawner against mspawner), so a text search for
		/// the field name will not find the key.
		/// </summary>
		public static readonly string IntroducingPopupSpawner = "igr_mspawner";
		public static readonly string IntroducingPopupWhell = "igr_whell";

		// WinLevelNormalPopupWindow
		public static readonly string WinLevelNormalPopupTitle = "wp_title";
		/// <summary>
		/// The win window numbers its buttons button1 and button2, just as the retry window below
		/// does under its own prefix.
		/// </summary>
		public static readonly string WinLevelNormalPopupScore = "wp_score";
		public static readonly string WinLevelNormalPopupLeaderboards = "wp_leaderboards";
		public static readonly string WinLevelNormalPopupNext = "wp_button1";
		public static readonly string WinLevelNormalPopupInvite = "wp_button2";

		// RetryLevelNormalPopupWindow
		public static readonly string RetryLevelNormalPopupTitle = "lp_title";
		public static readonly string RetryLevelNormalPopupGoal = "lp_goal";
		public static readonly string RetryLevelNormalPopupInfo = "lp_info";
		/// <summary>
		/// Retry and Invite follow the button1/button2 order of the win window above, with the lp_
		/// prefix.
		/// </summary>
		public static readonly string RetryLevelNormalPopupRetry = "lp_button1";
		public static readonly string RetryLevelNormalPopupInvite = "lp_button2";

		// PrelevelDreamPopupWindow
		public static readonly string PrelevelDreamPopupTitle = "dlp_title";
		/// <summary>
		/// The prelevel and retry dream windows share the play, reward and complete suffixes under
		/// the dlp_ and rdlp_ prefixes. A change to one set has a parallel key in the other.
		/// </summary>
		public static readonly string PrelevelDreamPopupGoal = "dlp_goal";
		public static readonly string PrelevelDreamPopupCollect = "dlp_trogg";
		public static readonly string PrelevelDreamPopupPlay = "dlp_play";
		public static readonly string PrelevelDreamPopupRewards = "dlp_reward";
		public static readonly string PrelevelDreamPopupDescription = "dlp_complete";

		// RetryDreamPopupWindow
		public static readonly string RetryDreamPopupTitle = "rdlp_title";
		public static readonly string RetryDreamPopupMissed = "rdlp_miss";
		public static readonly string RetryDreamPopupTry = "rdlp_try";
		public static readonly string RetryDreamPopupPlay = "rdlp_play";
		public static readonly string RetryDreamPopupRewards = "rdlp_reward";
		public static readonly string RetryDreamPopupDescription = "rdlp_complete";

		// WinDreamPopupWindow
		public static readonly string WinDreamPopupTitle = "wdlp_title";
		/// <summary>
		/// The win dream keys use the wdlp_ prefix and share only the reward suffix with the two
		/// dream groups above.
		/// </summary>
		public static readonly string WinDreamPopupScore = "wdlp_score";
		public static readonly string WinDreamPopupComeback = "wdlp_comeback";
		public static readonly string WinDreamPopupBack = "wdlp_back";
		public static readonly string WinDreamPopupRewards = "wdlp_reward";

		// WinGachaPopupWindow
		public static readonly string WinGachaPopupWin = "gp_win";
		/// <summary>
		/// Only this group uses the gp_ prefix. The field names spell out the words that the keys
		/// shorten.
		/// </summary>
		public static readonly string WinGachaPopupPhizzwizard = "gp_phizz";
		public static readonly string WinGachaPopupTrogglehumper = "gp_trogg";

		// LostConnectionPopupWindow
		public static readonly string LostConnectionPopupTitle = "cl_title";
		/// <summary>
		/// A single button key here, with the same cl_ prefix as the title above it.
		/// </summary>
		public static readonly string LostConnectionPopupReconnect = "cl_button";

		// NoConnectPopupWindow
		public static readonly string NoConnectPopupTitle = "wso_noconnect";
		/// <summary>
		/// Both keys in this group share the wso_ prefix, which differs from the group's field
		/// prefix.
		/// </summary>
		public static readonly string NoConnectPopupDescription = "wso_noaccess";

		// SyncPopupWindow
		public static readonly string SyncPopupDescription = "fb_sync_text";

		// BoosterPurchasePopupWindow
		public static readonly string BoosterPurchasePopupTitle = "bpb_title";

		/// <summary>
		/// The pack keys use short stems that differ from the field names for Case (bag),
		/// Frobscottle (frob) and Snozzcumber (snozz). The Description keys below append _desc to
		/// the same stems.
		/// </summary>
		public static readonly string BoosterPurchasePopupNetPack = "bpb_net";
		public static readonly string BoosterPurchasePopupTrumpetPack = "bpb_trumpet";
		public static readonly string BoosterPurchasePopupCasePack = "bpb_bag";
		public static readonly string BoosterPurchasePopupFrobscottlePack = "bpb_frob";
		public static readonly string BoosterPurchasePopupSnozzcumberPack = "bpb_snozz";

		public static readonly string BoosterPurchasePopupNetDescription = "bpb_net_desc";
		public static readonly string BoosterPurchasePopupTrumpetDescription = "bpb_trumpet_desc";
		public static readonly string BoosterPurchasePopupCaseDescription = "bpb_bag_desc";
		public static readonly string BoosterPurchasePopupFrobscottleDescription = "bpb_frob_desc";
		public static readonly string BoosterPurchasePopupSnozzcumberDescription = "bpb_snozz_desc";

		public static readonly string BoosterPurchasePopupBuy = "bpb_button_title";
		/// <summary>
		/// Unlike the rest of this group, this key uses the tl_ prefix that TutorialHintTemplate
		/// also starts with.
		/// </summary>
		public static readonly string BoosterPurchasePopupFree = "tl_buy";

		// BoosterHint
		public static readonly string BoosterHintNet = "upb_net";
		/// <summary>
		/// These five fields are the only values GetBoosterHintKey can return besides an empty
		/// string. Their upb_ stems match the bpb_ stems of the purchase group above.
		/// </summary>
		public static readonly string BoosterHintCase = "upb_bag";
		public static readonly string BoosterHintTrumpet = "upb_trumpet";
		public static readonly string BoosterHintFrobscottle = "upb_frob";
		public static readonly string BoosterHintSnozzcumber = "upb_snozz";

		// NoMoreMovesWindow
		public static readonly string NoMoreMovesPopupDescription = "nm_title";

		// InGameWindow
		public static readonly string InGameWindowMoves = "ol_turns";
		/// <summary>
		/// The in-game keys share the ol_ prefix with the Emotional key further down.
		/// </summary>
		public static readonly string InGameWindowScores = "ol_score";
		public static readonly string InGameWindowGoals = "ol_goal";

		// OutOfMovesPopupWindow
		public static readonly string OutOfMovesPopupTitle = "om_title";
		/// <summary>
		/// The om_ keys follow the field names word for word, except that PlayOn maps to a key
		/// ending in _button.
		/// </summary>
		public static readonly string OutOfMovesPopupDescription = "om_desc";
		public static readonly string OutOfMovesPopupMoves = "om_moves";
		public static readonly string OutOfMovesPopupPlayOn = "om_play_button";

		// InformationPopupWindow
		public static readonly string InformationPopupConnectFb = "fbc_connect_fb";
		/// <summary>
		/// Fields whose names end in Fb hold keys with an _fb suffix, paired with a plain twin.
		/// </summary>
		public static readonly string InformationPopupConnectedFb = "fbc_connected_fb";
		public static readonly string InformationPopupConnected = "fbc_connected";
		public static readonly string InformationPopupOk = "fbc_ok";
		public static readonly string InformationPopupConnecting = "fbc_connecting";
		public static readonly string InformationPopupConnectingFb = "fbc_connecting_fb";
		public static readonly string InformationPopupSync = "fbc_sync";
		public static readonly string InformationPopupDisconnected = "fbc_discon";
		public static readonly string InformationPopupDisconnectedFb = "fbc_discon_fb";

		/// <summary>
		/// The field names keep the spelling Coudnt while the keys use cdnt. The last key in this
		/// group drops the fbc_ prefix entirely.
		/// </summary>
		public static readonly string InformationPopupCoudntConnectTitle = "fbc_cdnt_connect";
		public static readonly string InformationPopupCoudntConnectFB = "fbc_cdnt_connect_fb";
		public static readonly string InformationPopupContinue = "fbc_continue";
		public static readonly string InformationPopupCoudntConnectInternet = "fbc_cdnt_internet";
		public static readonly string InformationPopupCoudntConnectInternetStore = "info_store";

		// QuitLevelPopupWindow
		public static readonly string QuitLevelPopupTitle = "ql_title";
		public static readonly string QuitLevelPopupDescription = "ql_desc";
		/// <summary>
		/// Quit is declared before Play but holds button_2, while Play holds button_1. Each string
		/// must stay with its field, whatever order the fields are in.
		/// </summary>
		public static readonly string QuitLevelPopupQuit = "ql_button_2";
		public static readonly string QuitLevelPopupPlay = "ql_button_1";

		// QuitGamePopupWindow
		public static readonly string QuitGamePopupTitle = "qg_title";
		public static readonly string QuitGamePopupDescription = "qg_desc";
		/// <summary>
		/// Same swap as the level quit group, but these keys have no underscore before the digit.
		/// </summary>
		public static readonly string QuitGamePopupQuit = "qg_button2";
		public static readonly string QuitGamePopupPlay = "qg_button1";

		// RateUsPopupWindow
		public static readonly string RateUsPopupTitle = "rtu_title";
		/// <summary>
		/// The rtu_ keys here map one to one onto the field names.
		/// </summary>
		public static readonly string RateUsPopupDescription = "rtu_text";
		public static readonly string RateUsPopupRate = "rtu_rate";

		// LevelCelebratePopupWindow
		public static readonly string LevelCelebratePopupLevel = "lvl_celeb_level";
		/// <summary>
		/// All three keys share the lvl_celeb_ stem, and each suffix shortens the field name.
		/// </summary>
		public static readonly string LevelCelebratePopupCompleted = "lvl_celeb_complete";
		public static readonly string LevelCelebratePopupEmoText = "lvl_celeb_emotext";

		// UnlockLocationPopupWindow
		public static readonly string UnlockLocationPopupTitle = "ulw_title";
		/// <summary>
		/// Info and Help each come as a numbered pair, with the number carried into both the field
		/// name and the key.
		/// </summary>
		public static readonly string UnlockLocationPopupAfter = "ulw_after";
		public static readonly string UnlockLocationPopupInfo1 = "ulw_phizz1";
		public static readonly string UnlockLocationPopupInfo2 = "ulw_phizz2";
		public static readonly string UnlockLocationPopupHelp1 = "ulw_help1";
		public static readonly string UnlockLocationPopupHelp2 = "ulw_help2";
		public static readonly string UnlockLocationPopupUnlockNow = "ulw_unlcknow";

		// PlayServicePopupWindow
		public static readonly string PlayServicePopupTitle = "gpg_title";
		/// <summary>
		/// The four buttons are numbered 1 to 4 in declaration order.
		/// </summary>
		public static readonly string PlayServicePopupAchievements = "gpg_button1";
		public static readonly string PlayServicePopupLeaderboard = "gpg_button2";
		public static readonly string PlayServicePopupSignOut = "gpg_button3";
		public static readonly string PlayServicePopupSignIn = "gpg_button4";

		// ResultPurchasePopupWindow
		public static readonly string ResultPurchasePopupSuccess = "psp_success";
		/// <summary>
		/// Success keys use the psp_ prefix, while the failure keys below use pup_. The group mixes
		/// prefixes even though it serves one window name.
		/// </summary>
		public static readonly string ResultPurchasePopupFun = "psp_fun";
		public static readonly string ResultPurchasePopupContinue = "psp_continue";

		public static readonly string ResultPurchasePopupUnsuccess = "pup_unsuccess";
		public static readonly string ResultPurchasePopupNoMoney = "pup_nomoney";

		/// <summary>
		/// The free-coins keys mix the tl_fc stem with a tl5_1 description.
		/// string.Format(TutorialHintTemplate, 5, 1) produces exactly "tl5_1", so this field and
		/// that template call return the same key.
		/// </summary>
		public static readonly string ResultPurchasePopupFreeCoinsTitle = "tl_fc_title";
		public static readonly string ResultPurchasePopupFreeCoinsCollect = "tl_fc_button";
		public static readonly string ResultPurchasePopupFreeCoinsDescription = "tl5_1";

		// Emotional
		public static readonly string Emotional = "ol_emotion";

		// NarrativePopupStep
		public static readonly string NormalNarrative = "lvl_narrative";
		/// <summary>
		/// The two narrative keys differ only by a leading g on the same stem.
		/// </summary>
		public static readonly string GiantNarrative = "glvl_narrative";

		// Push
		public static readonly string PushLifeRifill = "push_life_refill";
		/// <summary>
		/// PushLifeRifill keeps its spelling in the field name while its key reads refill. Callers
		/// must use the field name as written.
		/// </summary>
		public static readonly string PushLifeFull = "push_life_full";
		public static readonly string PushMorning = "push_gen_mor";
		public static readonly string PushEvening = "push_gen_ev";
		public static readonly string PushSale = "push_sale";
		public static readonly string PushPrelaunch = "push_prelaunch";
		public static readonly string PushMovieRelease = "push_movie_rd";
		public static readonly string PushSnozzcumbers = "push_snozz";
		public static readonly string PushFrobscottles = "push_frobb";
		public static readonly string PushLocationUnlocked = "push_loc_unlck";
		public static readonly string PushLocationKeys = "push_loc_key";

		// Facebook
		public static readonly string FBTextInvite = "fb_text_invite";
		/// <summary>
		/// The five keys here share the fb_text_ stem, followed by one lowercase action word each.
		/// </summary>
		public static readonly string FBTextAsklife = "fb_text_asklife";
		public static readonly string FBTextSendlife = "fb_text_sendlife";
		public static readonly string FBTextAskphiz = "fb_text_askphiz";
		public static readonly string FBTextSendphiz = "fb_text_sendphiz";

        /// <summary>
        /// Maps a booster TypePower to its hint key through a switch. Each of the five handled
        /// values returns one BoosterHint field, and any other value returns string.Empty. The
        /// method reads only static fields, so repeated calls with the same value return the same
        /// string.
        /// </summary>
        public static string GetBoosterHintKey(m3core.v3.type.TypePower typePower)
        {
            // Starts as string.Empty, so a TypePower with no case below comes back as an empty
            // string rather than null.
            string key = string.Empty;
            // Only five values are handled. For example, POWER_UP_CASE yields "upb_bag", while any
            // other value falls through the switch with the key unchanged. A new power type needs
            // its own case here to get a hint key.
            switch (typePower)
            {
            case m3core.v3.type.TypePower.POWER_UP_NET:
                key = BoosterHintNet;
                break;

            case m3core.v3.type.TypePower.POWER_UP_CASE:
                key = BoosterHintCase;
                break;

            case m3core.v3.type.TypePower.POWER_UP_TRUMPET:
                key = BoosterHintTrumpet;
                break;

            case m3core.v3.type.TypePower.POWER_UP_FROBSCOTTLE:
                key = BoosterHintFrobscottle;
                break;

            case m3core.v3.type.TypePower.POWER_UP_SNOZZCUMBER:
                key = BoosterHintSnozzcumber;
                break;
            }
            // Every path returns a non-null string. An empty result means the value matched none
            // of the five cases.
            return key;
        }
    }
}
