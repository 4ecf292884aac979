/*
 * How many of one power-up, identified by powerup_id, a user holds.
 */
namespace Modules.App.Services.Network.Data
{
    public class UserPowerUpItem
    {
        public int id;
        public int user_id;
        public int powerup_id;
        public int count;
    }
}
