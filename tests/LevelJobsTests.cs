using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using Modules.App.Data.Powerups;
using Modules.App.Data.Resources;
using Modules.App.Services.State.Types;
using Modules.App.View.UI.Popups;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level on the real game run by the player stand-in: the first level's tutorial, its
/// win, loss, out-of-moves offer, retry and quit, a booster's use and a beaten friend's new record.
/// </summary>
public class LevelJobsTests : GameTest
{
    private LevelTargetPopup Result
    {
        get { return App.UIService.LevelTargetPopup; }
    }

    private int Lives
    {
        get { return App.PlayerModel.CurrentPlayer.Lifes; }
    }

    /// <summary>
    /// A new guest in level 1, its tutorial ended by Next and the move it asks for.
    /// </summary>
    private void StartAfterTutorial(int points)
    {
        StartAsNewGuest();
        WaitFor(() => App.UIService.TutorialPopup.IsVisible(), 5);
        Run("tap TutorialPopup OnNextButtonClicked");
        Run("move " + points);
        Assert.False(App.UIService.TutorialPopup.IsVisible());
        Assert.True(App.TutorialCommands.HasTutorialCompleted(1));
    }

    private void MoveTimes(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Run("move 0");
        }
    }

    private void WaitForResult(LevelTargetPopupType type)
    {
        WaitFor(() => Result.IsVisible(), 5);
        Assert.Equal(type, Result.LevelTargetPopupType);
    }

    [Fact]
    public void OutOfMovesComesOnlyAfterTheHardTutorialsAndSellsMoves()
    {
        StartAfterTutorial(0);
        MoveTimes(4);
        WaitForResult(LevelTargetPopupType.AfterLevelLose);
        Assert.Equal(4, Lives);

        App.TutorialCommands.SetTutorialCompleted(2);
        Run("tap LevelTargetPopup OnRetryButtonClicked");
        WaitFor(() => !Result.IsVisible());
        MoveTimes(5);
        Assert.True(App.UIService.OutOfMovesPopup.IsVisible());

        Run("tap OutOfMovesPopup OnBuyButtonClicked");
        WaitFor(() => !App.UIService.OutOfMovesPopup.IsVisible());
        Assert.Equal(410, App.PlayerModel.CurrentPlayer.Coins);
        MoveTimes(5);
        Assert.True(App.UIService.OutOfMovesPopup.IsVisible());

        Run("tap OutOfMovesPopup OnCloseButtonClicked");
        WaitForResult(LevelTargetPopupType.AfterLevelLose);
        Assert.Equal(3, Lives);
    }

    [Fact]
    public void QuittingAfterAMoveLosesALifeAndBeforeOneGoesToTheMap()
    {
        StartAfterTutorial(0);

        Run("tap SettingsPanel OnCloseButtonClicked");
        Assert.True(App.UIService.QuitLevelPopup.IsVisible());
        Run("tap QuitLevelPopup OnQuitLevelButtonClicked");
        WaitForResult(LevelTargetPopupType.AfterLevelLose);
        Assert.Equal(4, Lives);

        Run("tap LevelTargetPopup OnRetryButtonClicked");
        WaitFor(() => !Result.IsVisible());
        Run("tap SettingsPanel OnCloseButtonClicked");
        Run("tap QuitLevelPopup OnQuitLevelButtonClicked");
        WaitFor(() => IsIn(StateType.Lobby), 30);
        Assert.Equal(4, Lives);
    }

    /// <summary>
    /// The won level goes through the map to the next one, where a booster the server refuses is
    /// switched off and a bought one is used after the cat's animation.
    /// </summary>
    [Fact]
    public void WonLevelLeadsToTheNextWhereBoostersNeedTheServer()
    {
        StartAfterTutorial(100);
        WaitForResult(LevelTargetPopupType.AfterLevelWin);
        Assert.Equal(2, App.PlayerModel.CurrentPlayer.LastUnlockedLevel);
        Assert.Equal(5, Lives);
        Run("tap LevelTargetPopup OnNextButtonClicked");
        WaitFor(() => IsIn(StateType.Lobby), 30);
        WaitFor(() => Result.IsVisible());
        Run("tap LevelTargetPopup OnNextButtonClicked");
        WaitFor(() => IsIn(StateType.InGame), 30);
        WaitFor(() => App.UIService.TutorialPopup.IsVisible(), 5);
        Run("move 0");

        Run("power POWER_UP_LINE");
        Engine.RunFor(1f);
        var purchase = App.StoreModel.GetPurchaseByType(VirtualResourceType.PowerupRemoveLine);
        App.StoreModel.CurrentPurchase = purchase;
        App.StoreService.PurchaseItem(purchase);
        WaitFor(() => App.PowerupsCommands.GetAmountPowerUp(PowerUpType.RemoveLine) == 3);
        Run("power POWER_UP_LINE");
        WaitFor(() => App.PowerupsCommands.GetAmountPowerUp(PowerUpType.RemoveLine) == 2);
        Engine.RunFor(2f);
        Run("move 200");
        WaitForResult(LevelTargetPopupType.AfterLevelWin);
    }

    /// <summary>
    /// A first win with no score still makes the level's result, counts the win and unlocks the
    /// next level.
    /// </summary>
    [Fact]
    public void AWinWithNoScoreOnANewLevelCountsAndUnlocksTheNext()
    {
        StartAsNewGuest();
        App.LevelsCommands.CompleteLevel(1, 0, 0);
        Assert.Equal(1, App.LevelModel.GetLevel(1).Result.NumberOfWins);
        Assert.Equal(2, App.PlayerModel.CurrentPlayer.LastUnlockedLevel);
    }

    /// <summary>
    /// In a level, the resource bar's social points button without Viber offers to connect it; the
    /// sign-in through the messenger closes that offer.
    /// </summary>
    [Fact]
    public void ConnectingViberFromALevelSignsInAndClosesTheOffer()
    {
        StartAfterTutorial(0);
        Run("tap PowerupPanel OnRemoveLineButtonClicked");
        Run("tap ResourcesPanel OnAddSocialPointsButtonClicked");
        WaitFor(() => App.UIService.ViberConnectPopup.IsVisible());

        Run("tap ViberConnectPopup OnConnectButtonClicked");
        Run("send ViberService EventScheme viber://connect?auth-result=0&token=" + Guid.NewGuid().ToString("N"));
        WaitFor(() => !App.UIService.ViberConnectPopup.IsVisible());
        Assert.True(App.ViberCommands.HasViberAuth());
    }

    /// <summary>
    /// A booster button with none owned offers it for coins, and once bought uses it; the level 3
    /// tutorial's booster is used without owning one, and level 4's tutorial gives its booster free.
    /// </summary>
    [Fact]
    public void BoosterButtonsSellWhatIsNotOwnedAndUseWhatIs()
    {
        StartAfterTutorial(0);
        Run("tap PowerupPanel OnRemoveLineButtonClicked");
        Run("tap PowerupPurchasePopup OnPurchaseButtonClicked");
        WaitFor(() => App.UIService.PurchaseSuccessPopup.IsVisible());
        Assert.Equal(400, App.PlayerModel.CurrentPlayer.Coins);
        Assert.Equal(3, App.PowerupsCommands.GetAmountPowerUp(PowerUpType.RemoveLine));
        Run("tap PurchaseSuccessPopup OnContinueButtonClicked");
        Run("tap PowerupPanel OnRemoveLineButtonClicked");
        WaitFor(() => App.PowerupsCommands.GetAmountPowerUp(PowerUpType.RemoveLine) == 2);
        Engine.RunFor(2f);

        foreach (var level in new[] { 1, 2, 3 })
        {
            if (level == 3)
            {
                Run("tap PowerupPanel OnRemoveOneButtonClicked");
                WaitFor(() => !App.TutorialModel.IsGameTutorialEnabled);
            }
            Run("move " + level * 100);
            WaitForResult(LevelTargetPopupType.AfterLevelWin);
            Run("tap LevelTargetPopup OnNextButtonClicked");
            WaitFor(() => IsIn(StateType.Lobby), 30);
            if (level == 2)
            {
                WaitFor(() => App.UIService.RewardPopup.IsVisible());
                Run("tap RewardPopup OnClaimButtonClicked");
            }
            WaitFor(() => Result.IsVisible());
            Run("tap LevelTargetPopup OnNextButtonClicked");
            WaitFor(() => IsIn(StateType.InGame), 30);
            WaitFor(() => App.UIService.TutorialPopup.IsVisible(), 5);
        }

        Run("tap PowerupPanel OnSwapTwoButtonClicked");
        Run("tap PowerupPurchasePopup OnPurchaseButtonClicked");
        WaitFor(() => App.UIService.PurchaseSuccessPopup.IsVisible());
        Assert.Equal(3, App.PowerupsCommands.GetFullAmountPowerUp(PowerUpType.SwapTwo));
        Assert.Equal(500, App.PlayerModel.CurrentPlayer.Coins);
        Run("tap PurchaseSuccessPopup OnContinueButtonClicked");
        Run("tap PowerupPanel OnSwapTwoButtonClicked");
        WaitFor(() => !App.TutorialModel.IsGameTutorialEnabled);
        Assert.Equal(2, App.PowerupsCommands.GetAmountPowerUp(PowerUpType.SwapTwo));
    }

    /// <summary>
    /// Friends with 50 and 80 points on level 1 are beaten by the player's 100, one with 150 is not:
    /// the new record popup shows them before the result, Share opens the beaten friends to brag
    /// to one of them, Share all brags to the other, and the result follows once; the ask popup
    /// then brags to the friend still listed.
    /// </summary>
    [Fact]
    public void BeatingFriendsShowsTheNewRecordAndBragsToThemBeforeTheResult()
    {
        StartGame();
        var settings = JObject.Parse(File.ReadAllText(Path.Combine(Resources.RootPath, "BuildEnvironment.json")));
        var server = new Uri((string)settings["_serverConfiguration"]["RequestURL"]).GetLeftPart(UriPartial.Authority);
        var http = new HttpClient();
        string Post(string path, HttpContent content) => http.PostAsync(server + path, content).Result.Content.ReadAsStringAsync().Result;
        string Api(string form) => Post("/api", new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded"));
        string Friend(int score)
        {
            var viberId = (string)JObject.Parse(Post("/viber/get_user_profile", new StringContent("{\"token\":\"" + Guid.NewGuid().ToString("N") + "\"}")))["Id"];
            var userId = (int)JObject.Parse(Api("cmd_id=register_viber&user_id=0&hwid=friend&viber_id=" + viberId))["user_id"];
            Api("cmd_id=login_viber&viber_id=" + viberId + "&user_id=" + userId);
            Api("cmd_id=level_record&level_id=1&stars=1&score=" + score + "&moves=0&completion_state=1&user_id=" + userId);
            return viberId;
        }
        var beaten = new[] { Friend(50), Friend(80) };
        Friend(150);
        var sent = GameServer.ViberMessages().Length;

        Run("tap MenuWindow OnConnectToViberButtonClicked");
        Run("send ViberService EventScheme viber://connect?auth-result=0&token=" + Guid.NewGuid().ToString("N"));
        WaitFor(() => IsIn(StateType.InGame), 30);
        WaitFor(() => App.UIService.TutorialPopup.IsVisible(), 5);
        Run("tap TutorialPopup OnNextButtonClicked");
        Run("move 100");
        WaitFor(() => App.UIService.NewRecordPopup.IsVisible(), 5);
        Assert.False(Result.IsVisible());
        var shown = App.InGameModel.BeatedFriends.ConvertAll(friend => friend.Id);
        Assert.Equal(new HashSet<string>(beaten), new HashSet<string>(shown));
        var screen = PlayerHost.Screen();
        Assert.Contains("_scoreText=\"100\"", screen);
        Assert.Contains("_beatedFriendsText=\"" + string.Join(", ", App.InGameModel.BeatedFriends.ConvertAll(friend => friend.Name)) + "\"", screen);

        Run("tap NewRecordPopup OnShareButtonClicked");
        Assert.True(App.UIService.BeatedFriendsPopup.IsVisible());
        Run("tap FriendsPanelItem#0 OnButtonClicked");
        WaitFor(() => App.InGameModel.BeatedFriends.Count == shown.Count - 1);
        Assert.Equal(new[] { shown[0] }, GameServer.ViberMessages()[sent..]);
        Assert.False(Result.IsVisible());
        Run("tap BeatedFriendsPopup OnShareAllButtonClicked");
        WaitFor(() => GameServer.ViberMessages().Length == sent + shown.Count);
        Assert.Equal(shown, GameServer.ViberMessages()[sent..]);
        Assert.False(App.UIService.BeatedFriendsPopup.IsVisible());
        Assert.Equal(LevelTargetPopupType.AfterLevelWin, Result.LevelTargetPopupType);
        Assert.True(Result.IsVisible());

        // The ask popup lists the friend still beaten and brags to them.
        App.UIService.Show(App.UIService.AskFriendsPopup);
        Run("tap FriendsPanelItem OnButtonClicked");
        WaitFor(() => !App.UIService.AskFriendsPopup.IsVisible());
        Assert.Equal(shown[1], GameServer.ViberMessages()[^1]);
    }
}
