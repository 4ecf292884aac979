using com.adjust.sdk;
using Modules.App.Data.Settings.Configuration.Tracking.Adjust;
using UnityEngine;

namespace Modules.App.Services.Analytics
{
    /// <summary>
    /// Thin wrapper over the Adjust SDK. The SDK is started only when this platform has an
    /// enabled configuration; before it is started the SDK drops what it is given.
    /// </summary>
    public class AdjustService
    {
        /// <summary>
        /// The app's tracker link on Adjust, which records the visit and sends it on to the store.
        /// </summary>
        private const string RedirectURLFormat = "https://app.adjust.com/{0}";

        private AdjustPlatformConfiguration _adjustPlatformConfiguration;


        public AdjustService()
        {
        }

        public void Initialize(AdjustConfiguration adjustConfiguration)
        {
            _adjustPlatformConfiguration = adjustConfiguration.GetPlatformConfiguration();
            if (_adjustPlatformConfiguration == null || _adjustPlatformConfiguration.IsEnabled == false)
            {
                return;
            }

            var adjustConfig = new AdjustConfig(_adjustPlatformConfiguration.Token, _adjustPlatformConfiguration.Environment);
            adjustConfig.setLogLevel(_adjustPlatformConfiguration.LogLevel);
            adjustConfig.setSendInBackground(_adjustPlatformConfiguration.InBackground);
            adjustConfig.setEventBufferingEnabled(_adjustPlatformConfiguration.BufferingEnabled);
            Adjust.start(adjustConfig);
            Adjust.setOfflineMode(_adjustPlatformConfiguration.IsOffline);
        }

        /// <summary>
        /// The event name is the event's token on Adjust.
        /// </summary>
        public void LogEvent(string eventToken)
        {
            Adjust.trackEvent(new AdjustEvent(eventToken));
        }

        public void LogPurchase(string eventToken, float price, string currency)
        {
            var adjustEvent = new AdjustEvent(eventToken);
            adjustEvent.setRevenue(price, currency);
            Adjust.trackEvent(adjustEvent);
        }

        /// <summary>
        /// Needs this platform's configuration for its token.
        /// </summary>
        public void OpenRedirectURL()
        {
            Application.OpenURL(string.Format(RedirectURLFormat, _adjustPlatformConfiguration.Token));
        }
    }
}
