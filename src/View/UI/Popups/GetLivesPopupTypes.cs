namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Simple offers the paid refill only; UseVideoAd also shows the free video-ad option. Simple stays first: it is the popup's default.
    /// </summary>
    public enum GetLivesPopupTypes
    {
        Simple,
        UseVideoAd
    }
}
