/*
 * Unity asset that bundles every setting for one build: a label and type, plus client, testing,
 * server, Viber, Adjust, DeltaDNA and store configurations. Each is a serialized private field
 * filled in the editor and exposed through a get-only property, so code can read a section but
 * cannot swap it out at runtime.
 */
using Modules.App.Data.Settings.Configuration.Client;
using Modules.App.Data.Settings.Configuration.Server;
using Modules.App.Data.Settings.Configuration.Social;
using Modules.App.Data.Settings.Configuration.Testing;
using Modules.App.Data.Settings.Configuration.Tracking.Adjust;
using Modules.App.Data.Settings.Configuration.Tracking.Delta;
using Modules.App.Data.Settings.Environment.Types;
using UnityEngine;
using Modules.App.Data.Settings.Configuration.Store;

namespace Modules.App.Data.Settings.Environment
{
    public class BuildEnvironment : ScriptableObject
    {        
        /// <summary>
        /// SerializeField lets Unity save these private fields and show them in the inspector while
        /// other code can only read them through the properties.
        /// </summary>
        [SerializeField]
        private string _label;
        
        [SerializeField]
        private BuildEnvironmentType _type;
        
        [SerializeField]
        private ClientConfiguration _clientConfiguration;
        
        [SerializeField]
        private TestingConfiguration _testingConfiguration;
        
        [SerializeField]
        private ServerConfiguration _serverConfiguration;
        
        [SerializeField]
        private ViberConfiguration _viberConfiguration;
        
        /// <summary>
        /// Holds one entry per platform; its GetPlatformConfiguration picks the entry for the
        /// current build target, or null if none matches.
        /// </summary>
        [SerializeField]
        private AdjustConfiguration _adjustConfiguration;
        
        /// <summary>
        /// Same per-platform lookup as the Adjust section, for DeltaDNA settings.
        /// </summary>
        [SerializeField]
        private DeltaDNAConfiguration _deltaConfiguration;
        
        [SerializeField]
        private IAPConfiguration _iapConfiguration;
        
        public string Label {
            get {
                return _label;
            }
        }
        
        public BuildEnvironmentType Type {
            get {
                return _type;
            }
        }
        
        /// <summary>
        /// Supplies the version text shown to players through GetFullVersion.
        /// </summary>
        public ClientConfiguration ClientConfiguration {
            get {
                return _clientConfiguration;
            }
        }
        
        public TestingConfiguration TestingConfiguration {
            get {
                return _testingConfiguration;
            }
        }
        
        public ServerConfiguration ServerConfiguration {
            get {
                return _serverConfiguration;
            }
        }
        
        public ViberConfiguration ViberConfiguration {
            get {
                return _viberConfiguration;
            }
        }
        
        public AdjustConfiguration AdjustConfiguration {
            get {
                return _adjustConfiguration;
            }
        }
        
        public DeltaDNAConfiguration DeltaConfiguration {
            get {
                return _deltaConfiguration;
            }
        }
        
        public IAPConfiguration IAPConfiguration {
            get {
                return _iapConfiguration;
            }
        }
    }
}
