/*
 * Row keyed by Id holding a user id plus static and locale version numbers.
 */
using SQLite;

namespace Modules.App.Services.SQLite.Wrap
{
	public class SqlDescription
	{
		[PrimaryKey]
		public int Id { get; set; }

		public int UserId { get; set; }

		public int StaticVersion { get; set; }

		public int LocaleVersion { get; set; }
	}
}
