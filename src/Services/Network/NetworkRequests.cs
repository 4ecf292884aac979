/*
 * Names of the requests the app can make, grouped by feature: greeting and ping, login and
 * registration by platform, platform purchases, tutorial and level records, power-up, lives and
 * moves purchases, social actions, cheats, country lookup, user settings and logging. Each value
 * is a lowercase string. Renaming a constant leaves requests unchanged, but editing a value
 * changes the name used. As const fields, the values are copied into calling code when it
 * compiles.
 */
namespace Modules.App.Services.Network
{
    public class NetworkRequests
    {
        public const string GreetingServer = "hi";

        /// <summary>
        /// A general entry plus one each for Android, iOS and Viber; registration below repeats the
        /// same split.
        /// </summary>
        public const string Login = "login";
        public const string LoginAndroid = "login_android";
        public const string LoginIos = "login_ios";
        public const string LoginViber = "login_viber";
        
        public const string Register = "register";
        public const string RegisterAndroid = "register_android";
        public const string RegisterIos = "register_ios";
        public const string RegisterViber = "register_viber";

        public const string Ping = "ping";

        public const string InappIos = "inapp_ios";
        public const string InappAndroid = "inapp_android";

        public const string TutorialRecord = "tutorial_record";
        public const string TutorialReward = "tutorial_reward";
        
        public const string LevelRecord = "level_record";
        public const string LevelConsumePowerUp = "level_consume_powerup";
        public const string LevelCheck = "level_check";

        public const string PurchasePowerUp = "purchase_powerup";
        /// <summary>
        /// PurchaseLifes maps to "purchase_live" and CheatLifes to "cheat_lives", so use the values
        /// exactly as written.
        /// </summary>
        public const string PurchaseLifes = "purchase_live";
        public const string PurchaseMoves = "purchase_moves";

        public const string RegisterSocialFriends = "social_friends_register";
        public const string SocialRatingProgress = "social_rating_progress";
        public const string SocialRatingLevel = "social_rating_level";
        public const string SocialInvite = "social_invite";
        public const string SocialGiftSend = "social_gift_send";
        public const string SocialGiftAccept = "social_gift_accept";
        public const string SocialRewardClaim = "social_reward_claim";
        public const string GetSocialGiftList = "social_gift_list";

        public const string CheatGold = "cheat_gold";
        public const string CheatLifes = "cheat_lives";
        public const string CheatSocial = "cheat_social";
        public const string CheatPowerups = "cheat_powerup";
        public const string CheatSetLevelsProgress = "cheat_level";
        public const string CheatResetProgress = "cheat_reset";

        /// <summary>
        /// The country-code request goes by the short name "geo".
        /// </summary>
        public const string GetCountryCode = "geo";
        
        public const string SetUserName = "user_set_name";
        public const string SetRateUs = "user_set_rate_accept";

        // Logs
        public const string RequestLog = "request_log";
    }
}
