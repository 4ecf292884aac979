/*
 * Row holding a seed id and a byte blob under an auto-incremented key.
 */
using SQLite;

namespace Modules.App.Services.SQLite.Wrap
{
	public class SqKarma
	{
		[AutoIncrement, PrimaryKey]
		public int id { get; set; }

		public int seedId;

		public byte[] data { get; set; }
	}
}
