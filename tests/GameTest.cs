using System;
using System.IO;
using AppContext = Modules.App.Context.AppContext;
using Modules.App.Context.Inject;
using Modules.App.Services.State.Types;
using UnityEngine;
using Xunit;

/// <summary>
/// The real game run by the player stand-in, with its saves in a new folder: what a test of a job
/// starts from.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly string _saves = Directory.CreateTempSubdirectory().FullName;

    protected static AppContextInject App
    {
        get { return AppContext.Instance == null ? null : AppContext.Instance.AppContextInject; }
    }

    protected static bool IsIn(StateType stateType)
    {
        return App != null && App.StateManager.CurrentState != null && App.StateManager.CurrentState.StateType == stateType;
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(_saves, true);
    }

    protected static void Run(string command)
    {
        Assert.Equal(string.Empty, PlayerHost.Execute(command));
    }

    protected static void WaitFor(Func<bool> done, float seconds = 10)
    {
        Assert.True(Engine.RunUntil(done, seconds));
    }

    protected void StartGame()
    {
        PlayerHost.Start(_saves);
        WaitFor(() => GameObject.Find("_connectionMenuPanel") != null, 30);
    }

    /// <summary>
    /// Starts the player again on the saves of the one before, as when the app is reopened: a new
    /// process holds no messenger token in memory.
    /// </summary>
    protected static void Restart()
    {
        App.ViberService.AccessToken = string.Empty;
        PlayerHost.Start(Application.persistentDataPath);
    }

    protected void StartAsNewGuest()
    {
        StartGame();
        SignInAsGuest();
    }

    /// <summary>
    /// The menu's guest button and its two confirmations: a new player starts in level 1, one who
    /// has won levels on the server lands on the map (Lobby).
    /// </summary>
    protected static void SignInAsGuest(StateType landsIn = StateType.InGame)
    {
        Run("tap MenuWindow OnConnectAsGuestButtonClicked");
        WaitFor(() => MNPopup.Pending != null);
        Run("dialog yes");
        WaitFor(() => MNPopup.Pending != null);
        Run("dialog yes");
        WaitFor(() => IsIn(landsIn), 30);
    }
}
