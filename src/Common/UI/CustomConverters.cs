using System;

namespace Common.UI
{
    public static class CustomConverters
    {
        /// <summary>
        /// Minutes as minutes and seconds, in the form the life timer uses: 2.5 gives "02 : 30".
        /// </summary>
        public static string MinutesToTimeString(float minutes)
        {
            TimeSpan time = TimeSpan.FromMinutes(minutes);
            return string.Format("{0:00} : {1:00}", (int)time.TotalMinutes, time.Seconds);
        }
    }
}
