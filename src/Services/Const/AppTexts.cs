/*
 * Holds the string constants the app uses for user-facing text. Apart from Game_Title, which holds
 * literal text, and Tutorial_KeyTemplate, a format for building keys, each value is a key into the
 * localization source. The keys do nothing by themselves: other services look them up, as
 * LocalizationService.GetLoadingStatusKey does for the loading popup group and
 * MockService.InitializeTips does for the hint group. Fields from the Hints region onward are not
 * readonly, so any code may reassign them, and readers get whatever value is current when they
 * read it.
 */
using UnityEngine;

namespace Modules.App.Services.Const
{
	/// <summary>
	/// Only static fields are declared, so the class is used through its type name and no instance
	/// is needed.
	/// </summary>
	public class AppTexts
	{
		#region APP
		/// <summary>
		/// Unlike the other fields, this value is literal text rather than a lookup key, so it does
		/// not change with the selected language when it is used directly.
		/// </summary>
		public static readonly string Game_Title = "Viber Diamond Rush";

		#endregion

		#region Notifications
		/// <summary>
		/// The two retention keys differ only in their suffix. Nothing here ties either key to a
		/// schedule, so the caller must pick the key.
		/// </summary>
		public static readonly string Notifications_FirstRetentionMessageKey = "push_d2";
		public static readonly string Notifications_SecondRetentionMessageKey = "push_d7";

		public static readonly string Notifications_LifeRestoredMessageKey = "push_life_refill";
		public static readonly string Notifications_AllLifesRestoredMessageKey = "push_life_full";
		#endregion

		#region No more moves
		public static readonly string NoPossibleMoves_Title = "nmm_title";
		public static readonly string NoPossibleMoves_Message = "nmm_desc";

		#endregion

		#region Goal Reinforcement
		/// <summary>
		/// This group and the Level Targets group list the same four goal kinds (clear floor,
		/// bottom row, recipe, high score) in the same order, which keeps them easy to extend side
		/// by side.
		/// </summary>
		public static readonly string GoalReinforcement_Title = "grs_title";
		public static readonly string GoalReinforcement_ClearFloor = "grs_base";
		public static readonly string GoalReinforcement_BottomRow = "grs_bottom";
		public static readonly string GoalReinforcement_Recipe = "grs_set";
		public static readonly string GoalReinforcement_HighScore = "grs_score";

		#endregion

		#region Level Targets
		public static readonly string LevelTarget_Title = "pl_title";
		public static readonly string LevelTargetGoal_ClearFloor = "pl_base";
		public static readonly string LevelTargetGoal_BottomRow = "pl_bottom";
		public static readonly string LevelTargetGoal_Recipe = "pl_set";
		public static readonly string LevelTargetGoal_HighScore = "pl_score";

		/// <summary>
		/// Each of the lose and win messages has one key for all goal kinds, unlike the per-goal
		/// keys above.
		/// </summary>
		public static readonly string LevelTargetLose_Message = "all_desc";
		public static readonly string LevelTargetWin_Message = "alv_desc";

		#endregion

		#region Viber Login

		/// <summary>
		/// Each login popup in this region gets its own title, description and button key. The two
		/// guest-login groups each carry two button keys, one for each choice offered.
		/// </summary>
		public static readonly string NoViberConnection_Title = "nvc_title";
		public static readonly string NoViberConnection_Message = "nvc_desc";
		public static readonly string NoViberConnection_Button = "nvc_button";

		public static readonly string ViberLogin_Title = "vcs2_title";
		public static readonly string ViberLogin_Message = "vcs2_desc";
		public static readonly string ViberLogin_Button = "vcs2_button";

		public static readonly string ViberConnectionFailed_Title = "vcf_title";
		public static readonly string ViberConnectionFailed_Message = "vcf_desc";
		public static readonly string ViberConnectionFailed_Button = "vcf_button";

		public static readonly string ViberGuestLogin1_Title = "glc1_title";
		public static readonly string ViberGuestLogin1_Desc = "glc1_desc";
		public static readonly string ViberGuestLogin1_ButtonLogin = "glc1_button1";
		public static readonly string ViberGuestLogin1_ButtonGuest = "glc1_button2";

		public static readonly string ViberGuestLogin2_Title = "glc2_title";
		public static readonly string ViberGuestLogin2_Desc = "glc2_desc";
		public static readonly string ViberGuestLogin2_ButtonLogin = "glc2_button1";
		public static readonly string ViberGuestLogin2_ButtonGuest = "glc2_button2";
		#endregion

		#region Daily bonus
		/// <summary>
		/// Field names and key suffixes do not always match (TNT uses the box key), so search by
		/// key value when tracing a string in the localization source.
		/// </summary>
		public static readonly string DailyBonus_TodayPrize_Bat = "db_bats";
		public static readonly string DailyBonus_TodayPrize_Boer = "db_boer";
		public static readonly string DailyBonus_TodayPrize_Paw = "db_paw";
		public static readonly string DailyBonus_TodayPrize_TNT = "db_box";
		public static readonly string DailyBonus_TodayPrize_Pick = "db_pick";
		public static readonly string DailyBonus_TodayPrize_Coins = "db_coins";
		#endregion

		#region Lifes
		public static readonly string ResourceLife_LabelFull = "lp_full";
		#endregion

		#region Social

		public static readonly string SocialActivity_InviteTabMessage = "fp_desc";
		public static readonly string SocialActivity_GiftTabMessage = "fp_desc2";

		public static readonly string BeatedFriends_You_Beated = "tp_top_friend1";
		public static readonly string BeatedFriends_Top_Friends = "tp_top_friend2";

		#endregion

		#region Tutorial
		/// <summary>
		/// Composite format string with two placeholders. It must be filled by string.Format with
		/// two arguments before it is used as a key; for example, 3 and 1 give tl3_1. Passing it
		/// unformatted looks up the literal template.
		/// </summary>
		public static readonly string Tutorial_KeyTemplate = "tl{0}_{1}";
		#endregion

		#region Powerup Purchases
		public static readonly string PowerupPurchase_Bats = "ppp_bats";
		public static readonly string PowerupPurchase_BatsDescription = "ppp_bats_desc";
		/// <summary>
		/// Boer maps to a steel key here, so the field name is not a reliable guide to the key
		/// text.
		/// </summary>
		public static readonly string PowerupPurchase_Boer = "ppp_steel";
		public static readonly string PowerupPurchase_BoerDescription = "ppp_steel_desc";
		public static readonly string PowerupPurchase_Paw = "ppp_paw";
		public static readonly string PowerupPurchase_PawDescription = "ppp_paw_desc";
		public static readonly string PowerupPurchase_Pick = "ppp_pick";
		public static readonly string PowerupPurchase_PickDescription = "ppp_pick_desc";
		public static readonly string PowerupPurchase_TNT = "ppp_tnt";
		public static readonly string PowerupPurchase_TNTDescription = "ppp_tnt_desc";
		/// <summary>
		/// A single key with no description partner, unlike the five power-up entries above it.
		/// </summary>
		public static readonly string PowerupPurchase_Free = "ppp_free";
		#endregion

		#region Reward
		public static readonly string Reward_TutorialCoins_Title = "tl_fc_title";
		public static readonly string Reward_TutorialCoins_Description = "tl_fc_desc";
		public static readonly string Reward_TutorialCoins_Button = "tl_fc_button2";
		#endregion
		
		#region RewardPopup
		public static readonly string RewardPopup_Gift_Title = "gpr_title";
		public static readonly string RewardPopup_General_Title = "rwp_fp_title";
		public static readonly string RewardPopup_General_Button = "rwp_fp_button";
		#endregion

		#region Hints
		/// <summary>
		/// From here on the fields are not readonly. MockService.InitializeTips copies these eight
		/// values into tips when it runs, so reassigning a field afterwards does not change tips
		/// that were already built.
		/// </summary>
		public static string Hint_PowerupShuffle = "ld_hint1";
		public static string Hint_Match5_L_T = "ld_hint2";
		public static string Hint_Match5CreateSuperBooster = "ld_hint3";
		public static string Hint_ComboBoosters = "ld_hint4";
		public static string Hint_PowerupRemove3Group3x3 = "ld_hint5";
		public static string Hint_PowerupRemoveOne = "ld_hint6";
		public static string Hint_PowerupSwapTwo = "ld_hint7";
		public static string Hint_PowerupRemoveLine = "ld_hint8";
		#endregion

		#region Viber Messages
		public static string ViberMessage_SendGift_Button = "vm_gift_button";
		public static string ViberMessage_SendGift_Description = "vm_gift_desc";

		/// <summary>
		/// Desccription is spelled this way in the field names, and references must use the same
		/// spelling.
		/// </summary>
		public static string ViberMessage_SendInvite_Button  = "vm_invite_button";
		public static string ViberMessage_SendInvite_Desccription = "vm_invite_desc";

		public static string ViberMessage_SendBrag_Button = "vm_score_button";
		public static string ViberMessage_SendBrag_Desccription1 = "vm_score_desc1";
		public static string ViberMessage_SendBrag_Desccription2 = "vm_score_desc2";

		#endregion

		#region smiles
		public static string EmoText1 = "ol_emotion1";
		public static string EmoText2 = "ol_emotion2";
		public static string EmoText3 = "ol_emotion3";
		public static string EmoText4 = "ol_emotion4";
		public static string EmoText5 = "ol_emotion5";
		#endregion


		#region Social Info Popup
		/// <summary>
		/// These hold the same key values as FriendInviteError_Title and FriendInviteError_Desc, so
		/// both popups show identical title and description text. Reassigning one field does not
		/// change the other.
		/// </summary>
		public static string FriendPopup_Title = "fp_error_title";
		public static string FriendPopup_Desc  = "fp_error_desc";
		#endregion

		#region No Viber Popup
		public static string NoViberPopup_Title = "nvp_title";
		public static string NoViberPopup_Desc  = "nvp_desc";
		public static string NoViberPopup_Button1 = "nvp_button1";
		public static string NoViberPopup_Button2 = "nvp_button2";


		#endregion

		#region FriendInviteError
		public static string FriendInviteError_Title  = "fp_error_title";
		public static string FriendInviteError_Desc   = "fp_error_desc";
		public static string FriendInviteError_Button = "fp_error_button";
		#endregion

		#region FriendInviteBlockError
		public static string FriendInviteBlockError_Title  = "fp_error_block_title";
		public static string FriendInviteBlockError_Desc   = "fp_error_block_desc";
		public static string FriendInviteBlockError_Button = "fp_error_block_button";
		#endregion

		#region Friend Message Block Error
		public static string FriendMessageError_Title  = "fp_block_title";
		public static string FriendMessageError_Desc   = "fp_block_desc";
		public static string FriendMessageError_Button = "fp_block_button";
		#endregion

		#region GiftView
		/// <summary>
		/// Separate placeholder keys for the player's own name in level-target views and elsewhere,
		/// so the two can be worded differently.
		/// </summary>
		public static string PlayerName_You_Placeholder_LevelTarget = "hscr_user";
		public static string PlayerName_You_Placeholder = "tp_placeholder1";
		#endregion

		#region Friend response
		public static string FriendName_Placeholder = "tp_placeholder2";

		#endregion


		#region ContentLocker
		public static string ContentLocker_Locked_Title   = "clp_title";
		public static string ContentLocker_Locked_Message = "clp_desc";
		public static string ContentLocker_Friends_Name_Placeholder = "clp_friends_name";

		public static string  ContentLocker_Unlocked_Title     = "clc_cmplt_title";
		/// <summary>
		/// The unlocked message is split across two keys. The caller places or joins them, because
		/// nothing here combines them.
		/// </summary>
		public static  string ContentLocker_Unlocked_Message_Part1 = "clp_cmplt_desc";
		public static  string ContentLocker_Unlocked_Message_Part2 = "clp_cmplt_desc2";
		#endregion

		#region Loading popup


		/// <summary>
		/// Default is the fallback that LocalizationService.GetLoadingStatusKey returns for any
		/// status without its own case. Every other key in this region is returned by exactly one
		/// case there.
		/// </summary>
		public static string LoadingPopup_Desc_Default                = "wpp_desc";
		public static string LoadingPopup_Desc_CheckViberApplication  = "wpp_chk_viber_desc";
		public static string LoadingPopup_Desc_GetViberToken          = "wpp_get_token_desc";
		public static string LoadingPopup_Desc_GetPlayerProfile       = "wpp_get_prfl_desc";
		public static string LoadingPopup_Desc_GetFriendsProfiles     = "wpp_get_frs_prfl_desc";
		public static string LoadingPopup_Desc_ServerRegistration     = "wpp_serv_reg_desc";
		public static string LoadingPopup_Desc_ViberLogin             = "wpp_viber_login_desc";
		public static string LoadingPopup_Desc_ServerFriendsRegistration = "wpp_serv_fr_reg_desc";
		public static string LoadingPopup_Desc_FriendsProgressLoading = "wpp_fr_progress_desc";
		/// <summary>
		/// These three keys use a different prefix from the rest of the region but are selected the
		/// same way, each by its own status case.
		/// </summary>
		public static string LoadingPopup_Desc_ConnectToViber 		  = "lpv_text1";
		public static string LoadingPopup_Desc_ConnectToServer        = "lpv_text2";
		public static string LoadingPopup_Desc_GatheringFriendsData   = "lpv_text3";
		#endregion

		#region Information Popup
		public static string InformationPopup_RateUsFail_Title  = "rtu_error_title";
		public static string InformationPopup_RateUsFail_Description   = "rtu_error_desc";
		public static string InformationPopup_RateUsFail_Button = "rtu_error_button";

		public static string InformationPopup_FullLives_Title = "mb_fulllives_title";
		public static string InformationPopup_FullLives_Description = "mb_fulllives_desc";
		public static string InformationPopup_FullLives_Button = "mb_fulllives_button";
		#endregion
		
	}
}
