/*
 * Static game data with a version number, admin devices, store items, power-ups, locations,
 * constants and social tables; constants and powerups use the item types that ConstantStatic
 * reads.
 */
namespace Modules.App.Services.Network.Data
{
    public class NetworkStaticData
    {
        public int static_version;

        public string[] admin_devices;

        public InAppsItem[] inapps;

        public PowerUpItem[] powerups;

        public JourneyStatic[] locations;

        public ConstantStaticItem[] constants;
        
        public SocialItemStatic[] social_exp;

        public SocialRewardStatic[] social_rewards;
    }
}
