/*
 * Per-level statistics row keyed by levelId: hightScore, amountStarts, and counters of plays,
 * wins, three-star wins and losses.
 */
using SQLite;

namespace Modules.App.Services.SQLite.Wrap
{
	public class SqlLevel
	{
		[PrimaryKey]
		public int levelId { get; set; }

		public int hightScore { get; set; }

		public int amountStarts { get; set; }

		public int playedTimes { get; set; }

		public int numberOfWins { get; set; }

		public int numberOfWinsWith3Stars { get; set; }

		public int numberOfLose { get; set; }

	}
}
