namespace Modules.App.Data.Powerups
{
    /// <summary>
    /// App power-up. None is no power-up; DomainTypeConverter maps the others to the core's
    /// TypePower and the server's ids.
    /// </summary>
    public enum PowerUpType
    {
        None,
        RemoveOne,
        RemoveLine,
        SwapTwo,
        Remove3Area3x3,
        Shuffle
    }
}
