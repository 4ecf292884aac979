/*
 * Row keyed by id holding a numberLevel value.
 */
using SQLite;

namespace Modules.App.Services.SQLite.Wrap
{
	public class SqlTutorialLevel
	{
		[PrimaryKey]
		public int id { get; set; }

		public int numberLevel { get; set; }

		public SqlTutorialLevel()
		{
		}
	}
}
