using Modules.App.Models.Base;
using Modules.App.Services.Network.Data;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the static data set (bundled, saved or downloaded) as ApplyStaticData last received
    /// it. Every array is null and StaticVersion is 0 until then.
    /// </summary>
    public class StaticModel : ModelBase
    {
        private int _staticVersion;
        private string[] _adminDevices;
        private InAppsItem[] _inApps;
        private PowerUpItem[] _powerUps;
        private JourneyStatic[] _locations;
        private ConstantStaticItem[] _constants;
        private SocialItemStatic[] _socialExp;
        private SocialRewardStatic[] _socialRewards;

        public StaticModel()
        {
        }

        public int StaticVersion
        {
            get
            {
                return _staticVersion;
            }
        }

        /// <summary>
        /// Ids of the devices that get the tester tools.
        /// </summary>
        public string[] AdminDevices
        {
            get
            {
                return _adminDevices;
            }
        }

        public InAppsItem[] InApps
        {
            get
            {
                return _inApps;
            }
        }

        public PowerUpItem[] PowerUps
        {
            get
            {
                return _powerUps;
            }
        }

        public JourneyStatic[] Locations
        {
            get
            {
                return _locations;
            }
        }

        public ConstantStaticItem[] Constants
        {
            get
            {
                return _constants;
            }
        }

        public SocialItemStatic[] SocialExp
        {
            get
            {
                return _socialExp;
            }
        }

        public SocialRewardStatic[] SocialRewards
        {
            get
            {
                return _socialRewards;
            }
        }

        /// <summary>
        /// Copies every part of the server's static data; parts it lacks become null. Nothing is
        /// derived here: StaticCommands.InitializeStaticData builds the other models from it.
        /// </summary>
        public void ApplyStaticData(NetworkStaticData staticData)
        {
            _staticVersion = staticData.static_version;
            _adminDevices = staticData.admin_devices;
            _inApps = staticData.inapps;
            _powerUps = staticData.powerups;
            _locations = staticData.locations;
            _constants = staticData.constants;
            _socialExp = staticData.social_exp;
            _socialRewards = staticData.social_rewards;
        }
    }
}
