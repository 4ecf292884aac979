namespace Modules.App.Services.Analytics
{
    /// <summary>
    /// Kind of message posted to a friend, as reported to analytics.
    /// </summary>
    public enum PostObjectsTypes
    {
        Invite,
        Gift,
        Brag
    }
}
