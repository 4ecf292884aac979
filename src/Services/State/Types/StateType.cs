namespace Modules.App.Services.State.Types
{
    /// <summary>
    /// App state that StateManager activates; each state reports its own in StateBase.StateType.
    /// </summary>
    public enum StateType
    {
        Menu,
        LoadingLobby,
        Lobby,
        LoadingInGame,
        InGame
    }
}
