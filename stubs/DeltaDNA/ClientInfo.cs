// Stands in for the deltaDNA SDK's DeltaDNA.ClientInfo (the SDK is not here): what the SDK tells about the device,
// read here from the machine the program runs on.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace DeltaDNA
{
    public static class ClientInfo
    {
        /// <summary>
        /// The device language's two-letter ISO 639-1 code, "en" when the machine sets none.
        /// </summary>
        public static string LanguageCode
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                return culture.Equals(CultureInfo.InvariantCulture) ? "en" : culture.TwoLetterISOLanguageName;
            }
        }

        /// <summary>
        /// Language and region, e.g. "en_US"; the language alone when the machine gives no region.
        /// </summary>
        public static string Locale
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                return culture.Equals(CultureInfo.InvariantCulture) ? "en" : culture.Name.Replace('-', '_');
            }
        }

        public static string DeviceName
        {
            get
            {
                return Environment.MachineName;
            }
        }

        public static string DeviceType
        {
            get
            {
                return "PC";
            }
        }

        public static string DeviceModel
        {
            get
            {
                return RuntimeInformation.OSArchitecture.ToString();
            }
        }

        public static string OperatingSystem
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return "WINDOWS";
                }
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                {
                    return "OSX";
                }
                return "LINUX";
            }
        }

        public static string OperatingSystemVersion
        {
            get
            {
                return Environment.OSVersion.Version.ToString();
            }
        }

        /// <summary>
        /// The device's offset from UTC now, e.g. "+0100".
        /// </summary>
        public static string TimezoneOffset
        {
            get
            {
                TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
                return (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString("hhmm");
            }
        }
    }
}
