/*
 * A player's state in one object: the user record, arrays of tutorials, rewards, power-ups,
 * levels, friends, gifts and conversions, and an is_admin integer.
 */
namespace Modules.App.Services.Network.Data
{
    public class GameState
    {
        public UserModel user_model;
    
        public TutorialItem[] user_tutorial;

        public TutorialReward[] user_tutorial_rewards;

        public UserPowerUpItem[] user_powerup;

        public LevelItem[] user_level;
        
        public FriendItem[] user_friends;

        public SocialGift[] social_gifts;

        public SocialReward[] social_rewards;

        public AcountConversion[] account_conversion;
        
        public int is_admin;
    }
}
