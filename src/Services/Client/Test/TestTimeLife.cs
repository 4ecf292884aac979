/*
 * Unity test component whose Awake creates a PlayerModel with five lives and a TimeLifeController,
 * then logs date arithmetic in the milliseconds-from-year-1 form that BonusController uses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Modules.App.Models;

namespace Modules.App.Services.Client.Test
{
	public class TestTimeLife : MonoBehaviour
	{
		public PlayerModel PlayerModel;
		public TimeLifeController TimeLife;
		public Text target;
		public Text timer;
		public Text lifes;

		private int _numberLifes;

		void Awake()
		{
			PlayerModel = new PlayerModel ();
			PlayerModel.CurrentPlayer.Lifes = 5;
			TimeLife = new TimeLifeController();

			DateTime offTime = new DateTime (2016, 7, 22, 3, 1, 0, DateTimeKind.Utc);
			string strTime = string.Format ("Time1 = {0:HH:mm:ss}\n", offTime);

			DateTime currForDone = new DateTime (2016, 7, 22, 3, 0, 0, DateTimeKind.Utc);
			string strCurrential = string.Format ("Time2 = {0:HH:mm:ss}\n", currForDone);
			// 03:00 minus 03:01 on the same day, so delta is -60000 milliseconds.
			long delta = currForDone.Ticks / TimeSpan.TicksPerMillisecond - offTime.Ticks / TimeSpan.TicksPerMillisecond;

			// начальный день
			DateTime offTime1 = new DateTime (1, 1, 1, 3, 0, 0, DateTimeKind.Utc);
			// сегодняшний день
			DateTime currForDone1 = DateTime.Now;
			// Builds today's date at 03:00 from year 1 by adding the year, month and day offsets.
			// It is then turned into milliseconds and back with AddMilliseconds, so offTime1 and
			// nextTime log the same date and time.
			offTime1 = offTime1.AddYears(currForDone1.Year - 1);
			offTime1 = offTime1.AddMonths(currForDone1.Month - 1);
			offTime1 = offTime1.AddDays(currForDone1.Day - 1);
			long delta1 = offTime1.Ticks / TimeSpan.TicksPerMillisecond;
			DateTime nextTime = new DateTime (1, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			nextTime = nextTime.AddMilliseconds (delta1);
			string strTs1 = string.Format ("Diff day {0}\n{1}", delta, nextTime);

			Debug.Log (DateTime.Now + "\n" + offTime1 + "\n" + nextTime + "\n" + strTs1);
		}
			
        void Update()
        {
        }

		public void AddLife() 
		{
		}

		public void AddLifes()
		{
		}

		public void RemoveLife() 
		{
		}

		public void RemoveLifes()
		{
		}

		public void UpdateNumberLifes(string value) 
		{
			_numberLifes = parseInt (value);
		}

		/// <summary>
		/// Null or empty text gives 0; other non-numeric text makes int.Parse throw a
		/// FormatException.
		/// </summary>
		private int parseInt(string value) 
		{
			if (string.IsNullOrEmpty (value)) 
			{
				return 0;
			}
			return int.Parse (value);
		}
	}
}
