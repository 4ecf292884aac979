namespace Modules.App.Services.Client.Data
{
    /// <summary>
    /// Kind of action kept in the offline buffer until it can be sent to the server.
    /// </summary>
    public enum BufferDataType
    {
        LevelResult,
        TutorialRecord
    }
}
