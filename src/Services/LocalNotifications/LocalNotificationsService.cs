using System;
using Modules.App.Services.Base;
using Modules.App.Services.Const;

namespace Modules.App.Services.LocalNotifications
{
    /// <summary>
    /// Schedules the game's notifications on the device. LocalizationService must be initialized
    /// first, since the texts are looked up when they are scheduled.
    /// </summary>
    public class LocalNotificationsService : ServiceBase
    {
        /// <summary>
        /// The retention keys name the day they are shown on: push_d2 two days, push_d7 seven days
        /// after the game was last started.
        /// </summary>
        private static readonly TimeSpan FirstRetentionDelay = TimeSpan.FromDays(2);
        private static readonly TimeSpan SecondRetentionDelay = TimeSpan.FromDays(7);

        
//-----------------------------------------------------------------
//                      Public Methods
//----------------------------------------------------------------- 
        #region Public Methods
        
        public LocalNotificationsService()
        {
        }

        /// <summary>
        /// Replaces what was scheduled before, so each start of the game moves the reminders on
        /// instead of adding more.
        /// </summary>
        public void SetRetentionNotifications()
        {
            LocalNotificationsDevice.CancelAll();

            Schedule(AppTexts.Notifications_FirstRetentionMessageKey, FirstRetentionDelay);
            Schedule(AppTexts.Notifications_SecondRetentionMessageKey, SecondRetentionDelay);
        }
        
        #endregion
       
//-----------------------------------------------------------------
//                      Private Methods
//----------------------------------------------------------------- 	
        #region Private Methods

        private void Schedule(string messageKey, TimeSpan delay)
        {
            string text = _appInject.LocalizationService.Get(messageKey);
            LocalNotificationsDevice.Schedule(AppTexts.Game_Title, text, delay);
        }
        
        #endregion
    }
}
