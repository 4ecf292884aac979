// Stands in for the deltaDNA SDK's DeltaDNA.Settings (the SDK is not here): the SDK's settings the game sets.
namespace DeltaDNA
{
    public class Settings
    {
        /// <summary>
        /// Seconds between the SDK's background uploads. Nothing is uploaded here (see DDNA.Upload).
        /// </summary>
        public int BackgroundEventUploadRepeatRateSeconds = 60;
    }
}
