using System;
using Modules.App.View.UI.Base;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Tells of a new best score on the level and offers to share it.
    /// </summary>
    public class NewRecordPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action ShareButtonClicked;

        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        public void OnShareButtonClicked()
        {
            OnShareClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        private void OnShareClicked()
        {
            if (ShareButtonClicked != null)
                ShareButtonClicked();
        }

        #endregion
    }
}
