using System;
using Modules.App.Data.Users;
using Modules.App.Services.Base;
using Modules.App.Services.Network.Data;

namespace Modules.App.Services.Client
{
	/// <summary>
	/// The lives timeline. Times are milliseconds counted from the start of year 1, UTC, the format
	/// the bonus timer uses. The player keeps the instant his lives are full twice: TimeToFullLifes
	/// on the device clock and TimeToFullLifesServer on the server clock. A timeFromServer of 0
	/// means no server time is known, and the device clock is used.
	/// Life n (1 to 5) takes LIVE_n_REGENERATION_TIMER seconds to come back, and the lives come back
	/// one after another: with 3 lives the fourth comes LIVE_5 seconds before the lives are full.
	/// </summary>
	public class TimeLifeController : ServiceBase
	{
		private static readonly DateTime UnixEpoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Regeneration time of each life in milliseconds; index 0 is the first life. All zero
		/// until UpdateTimeline has read the static constants.
		/// </summary>
		long[] _timeline = new long[Player.DefaultAmountLifes];

		Player _currentPlayer         { get { return _appInject.PlayerModel.CurrentPlayer; } }
		int _maxLifes                 { get { return _timeline.Length; } }

		public TimeLifeController()
		{
		}

		/// <summary>
		/// Reads the regeneration timers from the static constants, so it must run after
		/// ConstantStatic.ApplyConstantsStatic.
		/// </summary>
		public void UpdateTimeline()
		{
			_timeline = new long[]
			{
				GetLongTime (ConstantStatic.Live1RegenerationTimer),
				GetLongTime (ConstantStatic.Live2RegenerationTimer),
				GetLongTime (ConstantStatic.Live3RegenerationTimer),
				GetLongTime (ConstantStatic.Live4RegenerationTimer),
				GetLongTime (ConstantStatic.Live5RegenerationTimer)
			};
		}

		/// <summary>
		/// Returns false, changing nothing, when the lives are already full. The life on its way
		/// keeps its countdown; more lives than the maximum are not given.
		/// </summary>
		public bool AddLifes(int numberLifes, long timeFromServer)
		{
			UpdateTimeProgressAndLifes (timeFromServer);
			if (_currentPlayer.Lifes >= _maxLifes)
			{
				return false;
			}

			SetLifes (Math.Min (_currentPlayer.Lifes + numberLifes, _maxLifes), timeFromServer);
			return true;
		}

		/// <summary>
		/// Returns false, changing nothing, when no life is left. Losing a life from full lives
		/// starts the countdown now; otherwise the life on its way keeps its countdown.
		/// </summary>
		public bool RemoveLifes(int numberLifes, long timeFromServer)
		{
			UpdateTimeProgressAndLifes (timeFromServer);
			if (_currentPlayer.Lifes <= 0)
			{
				return false;
			}

			SetLifes (Math.Max (_currentPlayer.Lifes - numberLifes, 0), timeFromServer);
			return true;
		}

		/// <summary>
		/// Gives back the lives whose time has come and returns the time left to the next one, as
		/// UpdateTimeProgress does.
		/// </summary>
		public DateTime UpdateTimeProgressAndLifes(long timeFromServer)
		{
			long timeToFullLifes = GetTimeToFullLifes (timeFromServer);
			int lifes = _currentPlayer.Lifes;
			// A life is back once the lives above it need no more than the time left.
			while (lifes < _maxLifes && timeToFullLifes <= GetRegenerationTime (lifes + 1))
			{
				lifes++;
			}
			_currentPlayer.Lifes = lifes;

			return UpdateTimeProgress (timeFromServer);
		}

		/// <summary>
		/// Returns the time left to the next life as a time of day (4 minutes 30 seconds left gives
		/// 00:04:30), 00:00:00 with full lives or when the next life is due. A server time also sets
		/// the device instant from the server one, so the server clock wins.
		/// </summary>
		public DateTime UpdateTimeProgress(long timeFromServer)
		{
			long timeToFullLifes = GetTimeToFullLifes (timeFromServer);
			if (timeFromServer != 0)
			{
				SetTimeToFullLifes (timeToFullLifes, timeFromServer);
			}

			long timeToNextLife = 0;
			if (_currentPlayer.Lifes < _maxLifes)
			{
				timeToNextLife = Math.Max (timeToFullLifes - GetRegenerationTime (_currentPlayer.Lifes + 1), 0);
			}

			DateTime timer = new DateTime (1, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			return timer.AddMilliseconds (timeToNextLife);
		}

		public long GetCurrentTime()
		{
			return DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
		}

		/// <summary>
		/// Turns a server timestamp (Unix seconds) into milliseconds from year 1.
		/// </summary>
		public long UnixTimeStampConvert(long timestamp)
		{
			return UnixEpoch.AddSeconds (timestamp).Ticks / TimeSpan.TicksPerMillisecond;
		}

		/// <summary>
		/// Turns a duration in seconds, as the static constants give it, into milliseconds.
		/// </summary>
		public long GetLongTime(long seconds)
		{
			return TimeSpan.FromSeconds (seconds).Ticks / TimeSpan.TicksPerMillisecond;
		}

		/// <summary>
		/// Expects the lives already brought up to date, so the life on its way is not yet due.
		/// </summary>
		void SetLifes(int numberLifes, long timeFromServer)
		{
			long timeToNextLife;
			if (_currentPlayer.Lifes < _maxLifes)
			{
				timeToNextLife = GetTimeToFullLifes (timeFromServer) - GetRegenerationTime (_currentPlayer.Lifes + 1);
			}
			else
			{
				timeToNextLife = numberLifes < _maxLifes ? _timeline[numberLifes] : 0;
			}

			_currentPlayer.Lifes = numberLifes;

			long timeToFullLifes = 0;
			if (numberLifes < _maxLifes)
			{
				timeToFullLifes = timeToNextLife + GetRegenerationTime (numberLifes + 1);
			}
			SetTimeToFullLifes (timeToFullLifes, timeFromServer);
		}

		/// <summary>
		/// Time the lives above numberLifes take to come back: for 3 it is the time of lives 4 and
		/// 5, for 5 it is 0.
		/// </summary>
		long GetRegenerationTime(int numberLifes)
		{
			long time = 0;
			for (int i = numberLifes; i < _maxLifes; i++)
			{
				time += _timeline[i];
			}
			return time;
		}

		/// <summary>
		/// Milliseconds left until the lives are full; zero or less when they are.
		/// </summary>
		long GetTimeToFullLifes(long timeFromServer)
		{
			if (timeFromServer == 0)
			{
				return _currentPlayer.TimeToFullLifes - GetCurrentTime ();
			}
			return _currentPlayer.TimeToFullLifesServer - UnixTimeStampConvert (timeFromServer);
		}

		/// <summary>
		/// Without a server time the server instant is taken from the device clock.
		/// </summary>
		void SetTimeToFullLifes(long timeToFullLifes, long timeFromServer)
		{
			long currentTime = GetCurrentTime ();
			long currentServerTime = timeFromServer == 0 ? currentTime : UnixTimeStampConvert (timeFromServer);
			_currentPlayer.TimeToFullLifes = currentTime + timeToFullLifes;
			_currentPlayer.TimeToFullLifesServer = currentServerTime + timeToFullLifes;
		}
	}
}
