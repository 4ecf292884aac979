/*
 * Tracks a daily bonus on the current player, whose bonus index and next-bonus time are read and
 * written through the properties below. The time is stored as milliseconds counted from 0001-01-01
 * and is compared with DateTime.Now in the same unit. IsCanPickUpBonus reports whether that time
 * has passed, PickUpBonus advances the index and moves the time on by one day, and CheckBonus
 * resets the index when the time passed a full day or more ago.
 */
using System;
using Modules.App.Data.Users;
using Modules.App.Services.Base;

namespace Modules.App.Services.Client
{
	public class Bonus
	{
		public int type;
		public int	number;
	}

	public class BonusController : ServiceBase
	{
		Bonus[] _bonuses;

		Player _currentPlayer { get { return _appInject.PlayerModel.CurrentPlayer; } }
		int _indexBonus { get { return _currentPlayer.IndexBonus; } set { _currentPlayer.IndexBonus = value; } }
		long _timeNextBonus { get { return _currentPlayer.TimeNextBonus; } set { _currentPlayer.TimeNextBonus = value; } }

		public BonusController()
		{
		}

		public void CheckBonus() 
		{
			if (IsCanPickUpBonus())
			{
				DateTime nextBonus = new DateTime (1, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				nextBonus = nextBonus.AddMilliseconds (_timeNextBonus);
				DateTime currForDone = DateTime.Now;
				TimeSpan ts = nextBonus - currForDone;
				// TimeSpan.Days truncates toward zero: a bonus 12 hours overdue gives 0 and keeps
				// the index, while one 36 hours overdue gives -1 and resets it.
				if (ts.Days < 0)
				{
					_indexBonus = 0;
				}
			}
		}

		public void PickUpBonus() 
		{
			_indexBonus++;

			DateTime nextBonus = new DateTime (1, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			nextBonus = nextBonus.AddMilliseconds(_timeNextBonus);
			// The one day is added to the previous due time, not to the current time.
			nextBonus = nextBonus.AddDays (1);
			_timeNextBonus = nextBonus.Ticks / TimeSpan.TicksPerMillisecond;
			// Wraps to 0 after the last entry; with 7 bonuses, index 7 becomes 0.
			if (_indexBonus > _bonuses.Length - 1)
			{
				_indexBonus = 0;
			}
		}

		public bool IsCanPickUpBonus() 
		{
			return _timeNextBonus - GetCurrentTime () < 0;
		}
			
		private void CreateBaseTime()
		{
			DateTime offTime = new DateTime (1, 1, 1, 3, 0, 0, DateTimeKind.Utc);
			DateTime currForDone = DateTime.Now;
			offTime = offTime.AddYears(currForDone.Year - 1);
			offTime = offTime.AddMonths(currForDone.Month - 1);
			offTime = offTime.AddDays(currForDone.Day - 1);

			_timeNextBonus = offTime.Ticks / TimeSpan.TicksPerMillisecond;
		}

		private long GetCurrentTime() 
		{
			return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
		}
	}
}
