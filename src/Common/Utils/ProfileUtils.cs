/*
 * Times named code sections. StartProfile puts a running Stopwatch under a key in a shared static
 * dictionary; StopProfile stops it, logs the elapsed time to the Unity console and removes the
 * key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Common.Utils
{
    public class ProfileUtils
    {
        private static Dictionary<string, Stopwatch> _profiledItems = new Dictionary<string, Stopwatch>();

        public static void StartProfile(string key)
        {
            // Starting a key that is already running replaces its stopwatch, so the earlier start
            // time is lost.
            _profiledItems[key] = new Stopwatch();
            _profiledItems[key].Start();
        }

        public static void StopProfile(string key)
        {
            if (!_profiledItems.ContainsKey(key))
            {
                return;
            }

            _profiledItems[key].Stop();

            TimeSpan ts = _profiledItems[key].Elapsed;

            // Example: 1.5 seconds elapsed logs "1500 | 00:00:01.500"; whole days are not shown in
            // this part.
            string elapsedTime = string.Format("{0:00}:{1:00}:{2:00}.{3:000}",
                ts.Hours, ts.Minutes, ts.Seconds,
                ts.Milliseconds);

            string logTag = "PROFILE";
            UnityEngine.Debug.Log(logTag + " - #" + key + " " + ts.TotalMilliseconds + " | " + elapsedTime);

            _profiledItems.Remove(key);
        }
    }
}
