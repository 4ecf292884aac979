/*
 * Connects the information popup view to the sound and UI services: showing and hiding play the
 * open and close sounds, and the okay button hides the popup. The three subscriptions made in
 * Activation are removed in Deactivation before the reference is cleared. The inbox mediator marks
 * this same popup modal while the inbox is visible.
 */
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    public class InformationPopupMediator : PopupViewMediator
    {
        #region Private properties

        /// <summary>
        /// Typed view cast from _view in Activation; it is null after Deactivation.
        /// </summary>
        private InformationPopup _informationPopup;

        #endregion

        #region Methods

        protected override void Activation()
        {
            _informationPopup = (InformationPopup)_view;

            _informationPopup.Showing += InformationPopup_Showing;
            _informationPopup.Hiding += InformationPopup_Hiding;
            _informationPopup.OkayButtonClicked += InformationPopup_OkayClicked;
        }

        protected override void Deactivation()
        {
            _informationPopup.Showing -= InformationPopup_Showing;
            _informationPopup.Hiding -= InformationPopup_Hiding;
            _informationPopup.OkayButtonClicked -= InformationPopup_OkayClicked;

            _informationPopup = null;
        }

        #region Event methods

        private void InformationPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
        }

        private void InformationPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
        }

        private void InformationPopup_OkayClicked()
        {
            // Okay plays the close-click sound because it dismisses the popup.
            _appInject.SoundService.PlayCloseClickSfx();

            _appInject.UIService.Hide(_informationPopup);
        }

        #endregion

        #endregion
    }
}
