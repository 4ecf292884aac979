/*
 * Connects the invite-confirm popup view to the sound and UI services: showing and hiding play the
 * open and close sounds, and the close button hides the popup. Confirming only plays a click, so
 * the popup stays open. Activation also caches the social-activity popup from UIService alongside
 * the typed view.
 */
using Modules.App.Data.Users;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    public class InviteConfirmPopupMediator : PopupViewMediator
    {
        #region Private properties

        private InviteConfirmPopup _inviteConfirmPopup;

        /// <summary>
        /// Cached from UIService in Activation; Deactivation does not clear it.
        /// </summary>
        private SocialActivityPopup _socialActivityPopup;

        #endregion

        #region Private methods

        /// <summary>
        /// Reads the player model on each access instead of caching the player.
        /// </summary>
        private Player _currentPlayer
        {
            get { return _appInject.PlayerModel.CurrentPlayer; }
        }

        #endregion

        #region Methods

        protected override void Activation()
        {
            _inviteConfirmPopup = (InviteConfirmPopup)_view;

            _socialActivityPopup = _appInject.UIService.SocialActivityPopup;

            _inviteConfirmPopup.Showing += InviteConfirmPopup_Showing;
            _inviteConfirmPopup.Hiding += InviteConfirmPopup_Hiding;
            _inviteConfirmPopup.CloseButtonClicked += InviteConfirmPopup_CloseClicked;
            _inviteConfirmPopup.ConfirmInviteButtonClicked += InviteConfirmPopup_ConfirmInviteClicked;
        }

        protected override void Deactivation()
        {
            _inviteConfirmPopup.Showing -= InviteConfirmPopup_Showing;
            _inviteConfirmPopup.Hiding -= InviteConfirmPopup_Hiding;
            _inviteConfirmPopup.CloseButtonClicked -= InviteConfirmPopup_CloseClicked;
            _inviteConfirmPopup.ConfirmInviteButtonClicked -= InviteConfirmPopup_ConfirmInviteClicked;

            // Cleared after unsubscribing; the close and hiding handlers read it.
            _inviteConfirmPopup = null;
        }

        #region Event methods

        private void InviteConfirmPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
        }

        private void InviteConfirmPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();

            string userID = _inviteConfirmPopup.UserID;
        }

        /// <summary>
        /// The user id comes with the view event; only a click sound plays.
        /// </summary>
        private void InviteConfirmPopup_ConfirmInviteClicked(string userID)
        {
            _appInject.SoundService.PlayClickSfx();
        }

        private void InviteConfirmPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();

            _appInject.UIService.Hide(_inviteConfirmPopup);
        }

        #endregion

        #endregion
    }
}
