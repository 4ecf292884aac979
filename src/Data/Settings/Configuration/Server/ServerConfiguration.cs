/*
 * Serializable server settings: request URL, API version and security key strings.
 */
using System;
using UnityEngine;

namespace Modules.App.Data.Settings.Configuration.Server
{
    [Serializable]
    public class ServerConfiguration
    {
        public string SecurityKey;
        
        public string RequestURL;
        
        public string ApiVersion;
    }
}
