namespace Modules.App.Services.Viber.Type
{
    /// <summary>
    /// How the player plays: not chosen yet, as a guest, or signed in with the messenger.
    /// </summary>
    public enum TypeSession
    {
        None,
        Guest,
        Viber
    }
}
