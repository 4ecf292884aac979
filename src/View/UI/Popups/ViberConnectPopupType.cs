namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// What the messenger connect popup asks for; its texts and the states' handling of Connect follow it.
    /// </summary>
    public enum ViberConnectPopupType
    {
        NoViberConnection,
        ViberConnectionFailed,
        ViberLogin
    }
}
