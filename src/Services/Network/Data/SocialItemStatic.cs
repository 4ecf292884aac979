/*
 * Static social progression row: level, sublevel and their exp value.
 */
namespace Modules.App.Services.Network.Data
{
    public class SocialItemStatic
    {
        public int id;
        public int level;
        public int sublevel;
        public int exp;
    }
}
