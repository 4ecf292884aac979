/*
 * Reports the popup's okay button as OkayButtonClicked, raised only when something listens, so a
 * click with no subscriber does nothing; dismissing the popup is up to the subscriber.
 */
using System;
using Modules.App.View.UI.Base;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Tells that a purchase did not go through.
    /// </summary>
    public class PurchaseFailedPopup : UIPopupView
    {
        #region EVENTS

        public event Action OkayButtonClicked;

        #endregion

        #region BUTTONS_METHODS

        public void OnOkayButtonClicked()
        {
            OnOkayClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnOkayClicked()
        {
            if (OkayButtonClicked != null)
                OkayButtonClicked();
        }

        #endregion
    }
}
