namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to ping: the server time in Unix seconds.
    /// </summary>
    public class PingResponse
    {
        public long timestamp;
    }
}
