namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// The social popup's tabs: gifts to friends who play, invites to friends who do not.
    /// </summary>
    public enum SocialActivityPopupType
    {
        GiftPopup,
        InvitePopup
    }
}
