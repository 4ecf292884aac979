namespace Modules.App.View.UI.Panels.PopupsPanels.Inbox
{
    /// <summary>
    /// The inbox content: a connect offer without the messenger, the gift list, or the empty inbox.
    /// </summary>
    public enum InboxPanelType
    {
        NoConnectionPanel,
        MessagesPanel,
        NoMessagesPanel
    }
}
