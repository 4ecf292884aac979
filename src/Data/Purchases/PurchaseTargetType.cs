namespace Modules.App.Data.Purchases
{
    /// <summary>
    /// External purchases are paid in the store with real money; internal ones with coins.
    /// </summary>
    public enum PurchaseTargetType
    {
        External,
        Internal
    }
}
