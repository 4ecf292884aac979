/*
 * One offline record: Unix-seconds timestamp, type and JSON payload, with id marked as an
 * auto-incremented SQLite primary key.
 */
using Newtonsoft.Json;
using SQLite;

namespace Modules.App.Services.Client.Data
{
    public class BufferDataItem
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public int unixTimestamp { get; set; }
        public BufferDataType type { get; set; }
        public string data { get; set; }
    }
}
