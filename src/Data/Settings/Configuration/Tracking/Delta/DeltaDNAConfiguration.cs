using System;
using DeltaDNA.Logger;
using UnityEngine;

namespace Modules.App.Data.Settings.Configuration.Tracking.Delta
{
    [Serializable]
    public class DeltaDNAConfiguration
    {
        public DeltaDNAPlatformConfiguration[] PlatformConfigurations;
        
        public DeltaDNAPlatformConfiguration GetPlatformConfiguration(RuntimePlatform platform)
        {
            DeltaDNAPlatformConfiguration config = null;
            for (int i = 0, n = PlatformConfigurations.Length; i < n; i++)
            {
                var platformConfiguration = PlatformConfigurations[i];
                if (platformConfiguration.Platform == platform)
                {
                    config = platformConfiguration;
                    break;
                }
            }
            return config;
        }

        public DeltaDNAPlatformConfiguration GetPlatformConfiguration()
        {
            DeltaDNAPlatformConfiguration config = null; 
            #if UNITY_EDITOR
            config = GetPlatformConfiguration(RuntimePlatform.OSXEditor);
            #elif UNITY_IOS
            config = GetPlatformConfiguration(RuntimePlatform.IPhonePlayer);
            #elif UNITY_ANDROID
            config = GetPlatformConfiguration (RuntimePlatform.Android);
            #endif
            return config;
        }
    }
}
