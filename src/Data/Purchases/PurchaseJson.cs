/*
 * Flat store entry: tag, product id, resource type with base, additional and total amounts, and a
 * price type with its amount.
 */
using Modules.App.Data.Resources;

namespace Modules.App.Data.Purchases
{
    public class PurchaseJson
    {
        public string tag;
        public string product_id;
        public VirtualResourceType type;
        public int base_amount;
        public int additional_amount;
        public int total_amount;
        public VirtualResourceType price_type;
        public float price_total_amount;
    }
}
