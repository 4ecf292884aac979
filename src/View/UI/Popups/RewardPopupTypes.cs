namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Notification only tells of a reward; NotificationAndReceive also offers to claim it.
    /// </summary>
    public enum RewardPopupTypes
    {
        Notification,
        NotificationAndReceive
    }
}
