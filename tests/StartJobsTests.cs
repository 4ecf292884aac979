/*
 * Each test drives the real game through GameTest's helpers (StartGame or StartAsNewGuest, Run
 * commands, Restart, WaitFor and Engine stepping), then checks App's models, its popups and
 * objects found in the scene by name. Most tests restart after the first start to see what carries
 * over, such as the saved static data, the user id or the token. Tests that flip a shared switch
 * (GameServer.ApiVersion, GameServer.IsDown, AndroidJavaObject.HasViber or Console.Out) set it
 * back in a finally block, so a failed assertion still leaves the defaults for the next test.
 */
using System;
using System.IO;
using Modules.App.Services.Const;
using Modules.App.Services.State.Types;
using Modules.App.Services.Viber;
using Modules.App.View.UI.Popups;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The start-up jobs on the real game: the handshake, the forced update, the Viber and guest
/// sign-ins and their resumption after a restart, the no-internet retry and quitting.
/// </summary>
public class StartJobsTests : GameTest
{
    /// <summary>
    /// A token the sign-in accepts, unlike "short"; after a restart it must come back unchanged as
    /// the player's Token.
    /// </summary>
    private const string ViberToken = "vbtoken-0123456789abcdefghijklmnopqrstu";

    /// <summary>
    /// Follows the menu's flow: first the connect button is tapped, then the token is delivered
    /// through ViberService's event scheme as an auth-result.
    /// </summary>
    private static void SendViberToken(string token)
    {
        Run("tap MenuWindow OnConnectToViberButtonClicked");
        Run("send ViberService EventScheme vbconnect://auth-result?token=" + token);
    }

    [Fact]
    public void StartRegistersAndTakesTheServersStaticDataOnAMismatch()
    {
        StartGame();
        Assert.NotEqual(0, App.ServerCommands.GetUserId());
        Assert.Equal("100%", GameObject.Find("_progressBarValueText").GetComponent<Text>().text);

        // The bundled data with static_version set to 7 is saved where the game keeps its copy, so
        // it differs from the server's version, which the test expects to be 1.
        var saved = Path.Combine(Application.persistentDataPath, "static_data.json");
        var old = JObject.Parse(File.ReadAllText(Path.Combine(Resources.RootPath, "static_data.json")));
        old["static_version"] = 7;
        File.WriteAllText(saved, old.ToString());
        Restart();
        WaitFor(() => GameObject.Find("_connectionMenuPanel") != null, 30);

        Assert.Equal(1, App.StaticModel.StaticVersion);
        // The saved file also reads 1, so the server's data replaced the saved copy and did not
        // just load into memory.
        Assert.Equal(1, (int)JObject.Parse(File.ReadAllText(saved))["static_version"]);

        // A saved copy cut short is passed over for the bundled data.
        File.WriteAllText(saved, File.ReadAllText(saved).Substring(0, 100));
        Restart();
        WaitFor(() => GameObject.Find("_connectionMenuPanel") != null, 30);
        // Still version 1 after starting from the cut file, so the start neither stops nor keeps
        // the damaged copy.
        Assert.Equal(1, App.StaticModel.StaticVersion);
    }

    [Fact]
    public void AServerOfAnotherApiVersionForcesAnUpdate()
    {
        StartGame();
        // The game is started under version "1" first, so only the restart meets the mismatch.
        GameServer.ApiVersion = "2";
        try
        {
            Restart();
            WaitFor(() => IsIn(StateType.Menu) && App.UIService.ForceToUpdatePopup.IsVisible());
            // Two seconds after a back key the update popup is still up and the menu panel never
            // appears, so back cannot dismiss it.
            Run("key escape");
            Engine.RunFor(2f);
            Assert.True(App.UIService.ForceToUpdatePopup.IsVisible());
            Assert.Null(GameObject.Find("_connectionMenuPanel"));
        }
        finally
        {
            GameServer.ApiVersion = "1";
        }
    }

    [Fact]
    public void ViberSignInNeedsAFullTokenAndSurvivesARestart()
    {
        StartGame();
        // A short token is turned down at once: no loading popup opens and the menu's connection
        // panel stays.
        SendViberToken("short");
        Engine.RunFor(1f);
        Assert.False(App.UIService.LoadingPopup.IsVisible());
        Assert.NotNull(GameObject.Find("_connectionMenuPanel"));

        // The messenger's profile refused, with no id or photo, fails with its status.
        int status = 0;
        // The success callback sets -1 and the error callback sets the code, so 0 means still
        // waiting and 2 is the status the refusal must give.
        App.ViberService.GetUserProfile(profile => status = -1, errorCode => status = errorCode);
        WaitFor(() => status != 0);
        Assert.Equal(2, status);

        SendViberToken(ViberToken);
        WaitFor(() => IsIn(StateType.InGame), 30);
        var viberId = App.PlayerModel.CurrentPlayer.UserId;
        Assert.StartsWith("viber", viberId);

        // After the restart the game goes back into InGame with the same id and token, without
        // signing in again.
        Restart();
        WaitFor(() => IsIn(StateType.InGame), 30);
        Assert.Equal(viberId, App.PlayerModel.CurrentPlayer.UserId);
        Assert.Equal(ViberToken, App.PlayerModel.CurrentPlayer.Token);
    }

    [Fact]
    public void GuestResumesByClosingTheLoginPopup()
    {
        StartAsNewGuest();
        var userId = App.ServerCommands.GetUserId();

        Restart();
        ViberConnectPopup popup = null;
        // The popup is captured inside the condition, so after WaitFor it holds the instance that
        // was visible.
        WaitFor(() => IsIn(StateType.Menu) && (popup = App.UIService.ViberConnectPopup).IsVisible(), 30);
        Assert.Equal(ViberConnectPopupType.ViberLogin, popup.ViberConnectPopupType);
        // Escape closes the login popup; the start goes on as the same guest, checked by the
        // unchanged user id.
        Run("key escape");
        WaitFor(() => IsIn(StateType.InGame), 30);
        Assert.Equal(userId, App.ServerCommands.GetUserId());
    }

    [Fact]
    public void WithoutTheServerTheNoticeShowsAndTheStartGoesOnWhenItReturns()
    {
        StartGame();
        GameServer.IsDown = true;
        try
        {
            Restart();
            WaitFor(() => IsIn(StateType.Menu) && App.UIService.NoInternetConnectionPopup.IsVisible());
            Assert.Null(GameObject.Find("_connectionMenuPanel"));
        }
        finally
        {
            // Restored before the final wait, so that wait shows the start moving on once the
            // server answers again.
            GameServer.IsDown = false;
        }
        WaitFor(() => GameObject.Find("_connectionMenuPanel") != null, 30);
    }

    [Fact]
    public void BackOnTheMenuAsksBeforeQuitting()
    {
        StartGame();
        Run("key escape");
        // One step lets the escape key be handled before the popup is checked.
        Engine.Step();
        Assert.True(App.UIService.QuitGamePopup.IsVisible());
        Run("tap QuitGamePopup OnPlayOnButtonClicked");
        Assert.False(App.UIService.QuitGamePopup.IsVisible());
        Assert.False(Application.IsQuitRequested);

        Run("key escape");
        Engine.Step();
        Run("tap QuitGamePopup OnQuitGameButtonClicked");
        Assert.True(Application.IsQuitRequested);
    }

    /// <summary>
    /// On a device without Viber its sign-in asks to get the app, whose YES opens the store link
    /// and leaves the menu's connection choices on screen.
    /// </summary>
    [Fact]
    public void WithoutViberItsSignInOffersTheAppInstead()
    {
        AndroidJavaObject.HasViber = false;
        // Console output is swapped for a writer because the URL opened shows up as a printed
        // OpenURL line.
        var console = Console.Out;
        var printed = new StringWriter();
        try
        {
            StartGame();
            Run("tap MenuWindow OnConnectToViberButtonClicked");
            WaitFor(() => MNPopup.Pending != null);
            Assert.Equal(AppTexts.NoViberPopup_Title, MNPopup.Pending.title);
            // Capture begins just before the answer, so only what the YES prints is checked.
            Console.SetOut(printed);
            Run("dialog yes");
        }
        finally
        {
            Console.SetOut(console);
            AndroidJavaObject.HasViber = true;
        }
        Assert.Contains("OpenURL: https://app.adjust.com/", printed.ToString());
        WaitFor(() => GameObject.Find("_connectionMenuPanel") != null);
    }

    [Fact]
    public void StoppingTheGameLetsGoOfTheViberHandlers()
    {
        StartGame();

        // The ViberService handlers are static, so any left set after the reset would keep the
        // stopped game's handlers reachable.
        Engine.Reset();

        Assert.Null(ViberService.OnConnectionComplete);
        Assert.Null(ViberService.OnConnectionCanceled);
    }
}
