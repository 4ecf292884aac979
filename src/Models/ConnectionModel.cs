using Common.Utils;
using Modules.App.Models.Base;
using UnityEngine;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds network state only. Nothing here checks the connection; other code sets these values.
    /// </summary>
    public class ConnectionModel : ModelBase
    {
        /// <summary>
        /// The connection state seen at the previous check. Comparing it with IsConnected shows
        /// whether the connection changed.
        /// </summary>
        private bool _lastConnected;
        private bool _isConnected; // Has Network Connection
        /// <summary>
        /// Time of the last connectivity check. Its unit is whatever the code that sets it uses.
        /// </summary>
        private long _lastCheck;

        public ConnectionModel()
        {
        }

        /// <summary>
        /// Use for Setting LastConnected and Return LastConnected.
        /// </summary>
        public bool LastConnected
        {
            get
            {
                return _lastConnected;
            }
            set
            {
                _lastConnected = value;
            }
        }

        /// <summary>
        /// Use for Setting IsConnected and Return IsConnected.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return _isConnected;
            }
            set
            {
                _isConnected = value;
            }
        }

        /// <summary>
        /// Use for Setting LastCheck and Return LastCheck.
        /// </summary>
        public long LastCheck
        {
            get
            {
                return _lastCheck;
            }
            set
            {
                _lastCheck = value;
            }
        }
    }
}
