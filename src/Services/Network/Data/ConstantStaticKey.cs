/*
 * Exact setting names that ConstantStatic.ApplyConstatValue matches against each
 * ConstantStaticItem.name. The comparison is case-sensitive, so each value must match the incoming
 * name character for character. Because these are const, they can serve as switch case labels, and
 * no two may share a value or that switch will not compile.
 */
namespace Modules.App.Services.Network.Data
{
    public class ConstantStaticKey
    {
        /// <summary>
        /// These three set the LevelCompletionState* fields of ConstantStatic even though the
        /// constant names are shorter.
        /// </summary>
        public const string LevelStateCompleted = "LEVEL_COMPLETION_STATE_GOAL_REACHED";

        public const string LevelStateLose = "LEVEL_COMPLETION_STATE_NO_MORE_MOVES";
        public const string LevelStateLeave = "LEVEL_COMPLETION_STATE_LEVEL_LEAVED";

        public const string TutorialStateCompleted = "TUTORIAL_COMPLETION_STATE_COMPLETED";
        public const string TutorialStateLeaved = "TUTORIAL_COMPLETION_STATE_LEAVED";
        
        public const string RegisterLivesCount = "REGISTER_LIVES_COUNT";
        public const string MaxLivesCount = "MAX_LIVES_COUNT";
        /// <summary>
        /// There is one key per life slot from 1 through 5, and each sets its own ConstantStatic
        /// Live*RegenerationTimer field.
        /// </summary>
        public const string Live1Timer = "LIVE_1_REGENERATION_TIMER";
        public const string Live2Timer = "LIVE_2_REGENERATION_TIMER";
        public const string Live3Timer = "LIVE_3_REGENERATION_TIMER";
        public const string Live4Timer = "LIVE_4_REGENERATION_TIMER";
        public const string Live5Timer = "LIVE_5_REGENERATION_TIMER";

        public const string RegisterGoldCount = "REGISTER_GOLD_COUNT";
        
        public const string TutorialTypeSoft = "TUTORIAL_TYPE_SOFT";
        public const string TutorialTypeHard = "TUTORIAL_TYPE_HARD";
        
        public const string SocialGiftExp = "SOCIAL_GIFT_SOCIAL_EXP_REWARD";
        public const string SocialInviteExp = "SOCIAL_INVITE_SOCIAL_EXP_REWARD";
        public const string SocialGiftLife = "SOCIAL_GIFT_LIFE_REWARD";

        public const string FullLifesRestoreCost = "FULL_LIFES_RESTORE_COST";

        public const string MovesRestoreCost = "MOVES_RESTORE_COST";
        public const string MovesRestoreCount = "MOVES_RESTORE_COUNT";
        /// <summary>
        /// The _1 suffix is part of the expected name; an incoming name without it goes unmatched
        /// and the field stays null.
        /// </summary>
        public const string ViberMsgImageGIFT = "VIBER_MSG_IMAGE_GIFT_1";
        public const string ViberMsgImageINVITE = "VIBER_MSG_IMAGE_INVITE_1";
        public const string ViberMsgImageTEASE = "VIBER_MSG_IMAGE_TEASE_1";
        
        public const string SocialGiftCooldown = "SOCIAL_GIFT_COOLDOWN";
        public const string SocialGiftLimit = "SOCIAL_GIFT_LIMIT";
        
        public const string SocialInviteCooldown = "SOCIAL_INVITE_COOLDOWN";
        public const string SocialInviteLimit = "SOCIAL_INVITE_LIMIT";

        public const string InAppPlatformAndroid = "INAPP_PLATFORM_ANDROID";
        public const string InAppPlatformIos = "INAPP_PLATFORM_IOS";

        public const string AppStoreLink = "APP_STORE_LINK";
        /// <summary>
        /// The constant GoogleStoreLink matches the name GOOGLE_PLAY_LINK.
        /// </summary>
        public const string GoogleStoreLink = "GOOGLE_PLAY_LINK";

        public const string RateUsNoDecision = "RATE_NO_DECISION";
        public const string RateUsAccepted = "RATE_ACCEPTED";
        public const string RateUsRejected = "RATE_REJECTED";
        public const string RateUsLater = "RATE_LATER";
    }
}
