// Stand-in for UnityEngine.Application and its enums (NetworkReachability, RuntimePlatform,
// SystemLanguage): the app's data folder, links, quitting, reachability and the log callback.
using System;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public static class Application
    {
        private static string _persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent-data");

        public static int targetFrameRate = -1;

        /// <summary>
        /// Set by Quit(); the player stops when it sees it.
        /// </summary>
        public static bool IsQuitRequested;

        /// <summary>
        /// The app's writable folder; a folder in the temp directory unless the player or a test
        /// chooses one. It is created when read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
        }

        public static void SetPersistentDataPath(string path)
        {
            _persistentDataPath = path;
        }

        /// <summary>
        /// Reachable when a network interface (the loopback one included, where the server
        /// stand-in lives) is up.
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (networkInterface.OperationalStatus == OperationalStatus.Up
                        || (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback && networkInterface.OperationalStatus != OperationalStatus.Down))
                    {
                        return NetworkReachability.ReachableViaLocalAreaNetwork;
                    }
                }
                return NetworkReachability.NotReachable;
            }
        }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>
        /// Raised for each exception logged through Debug.LogException, as Unity does for an exception nothing caught.
        /// </summary>
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Hands a logged line to the handlers; as in Unity, what a handler throws is written out, not logged again.
        /// </summary>
        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived == null)
            {
                return;
            }
            foreach (LogCallback handler in logMessageReceived.GetInvocationList())
            {
                try
                {
                    handler(condition, stackTrace, type);
                }
                catch (Exception exception)
                {
                    Console.WriteLine("Exception in a log handler: " + exception);
                }
            }
        }

        internal static void Forget()
        {
            IsQuitRequested = false;
            logMessageReceived = null;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            IsQuitRequested = true;
        }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        Unknown = 42
    }
}
