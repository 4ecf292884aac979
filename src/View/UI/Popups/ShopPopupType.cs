namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Ready lists the store's products; Loading waits for the store's list.
    /// </summary>
    public enum ShopPopupType
    {
        Ready,
        Loading
    }
}
