/*
 * Purchase made of its target type, its product and its price.
 */
namespace Modules.App.Data.Purchases
{
    public class Purchase
    {
        public PurchaseTargetType TargetType;
        public PurchaseProduct Product;
        public PurchasePrice Price;
    }
}
