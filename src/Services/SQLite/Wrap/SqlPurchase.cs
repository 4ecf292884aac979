/*
 * Row keyed by a purchase id string with an integer madePurchased value.
 */
using SQLite;

namespace Modules.App.Services.SQLite.Wrap
{
	public class SqlPurchase
	{
		[PrimaryKey]
		public string purchaseId { get; set; }

		public int madePurchased { get; set; }
	}
}
