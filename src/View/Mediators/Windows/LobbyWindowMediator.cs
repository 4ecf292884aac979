using Modules.App.Data.Tutorial;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Windows;

namespace Modules.App.View.Mediators.Windows
{
    /// <summary>
    /// Mediator for the map screen's window: its inbox button opens the inbox, and the resource bar,
    /// settings and social corners show only once the hard tutorial is done. The settings and
    /// resource corners have their own mediators.
    /// </summary>
    public class LobbyWindowMediator : WindowViewMediator
    {
        private LobbyWindow _lobbyWindow;

        protected override void Activation()
        {
            _lobbyWindow = (LobbyWindow)_view;
            _lobbyWindow.Showing += LobbyWindow_Showing;
            _lobbyWindow.Hiding += LobbyWindow_Hiding;
            _lobbyWindow.InboxButtonClicked += LobbyWindow_InboxClicked;
        }

        protected override void Deactivation()
        {
            _lobbyWindow.Showing -= LobbyWindow_Showing;
            _lobbyWindow.Hiding -= LobbyWindow_Hiding;
            _lobbyWindow.InboxButtonClicked -= LobbyWindow_InboxClicked;
            _lobbyWindow = null;
        }

        private void LobbyWindow_Showing()
        {
            bool isHardTutorialEnded = _appInject.TutorialCommands.IsTutorialCompleteByCategory(TutorialCategoryType.Hard);
            if (isHardTutorialEnded)
            {
                _appInject.UIService.ResourcesPanel.SetupPanels();
                _appInject.UIService.Show(_appInject.UIService.ResourcesPanel);
            }
            _lobbyWindow.SetSettingsPanelActive(isHardTutorialEnded);
            _lobbyWindow.SetSocialPanelActive(isHardTutorialEnded);
            _lobbyWindow.SetMessagesCount(_appInject.GiftsModel.IncomingGiftsCount);
        }

        private void LobbyWindow_Hiding()
        {
            _appInject.UIService.Hide(_appInject.UIService.ResourcesPanel);
        }

        private void LobbyWindow_InboxClicked()
        {
            _appInject.SoundService.PlayClickSfx();
            _appInject.UIService.ShowInboxMessagesPopup();
        }
    }
}
