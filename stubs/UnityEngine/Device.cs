// Stand-in for UnityEngine.Screen, UnityEngine.SystemInfo, UnityEngine.Time and UnityEngine.Input:
// a portrait phone screen, this machine's facts, the real clock and keys typed to the player.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Stable for this machine and user, as a device's id is.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var bytes = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(bytes).ToLowerInvariant();
            }
        }

        /// <summary>
        /// In megabytes.
        /// </summary>
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }

        /// <summary>
        /// In megabytes; there is no graphics device.
        /// </summary>
        public static int graphicsMemorySize
        {
            get { return 0; }
        }

        public static string processorType
        {
            get { return RuntimeInformation.ProcessArchitecture.ToString(); }
        }

        public static int processorCount
        {
            get { return Environment.ProcessorCount; }
        }
    }

    /// <summary>
    /// Time of the current frame and the time between frames, in seconds, on the real clock.
    /// </summary>
    public static class Time
    {
        public static float time
        {
            get { return Engine.FrameTime; }
        }

        public static float deltaTime
        {
            get { return Engine.DeltaTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return Engine.RealTime; }
        }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();

        /// <summary>
        /// True during the frame after the key was pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key);
        }

        /// <summary>
        /// A key press typed to the player (e.g. `key escape`).
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            _pressed.Add(key);
        }

        internal static void BeginFrame()
        {
            _down.Clear();
            _down.UnionWith(_pressed);
            _pressed.Clear();
        }

        internal static void EndFrame()
        {
            _down.Clear();
        }

        internal static void Reset()
        {
            _pressed.Clear();
            _down.Clear();
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }
}
