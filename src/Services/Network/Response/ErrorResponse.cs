namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Body of a server error ("status":"error"); id is the error code.
    /// </summary>
    public class ErrorResponse
    {
        public int id;
    }
}
