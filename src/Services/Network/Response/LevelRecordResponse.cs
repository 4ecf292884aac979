using Modules.App.Services.Network.Data;

namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to level_record; user_level holds the played level with its statistics.
    /// </summary>
    public class LevelRecordResponse
    {
        public long timestamp;
        public UserModel user_model;
        public LevelItem[] user_level;
    }
}
