using Modules.App.Services.Network.Data;

namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to tutorial_record (rewards earned) and tutorial_reward (resources after the claim).
    /// </summary>
    public class TutorialResponse
    {
        public long timestamp;
        public UserModel user_model;
        public UserPowerUpItem[] user_powerup;
        public TutorialReward[] user_tutorial_rewards;
    }
}
