using System;
using System.IO;
using UnityEngine;

namespace Common.Utils
{
    /// <summary>
    /// Debug log of the app. Both switches are off until set, so nothing is logged by default.
    /// </summary>
    public static class DebugUtils
    {
        private const string LogFileName = "debug_log.txt";

        public static bool LogEnabled { get; set; }

        /// <summary>
        /// Also appends every logged line, with its time, to a file under persistentDataPath. It
        /// has no effect while LogEnabled is off.
        /// </summary>
        public static bool LogToFileEnabled { get; set; }

        /// <summary>
        /// Writes the message with its group in front, e.g. "[Server] Connection".
        /// </summary>
        public static void Log(string message, DebugGroup group)
        {
            if (!LogEnabled)
            {
                return;
            }

            string line = string.Format("[{0}] {1}", group, message);
            Debug.Log(line);

            if (LogToFileEnabled)
            {
                string path = Path.Combine(Application.persistentDataPath, LogFileName);
                File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + line + Environment.NewLine);
            }
        }
    }
}
