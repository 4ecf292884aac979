/*
 * Serializable client version data; GetFullVersion formats it, so Version 1.4 with BuildNumber 27
 * gives "1.4 (27)".
 */
using System;
using UnityEngine;

namespace Modules.App.Data.Settings.Configuration.Client
{
    [Serializable]
    public class ClientConfiguration
    {
        public string Version;
        
        public int BuildNumber;
        
        public string GetFullVersion()
        {
            string version = string.Format("{0} ({1})", Version, BuildNumber);
            return version;
        }
    }
}
