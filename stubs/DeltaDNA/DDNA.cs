// Stands in for the deltaDNA SDK's DeltaDNA.DDNA (the SDK is not here): the SDK singleton. It sends nothing over the
// network: each event recorded after StartSDK is kept in Events, in order (before StartSDK the SDK drops it with a
// warning). The user id lives as long as the program does.
using System;
using System.Collections.Generic;

namespace DeltaDNA
{
    public class DDNA
    {
        private static DDNA _instance;

        public static DDNA Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DDNA();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Every event recorded since the SDK started, in order.
        /// </summary>
        public readonly List<GameEvent> Events = new List<GameEvent>();

        public readonly Settings Settings = new Settings();

        public string HashSecret { get; set; }

        public string ClientVersion { get; set; }

        public string PushNotificationToken { get; set; }

        public string AndroidRegistrationID { get; set; }

        public string UserID { get; private set; }

        private bool _hasStarted;
        private Logger.Level _loggingLevel = Logger.Level.WARNING;

        public void SetLoggingLevel(Logger.Level level)
        {
            _loggingLevel = level;
        }

        /// <summary>
        /// Starts the SDK; with no user id yet, a new one is made. The keys and URLs would address the collect and
        /// engage servers, which are not used here.
        /// </summary>
        public void StartSDK(string envKey, string collectURL, string engageURL)
        {
            if (string.IsNullOrEmpty(UserID))
            {
                UserID = Guid.NewGuid().ToString();
            }
            _hasStarted = true;
        }

        /// <summary>
        /// True when the id is not the SDK's current user; the SDK then takes it as its user.
        /// </summary>
        public bool CheckNewUser(string userID)
        {
            if (UserID == userID)
            {
                return false;
            }
            UserID = userID;
            return true;
        }

        public void RecordEvent(GameEvent gameEvent)
        {
            if (!_hasStarted)
            {
                if (_loggingLevel <= Logger.Level.WARNING)
                {
                    Console.WriteLine("[DeltaDNA] SDK not started, event dropped: " + gameEvent.Name);
                }
                return;
            }
            Events.Add(gameEvent);
        }

        /// <summary>
        /// There is no collect server here: the events stay in Events.
        /// </summary>
        public void Upload()
        {
        }
    }
}
