namespace Modules.App.Services.Viber.Type
{
    /// <summary>
    /// Outcome of connecting to the messenger. Nope: declined or cancelled; Wait: no answer came
    /// back in time (or the player went to install the messenger).
    /// </summary>
    public enum ResultConnection
    {
        Success,
        Error,
        Exception,
        Nope,
        Wait
    }
}
