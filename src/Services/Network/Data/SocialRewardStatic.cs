/*
 * Static social reward tied to social_exp_id, with gold, life, title, description, tag and its
 * power-up list.
 */
namespace Modules.App.Services.Network.Data
{
    public class SocialRewardStatic
    {
        public int id;
        public int social_exp_id;
        // Gold 
        public int reward_gold;
        public int reward_life;
        public string title;
        public string description;
        public string tag;
        public RewardPowerUp[] powerup;
    }
}
