/*
 * Maps a GameHistory to a SQLite row: its level and seed ids get their own columns, and the whole
 * object is kept as JSON that deserializeHistory parses back.
 */
using m3core.v3.game;
using Newtonsoft.Json;
using SQLite;

namespace Modules.App.Services.SQLite.Wrap
{
	public class SqGameHistory
	{
		[PrimaryKey, AutoIncrement]
		public int id { get; set; }

		public int levelId { get; set; }

		public int seedId { get; set; }

		public string history { get; set; }

		public SqGameHistory()
		{
		}

		public SqGameHistory(GameHistory history)
		{
			this.levelId = history.levelId;
			this.seedId = history.seedId;
			this.history = JsonConvert.SerializeObject(history);
		}

		public GameHistory deserializeHistory()
		{
			return JsonConvert.DeserializeObject<GameHistory>(this.history);
		}
	}
}
