/*
 * A user's social reward record linking social_reward_id and timestamp to gold, life and power-up
 * amounts.
 */
namespace Modules.App.Services.Network.Data
{
    public class SocialReward
    {
        public int id;
        public int user_id;
        public int social_reward_id;
        public long timestamp;
        public int gold;
        public int life;
        public int powerup_id;
        public int powerup_count;
    }
}
