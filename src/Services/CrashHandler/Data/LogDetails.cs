namespace Modules.App.Services.CrashHandler.Data
{
    /// <summary>
    /// A remote log entry with the state of the player and the device; sent as one JSON string.
    /// </summary>
    public class LogDetails
    {
        public string LogText;
        public string LogInfo;
        public string LogType;

        public string UserId;
        public string CountryCode;
        public string ClientVersion;

        public string DeviceName;
        public string DeviceModel;
        public string DeviceType;
        public string OperatingSystem;
        public string OperatingSystemVersion;
        public string ProcessorType;
        public int ProcessorCount;
        public int MemorySizeMB;
        public int GraphicsMemorySizeMB;

        public float Fps;
        public long TotalAllocatedMemoryB;
    }
}
