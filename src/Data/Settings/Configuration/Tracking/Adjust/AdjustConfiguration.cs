using System;
using com.adjust.sdk;
using UnityEngine;

namespace Modules.App.Data.Settings.Configuration.Tracking.Adjust
{
    [Serializable]
    public class AdjustConfiguration
    {
        public AdjustPlatformConfiguration[] PlatformConfigurations;

        public AdjustPlatformConfiguration GetPlatformConfiguration(RuntimePlatform platform)
        {
            AdjustPlatformConfiguration config = null;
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

        public AdjustPlatformConfiguration GetPlatformConfiguration()
        {
            AdjustPlatformConfiguration config = null;

            #if UNITY_EDITOR
            config = GetPlatformConfiguration(RuntimePlatform.OSXEditor);
            #elif UNITY_IOS
            config = GetPlatformConfiguration(RuntimePlatform.IPhonePlayer);
            #elif UNITY_ANDROID
            config = GetPlatformConfiguration(RuntimePlatform.Android);
            #endif

            return config;
        }
    }
}
