/*
 * Connects the content-locker popup view to the sound and UI services. Activation casts the shared
 * view and subscribes five handlers, and Deactivation removes the same five and clears the
 * reference, so the handlers run only between those calls. Close and continue both hide the popup,
 * while unlock only plays a click sound and changes no state.
 */
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    public class ContentLockerPopupMediator : PopupViewMediator
    {
        #region Private properties

        /// <summary>
        /// Typed view cast from _view in Activation; it is null after Deactivation.
        /// </summary>
        private ContentLockerPopup _contentLockerPopup;

        #endregion

        #region Methods

        protected override void Activation()
        {
            _contentLockerPopup = (ContentLockerPopup)_view;

            _contentLockerPopup.Showing += ContentLockerPopup_Showing;
            _contentLockerPopup.Hiding += ContentLockerPopup_Hiding;
            _contentLockerPopup.CloseButtonClicked += ContentLockerPopup_CloseClicked;
            _contentLockerPopup.UnlockButtonClicked += ContentLockerPopup_UnlockClicked;
            _contentLockerPopup.ContinueButtonClicked += ContentLockerPopup_ContinueClicked;
        }

        protected override void Deactivation()
        {
            _contentLockerPopup.Showing -= ContentLockerPopup_Showing;
            _contentLockerPopup.Hiding -= ContentLockerPopup_Hiding;
            _contentLockerPopup.CloseButtonClicked -= ContentLockerPopup_CloseClicked;
            _contentLockerPopup.UnlockButtonClicked -= ContentLockerPopup_UnlockClicked;
            _contentLockerPopup.ContinueButtonClicked -= ContentLockerPopup_ContinueClicked;

            // Cleared only after unsubscribing, because the close and continue handlers read it.
            _contentLockerPopup = null;
        }

        #region Event methods

        private void ContentLockerPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
        }

        private void ContentLockerPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
        }

        private void ContentLockerPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();

            _appInject.UIService.Hide(_contentLockerPopup);
        }

        /// <summary>
        /// Plays the click sound only; the popup stays open.
        /// </summary>
        private void ContentLockerPopup_UnlockClicked()
        {
            _appInject.SoundService.PlayClickSfx();
        }

        /// <summary>
        /// Has the same effect as close; the only difference is which sound plays.
        /// </summary>
        private void ContentLockerPopup_ContinueClicked()
        {
            _appInject.SoundService.PlayClickSfx();

            _appInject.UIService.Hide(_contentLockerPopup);
        }

        #endregion

        #endregion
    }
}
