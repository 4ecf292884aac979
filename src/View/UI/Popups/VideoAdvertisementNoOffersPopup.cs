/*
 * A popup view with Close and Ok click methods. Each goes through a private callback that raises
 * the matching event with no data, and only when something subscribes.
 */
using System;
using Modules.App.View.UI.Base;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Tells that no video ad is on offer right now.
    /// </summary>
    public class VideoAdvertisementNoOffersPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action OkButtonClicked;

        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        public void OnOkButtonClicked()
        {
            OnOkClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        private void OnOkClicked()
        {
            if (OkButtonClicked != null)
                OkButtonClicked();
        }

        #endregion
    }
}
