/*
 * Asks the user to confirm an invite for one user. The caller stores the user ID with SetUserID
 * before the confirm click, and that click raises ConfirmInviteButtonClicked with the stored ID.
 * Close and fader clicks raise parameterless events.
 */
using System;
using Modules.App.View.UI.Base;

namespace Modules.App.View.UI.Popups
{
    public class InviteConfirmPopup : UIPopupView
    {
        #region PRIVATE_VARS

        /// <summary>
        /// Stays null until SetUserID runs, so a confirm before that passes null to listeners; each
        /// call overwrites the previous ID.
        /// </summary>
        private string _userID;

        #endregion

        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action FaderButtonClicked;
        public event Action<string> ConfirmInviteButtonClicked;

        #endregion

        #region GETTERS_SETTERS

        public string UserID
        {
            get { return _userID; }
        }

        #endregion

        #region PUBLIC_METHODS

        public void SetUserID(string userID)
        {
            _userID = userID;
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        public void OnFaderButtonClicked()
        {
            OnFaderClicked();
        }

        public void OnConfirmInviteButtonClicked()
        {
            OnConfirmInviteClicked();
        }
        
        #endregion

        #region EVENT_CALLBACKS

        /// <summary>
        /// Reads the field at click time, so listeners receive the most recent SetUserID value.
        /// </summary>
        private void OnConfirmInviteClicked()
        {
            if (ConfirmInviteButtonClicked != null)
                ConfirmInviteButtonClicked(_userID);
        }

        
        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        private void OnFaderClicked()
        {
            if (FaderButtonClicked != null)
                FaderButtonClicked();
        }

        #endregion
    }
}
