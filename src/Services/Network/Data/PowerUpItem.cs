/*
 * Static power-up definition: id, type name, condition_gold and reward_count.
 */
namespace Modules.App.Services.Network.Data
{
    public class PowerUpItem
    {
        public int id;
        public string type;
        public int condition_gold;
        public int reward_count;
    }
}
