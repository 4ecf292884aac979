/*
 * Mediates the quit-game confirmation popup. Play-on plays the close-click sound and hides the
 * popup, while quit plays the click sound and exits the application. Showing and hiding play the
 * popup open and close sounds.
 */
using UnityEngine;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    public class QuitGamePopupMediator : PopupViewMediator
    {
        private QuitGamePopup _quitGamePopup;

        protected override void Activation()
        {
            // The cast throws if this mediator is attached to any other view type.
            _quitGamePopup = (QuitGamePopup) _view;
            _quitGamePopup.Showing += QuitLevelPopup_Showing;
            _quitGamePopup.Hiding += QuitLevelPopup_Hiding;
            _quitGamePopup.PlayOnButtonClicked += QuitLevelPopup_PlayOnClicked;
            _quitGamePopup.QuitGameButtonClicked += QuitLevelPopup_QuitLevelClicked;
        }

        protected override void Deactivation()
        {
            _quitGamePopup.Showing -= QuitLevelPopup_Showing;
            _quitGamePopup.Hiding -= QuitLevelPopup_Hiding;
            _quitGamePopup.PlayOnButtonClicked -= QuitLevelPopup_PlayOnClicked;
            _quitGamePopup.QuitGameButtonClicked -= QuitLevelPopup_QuitLevelClicked;
            // Nulled only after all four handlers are detached from the view.
            _quitGamePopup = null;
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
            _appInject.UIService.Hide(_quitGamePopup);
        }

        private void QuitLevelPopup_QuitLevelClicked()
        {
            _appInject.SoundService.PlayClickSfx();
            // Unity ignores Application.Quit in the Editor, so this exits only a built player.
            Application.Quit();
        }
    }
}
