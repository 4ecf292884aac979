namespace Modules.App.Services.Viber.Type
{
    /// <summary>
    /// Kind of messenger message sent to a friend.
    /// </summary>
    public enum MessageType
    {
        Invitation,
        Help,
        BragsBeatMe,
        Reward
    }
}
