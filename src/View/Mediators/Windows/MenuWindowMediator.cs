/*
 * Turns taps on the start screen's two connect buttons into signals. Activation casts the view and
 * subscribes both handlers, and Deactivation unsubscribes them and clears the field, so taps reach
 * the handlers only between those two calls. Each handler plays the click sound and then
 * dispatches its parameterless signal.
 */
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Windows;

namespace Modules.App.View.Mediators.Windows
{
    /// <summary>
    /// Mediator for the start screen's connection menu: its buttons start the Viber or the guest
    /// sign-in, which MenuState carries out.
    /// </summary>
    public class MenuWindowMediator : WindowViewMediator
    {
        private MenuWindow _menuWindow;

        protected override void Activation()
        {
            // The cast throws InvalidCastException if the mediator's view is not a MenuWindow.
            _menuWindow = (MenuWindow)_view;
            _menuWindow.ConnectToViberButtonClicked += MenuWindow_ConnectToViberClicked;
            _menuWindow.ConnectAsGuestButtonClicked += MenuWindow_ConnectAsGuestClicked;
        }

        protected override void Deactivation()
        {
            _menuWindow.ConnectToViberButtonClicked -= MenuWindow_ConnectToViberClicked;
            _menuWindow.ConnectAsGuestButtonClicked -= MenuWindow_ConnectAsGuestClicked;
            _menuWindow = null;
        }

        private void MenuWindow_ConnectToViberClicked()
        {
            _appInject.SoundService.PlayClickSfx();
            _appInject.ConnectToViberSignal.Dispatch();
        }

        private void MenuWindow_ConnectAsGuestClicked()
        {
            _appInject.SoundService.PlayClickSfx();
            _appInject.ConnectAsGuestSignal.Dispatch();
        }
    }
}
