namespace Modules.App.Data.Purchases
{
    /// <summary>
    /// Why a purchase failed: the store purchase was cancelled or failed, or the server did not
    /// complete a purchase made with coins.
    /// </summary>
    public enum PurchaseFailTypes
    {
        PurchaseCancelled,
        PurchaseFailed,
        ServerFailed
    }
}
