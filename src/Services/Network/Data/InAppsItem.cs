/*
 * A store entry linking package_id and tag to gold and gold_bonus amounts.
 */
namespace Modules.App.Services.Network.Data
{
    public class InAppsItem
    {
        public int id;
        public string tag;
        public string package_id;
        public int gold;
        public int gold_bonus;
    }
}
