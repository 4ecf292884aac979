/*
 * Plays the open and close sounds of the no-internet popup and hides it when its Close button is
 * tapped. Activation casts the view and subscribes three handlers, and Deactivation removes the
 * same three before dropping the view.
 */
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    /// <summary>
    /// Mediator for the no-internet notice, which only its Close button hides: back cannot close it.
    /// </summary>
    public class NoInternetConnectionPopupMediator : PopupViewMediator
    {
        private NoInternetConnectionPopup _noInternetConnectionPopup;

        protected override void Activation()
        {
            // The cast throws InvalidCastException if this mediator is given a view of another
            // type.
            _noInternetConnectionPopup = (NoInternetConnectionPopup)_view;
            _noInternetConnectionPopup.Showing += NoInternetConnectionPopup_Showing;
            _noInternetConnectionPopup.Hiding += NoInternetConnectionPopup_Hiding;
            _noInternetConnectionPopup.CloseButtonClicked += NoInternetConnectionPopup_CloseClicked;
        }

        protected override void Deactivation()
        {
            _noInternetConnectionPopup.Showing -= NoInternetConnectionPopup_Showing;
            _noInternetConnectionPopup.Hiding -= NoInternetConnectionPopup_Hiding;
            _noInternetConnectionPopup.CloseButtonClicked -= NoInternetConnectionPopup_CloseClicked;
            // Cleared after the removals because they read the field; nulling it first would make
            // them throw a null reference exception.
            _noInternetConnectionPopup = null;
        }

        private void NoInternetConnectionPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
        }

        private void NoInternetConnectionPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
        }

        private void NoInternetConnectionPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();
            _appInject.UIService.Hide(_noInternetConnectionPopup);
        }
    }
}
