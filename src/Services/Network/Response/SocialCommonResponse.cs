using Modules.App.Services.Network.Data;

namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to the social commands (invite, gift send and accept, reward claim); each fills the
    /// parts it changed.
    /// </summary>
    public class SocialCommonResponse
    {
        public long timestamp;
        public UserModel user_model;
        public FriendItem[] user_friend_model;
        public UserPowerUpItem[] user_powerups;
        public SocialGift[] social_gifts;
        public SocialReward[] social_rewards;
    }
}
