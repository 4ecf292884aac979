namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to geo: the country of the request.
    /// </summary>
    public class GeoResponse
    {
        public string country_code;
    }
}
