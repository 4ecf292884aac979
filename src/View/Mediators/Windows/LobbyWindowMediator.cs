using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Windows;

namespace Modules.App.View.Mediators.Windows
{
    /// <summary>
    /// Mediator for the map screen's window: its inbox button opens the inbox, and the resource bar
    /// that LobbyState shows with the window goes when the window does. The settings and resource
    /// corners have their own mediators.
    /// </summary>
    public class LobbyWindowMediator : WindowViewMediator
    {
        private LobbyWindow _lobbyWindow;

        protected override void Activation()
        {
            _lobbyWindow = (LobbyWindow)_view;
            _lobbyWindow.Hiding += LobbyWindow_Hiding;
            _lobbyWindow.InboxButtonClicked += LobbyWindow_InboxClicked;
        }

        protected override void Deactivation()
        {
            _lobbyWindow.Hiding -= LobbyWindow_Hiding;
            _lobbyWindow.InboxButtonClicked -= LobbyWindow_InboxClicked;
            _lobbyWindow = null;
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
