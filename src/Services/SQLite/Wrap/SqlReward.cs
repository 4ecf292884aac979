/*
 * Auto-incremented key, so repeated rewardId values each get their own row.
 */
using SQLite;

namespace Modules.App.Services.SQLite.Wrap
{
	public class SqlReward
	{
		[PrimaryKey, AutoIncrement]
		public int id { get; set; }

		public int rewardId { get; set; }

		public SqlReward()
		{
		}
	}
}
