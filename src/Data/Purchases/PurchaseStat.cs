/*
 * Count of purchases made for one purchase id.
 */
namespace Modules.App.Data.Purchases
{
    public class PurchaseStat
    {
        public string PurchaseId;
        public int MadePurchase;
    }
}
