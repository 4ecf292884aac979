namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to request_log; nothing in it is read.
    /// </summary>
    public class LogResponse
    {
    }
}
