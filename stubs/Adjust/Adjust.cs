// Stands in for the Adjust SDK's com.adjust.sdk.Adjust (the SDK is not here). It sends nothing over the network: each
// event tracked after start is kept in TrackedEvents, in order (before start the SDK drops it with an error line).
// In offline mode the SDK would hold events back to send later; here they are kept either way.
using System;
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public static class Adjust
    {
        /// <summary>
        /// Every event tracked since start, in order.
        /// </summary>
        public static readonly List<AdjustEvent> TrackedEvents = new List<AdjustEvent>();

        private static AdjustConfig _config;

        public static bool IsOffline { get; private set; }

        public static void start(AdjustConfig adjustConfig)
        {
            _config = adjustConfig;
        }

        public static void setOfflineMode(bool enabled)
        {
            IsOffline = enabled;
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            if (_config == null)
            {
                Console.WriteLine("[Adjust] SDK not started, event dropped: " + adjustEvent.EventToken);
                return;
            }
            TrackedEvents.Add(adjustEvent);
        }
    }
}
