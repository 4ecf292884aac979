namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to level_check; nothing in it is read.
    /// </summary>
    public class LevelCheckResponse
    {
    }
}
