namespace Common.Utils
{
    /// <summary>
    /// Part of the app a DebugUtils line comes from; it is written in front of the message.
    /// </summary>
    public enum DebugGroup
    {
        Application,
        Server,
        Viber,
        IAP,
        Cheats,
        Other
    }
}
