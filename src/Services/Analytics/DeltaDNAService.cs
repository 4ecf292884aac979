/*
 * Wraps the DDNA singleton: Initialize configures and starts the SDK from the platform-specific
 * DeltaDNA configuration, and the LogEvent overloads and TryUploadEvents then record and upload
 * events through it. AnalyticsService owns one instance and decides whether tracking is on, so
 * nothing here checks that.
 */
using System;
using System.Collections.Generic;
using Modules.App.Data.Settings.Configuration.Client;
using Modules.App.Data.Settings.Configuration.Tracking.Delta;
using Modules.App.Services.State.Types;
using UnityEngine;
using DeltaDNA;

namespace Modules.App.Services.Analytics
{
    public class DeltaDNAService
    {
        private ClientConfiguration _clientConfiguration;
        private DeltaDNAPlatformConfiguration _deltaPlatformConfiguration;
        
        
        public DeltaDNAService()
        {
        }

        /// <summary>
        /// Each setting, including the upload interval, is applied to DDNA before StartSDK.
        /// ClientVersion stored here is later read back by AnalyticsService for gameStarted.
        /// </summary>
        public void Initialize(ClientConfiguration clientConfiguration, DeltaDNAConfiguration deltaConfiguration)
        {
            _clientConfiguration = clientConfiguration;
            _deltaPlatformConfiguration = deltaConfiguration.GetPlatformConfiguration();
            
            DDNA.Instance.SetLoggingLevel(_deltaPlatformConfiguration.LogLevel);
		    DDNA.Instance.HashSecret = _deltaPlatformConfiguration.HashSecret;
            DDNA.Instance.ClientVersion = _clientConfiguration.GetFullVersion();
            DDNA.Instance.Settings.BackgroundEventUploadRepeatRateSeconds = _deltaPlatformConfiguration.UploadRepeatSeconds;
		    DDNA.Instance.StartSDK(_deltaPlatformConfiguration.EnvironmentKey, _deltaPlatformConfiguration.CollectUrl, _deltaPlatformConfiguration.EngageUrl);
        }
        
        public bool CheckNewUser(string userID)
        {
            return DDNA.Instance.CheckNewUser(userID);
        } 
        
        
        public void TryUploadEvents()
        {
            DDNA.Instance.Upload();
        }
        
        /// <summary>
        /// Copies every extraData entry into the event as a parameter; null gives a parameterless
        /// event. Duplicate keys cannot occur because the source is a dictionary.
        /// </summary>
        public void LogEvent(string eventType, Dictionary<string, System.Object> extraData)
        {
            GameEvent gameEvent = new GameEvent(eventType);
            if (extraData != null)
            {
                foreach (var pair in extraData)
                {
                    gameEvent.AddParam(pair.Key, pair.Value);
                }
            }
            
            DDNA.Instance.RecordEvent(gameEvent);
        }
        public void LogEvent(GameEvent gameEvent)
        {
            DDNA.Instance.RecordEvent(gameEvent);
        }
        
        /// <summary>
        /// Separate overload so Transaction events go through the same recording call.
        /// </summary>
        public void LogEvent(Transaction gameEvent)
        {
            DDNA.Instance.RecordEvent(gameEvent);
        }
    }
}
