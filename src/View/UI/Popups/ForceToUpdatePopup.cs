/*
 * Shows an update-required popup with a single button whose click is forwarded as
 * UpdateButtonClicked when something subscribes.
 */
using System;
using Modules.App.View.UI.Base;

namespace Modules.App.View.UI.Popups
{
    public class ForceToUpdatePopup : UIPopupView
    {
        #region EVENTS

        public event Action UpdateButtonClicked;

        #endregion

        #region BUTTONS_METHODS

        public void OnUpdateButtonClicked()
        {
            OnUpdateClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        /// <summary>
        /// Skips raising when nothing is subscribed, which avoids calling a null delegate.
        /// </summary>
        private void OnUpdateClicked()
        {
            if (UpdateButtonClicked != null)
                UpdateButtonClicked();
        }

        #endregion
    }
}
