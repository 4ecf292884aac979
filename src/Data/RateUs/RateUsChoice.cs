namespace Modules.App.Data.RateUs
{
    /// <summary>
    /// The player's answer to the rate-us popup; None until answered.
    /// </summary>
    public enum RateUsChoice
    {
        None,
        Accept,
        Reject,
        Later
    }
}
