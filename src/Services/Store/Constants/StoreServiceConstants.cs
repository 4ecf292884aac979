/*
 * Key names used to read store data: a top-level key, groups for external and internal items, and
 * each item's fields such as product id, tag, type, amounts and price.
 */
namespace Modules.App.Services.Store.Constants
{
	public class StoreServiceConstants
	{
		public const string MainDataKey = "store_data";

		public const string ExternalItemsKey = "external";
		public const string InternalItemsKey = "internal";

		public const string ItemProductIDKey = "product_id";
		public const string ItemTagKey = "tag";
		public const string ItemTypeKey = "type";
		public const string ItemBaseAmountKey = "base_amount";
		public const string ItemAdditionalAmountKey = "additional_amount";
		public const string ItemTotalAmountKey = "total_amount";
		public const string ItemPriceTypeKey = "price_type";
		public const string ItemTotalPriceKey = "price_total_amount";
	}
}
