/*
 * One log record: device hwid, log text and request timestamp.
 */
namespace Modules.App.Services.Network.Data
{
    public class Log
    {
        public int id;
        public string hwid;
        public string log_text;
        public long request_timestamp;
    }
}
