using Modules.App.Services.Network.Data;

namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to the commands that change power-up counts.
    /// </summary>
    public class PowerUpDataResponse
    {
        public long timestamp;
        public UserModel user_model;
        public UserPowerUpItem[] user_powerups;
    }
}
