/*
 * Links a social reward to a power-up id and a count.
 */
namespace Modules.App.Services.Network.Data
{
    public class RewardPowerUp
    {
        public int id;
        public int social_reward_id;
        public int powerup_id;
        public int powerup_count;
    }
}
