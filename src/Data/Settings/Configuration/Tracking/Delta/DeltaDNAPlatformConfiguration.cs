/*
 * DeltaDNA tracking settings for one platform; DeltaDNAConfiguration picks one of these from its
 * array.
 */
using System;
using DeltaDNA.Logger;
using UnityEngine;

namespace Modules.App.Data.Settings.Configuration.Tracking.Delta
{
    [Serializable]
    public class DeltaDNAPlatformConfiguration
    {
        /// <summary>
        /// Lookup key: the first array entry whose Platform matches wins, and in the editor the
        /// OSXEditor entry is used.
        /// </summary>
        public RuntimePlatform Platform;
        
        public bool IsEnabled;
        
        public bool AllowTrackTester;
        
        public bool AllowTrackTestPurchase;
        
        public string EnvironmentKey;
        
        public string CollectUrl;
        
        public string EngageUrl;
        
        public string HashSecret;
        
        public int UploadRepeatSeconds;
        
        public Level LogLevel;
    }
}
