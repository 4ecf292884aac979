/*
 * Player state row keyed by id, covering coins, lives and their timers, social progress, login and
 * connection counters, rate-us state and account identifiers, each in its own column.
 */
using SQLite;

namespace Modules.App.Services.SQLite.Wrap
{
	public class SqlPlayer
	{
		[PrimaryKey]
		public int id { get; set; }

		public int messageSeq { get; set; }

		public int coins { get; set; }

		public int lives { get; set; }

		public int socialLevel { get; set; }

		public int socialPoints { get; set; }

		public int lastUnlockLevel { get; set; }

		public int numberConnectViber { get; set; }

		public int numberConnectGuest { get; set; }

		public string userId { get; set; }

		public string token { get; set; }

		public string powerUps { get; set; }

		public string name { get; set; }

		public long timeToFullLifes { get; set; }

		public long timeToFullLifesServer { get; set; }

		public bool hasHookLife { get; set; }

		public bool askedTypeSession { get; set; }

		public bool isFreeCoinsShowed { get; set; }

		public int rateUsChoice { get; set; }

		public long previousRateusShowingDate { get; set; }

		public int numberInApps { get; set; }

		public string countryCode { get; set; }

		public int loginGuestCount { get; set; }

		public int loginViberCount { get; set; }

		public bool isTester { get; set; }

		public string hash { get; set; }

		public string originalId { get; set; }

		/// <summary>
		/// Does nothing, so player fields stay as plain columns; it keeps the same Encode/Decode
		/// shape as SqProgress.
		/// </summary>
		public void Encode(SQLEncode encode)
		{
		}

		/// <summary>
		/// Returns this same instance unchanged, unlike SqProgress.Decode, which builds a new
		/// object and may return null.
		/// </summary>
		public SqlPlayer Decode(SQLEncode decode)
		{
			return this;
		}
	}
}
