/*
 * A tutorial reward for a user: gold plus a power-up id and count.
 */
namespace Modules.App.Services.Network.Data
{
    public class TutorialReward
    {
        public int id;
        public int user_id;
        public int tutorial_id;
        public int powerup_id;
        public int powerup_count;
        public int gold;
    }
}
