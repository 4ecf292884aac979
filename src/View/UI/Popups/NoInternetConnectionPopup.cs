/*
 * Turns the popup's close button into the CloseButtonClicked event, raised only when something has
 * subscribed, since invoking a null event would throw; closing is left to the subscriber.
 */
using System;
using Modules.App.View.UI.Base;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Tells that the action needs a connection to the internet.
    /// </summary>
    public class NoInternetConnectionPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;

        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        #endregion
    }
}
