/*
 * Adjust tracking settings for one platform; AdjustConfiguration picks one of these from its
 * array.
 */
using System;
using com.adjust.sdk;
using UnityEngine;

namespace Modules.App.Data.Settings.Configuration.Tracking.Adjust
{
    [Serializable]
    public class AdjustPlatformConfiguration
    {
        /// <summary>
        /// Lookup key: the first array entry whose Platform matches wins, and in the editor the
        /// OSXEditor entry is used.
        /// </summary>
        public RuntimePlatform Platform;
        
        public bool IsEnabled;
        
        public bool AllowTrackTester;
        
        public bool AllowTrackTestPurchase;

        public bool InBackground;
        
        public bool BufferingEnabled;
        
        public bool IsOffline;
        
        public string Token;
        
        public AdjustLogLevel LogLevel;
        
        public AdjustEnvironment Environment;
    }
}
