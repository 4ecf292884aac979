/*
 * Mediates the quit-level confirmation popup. Opening and closing play the popup sounds. The
 * play-on button plays the close-click sound and hides the popup.
 */
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    public class QuitLevelPopupMediator : PopupViewMediator
    {
        private QuitLevelPopup _quitLevelPopup;

        protected override void Activation()
        {
            // The cast throws if this mediator is attached to any other view type.
            _quitLevelPopup = (QuitLevelPopup) _view;
            _quitLevelPopup.Showing += QuitLevelPopup_Showing;
            _quitLevelPopup.Hiding += QuitLevelPopup_Hiding;
            _quitLevelPopup.PlayOnButtonClicked += QuitLevelPopup_PlayOnClicked;
            _quitLevelPopup.QuitLevelButtonClicked += QuitLevelPopup_QuitLevelClicked;
        }

        protected override void Deactivation()
        {
            _quitLevelPopup.Showing -= QuitLevelPopup_Showing;
            _quitLevelPopup.Hiding -= QuitLevelPopup_Hiding;
            _quitLevelPopup.PlayOnButtonClicked -= QuitLevelPopup_PlayOnClicked;
            _quitLevelPopup.QuitLevelButtonClicked -= QuitLevelPopup_QuitLevelClicked;
            // Nulled only after all four handlers are detached from the view.
            _quitLevelPopup = null;
        }

        private void QuitLevelPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
        }

        private void QuitLevelPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
        }

        private void QuitLevelPopup_PlayOnClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();
            _appInject.UIService.Hide(_quitLevelPopup);
        }

        private void QuitLevelPopup_QuitLevelClicked()
        {
            _appInject.SoundService.PlayClickSfx();
        }
    }
}
