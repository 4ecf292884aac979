using System.Linq;
using System.Net.Http;
using System.Text;
using com.adjust.sdk;
using DeltaDNA;
using Modules.App.Data.Powerups;
using Modules.App.Data.Resources;
using Modules.App.Data.Rewards;
using Modules.App.Services.State.Types;
using Modules.App.View.UI.Base;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop, lives and booster purchases, the view-only popups, the testers' cheats panel, the
/// offline buffer and the fail log with analytics, on the real game run by the player stand-in.
/// </summary>
public class ShopCheatsJobsTests : GameTest
{
    private static int Coins => App.PlayerModel.CurrentPlayer.Coins;

    private static int Lives => App.PlayerModel.CurrentPlayer.Lifes;

    /// <summary>
    /// Plays level 1 (its tutorial first) with the points given for each of its 5 moves.
    /// </summary>
    private static void PlayLevel1(int points)
    {
        WaitFor(() => App.UIService.TutorialPopup.IsVisible());
        Run("tap TutorialPopup OnNextButtonClicked");
        for (int i = 0; i < 5 && !App.UIService.LevelTargetPopup.IsVisible(); i++)
        {
            Run("move " + points);
            Engine.RunFor(0.5f);
        }
        WaitFor(() => App.UIService.LevelTargetPopup.IsVisible());
    }

    /// <summary>
    /// A new guest on a device the server lists as an admin's: a tester.
    /// </summary>
    private void StartAsTester()
    {
        StartGame();
        GameServer.SetAdminDevice(SystemInfo.deviceUniqueIdentifier, true);
        try
        {
            SignInAsGuest();
        }
        finally
        {
            GameServer.SetAdminDevice(SystemInfo.deviceUniqueIdentifier, false);
        }
    }

    [Fact]
    public void CoinPurchaseIsLeftUnpaidAndAnApprovedReceiptIsRefused()
    {
        StartAsNewGuest();
        Assert.False(App.UIService.CheatsPanel.IsVisible());
        UIViewBase shop = App.UIService.ShowShopPopup();

        Run("tap ShopPanelItem OnBuyButtonClicked");
        Engine.RunFor(2f);
        Assert.True(shop.IsVisible());
        Assert.False(App.UIService.PurchaseFailedPopup.IsVisible());

        IAPManager.ApproveNextPurchase();
        Run("tap ShopPanelItem OnBuyButtonClicked");
        WaitFor(() => App.UIService.PurchaseFailedPopup.IsVisible());
        Assert.False(shop.IsVisible());
        Assert.Equal(500, Coins);
    }

    [Fact]
    public void LostLifeIsRefilledForCoinsAndAFreeLifeIsNotOffered()
    {
        StartAsNewGuest();
        PlayLevel1(10);
        Assert.True(Lives < 5);
        UIViewBase getLives = App.UIService.ShowGetLivesPopup();

        Run("tap GetLivesPopup OnGetFreeButtonClicked");
        Assert.True(getLives.IsVisible());
        Run("tap GetLivesPopup OnRefillOnButtonClicked");
        WaitFor(() => App.UIService.PurchaseSuccessPopup.IsVisible());
        Assert.Equal(5, Lives);
        Assert.Equal(400, Coins);
    }

    [Fact]
    public void ViewOnlyPopupsGiveNothingAndClose()
    {
        StartAsNewGuest();
        var popups = new (UIViewBase popup, string give, string close)[]
        {
            (App.UIService.DailyBonusPopup, "TodayPrizeInfoPanel OnClaimPrizeButtonClicked", "DailyBonusPopup OnCloseButtonClicked"),
            (App.UIService.ContentLockerPopup, "ContentLockerPopup OnUnlockButtonClicked", "ContentLockerPopup OnContinueButtonClicked"),
            (App.UIService.ShowVideoAdvertisementNoOffersPopup(), "VideoAdvertisementNoOffersPopup OnOkButtonClicked", "VideoAdvertisementNoOffersPopup OnCloseButtonClicked")
        };
        foreach (var (popup, give, close) in popups)
        {
            App.UIService.Show(popup);
            Run("tap " + give);
            Assert.True(popup.IsVisible());
            Assert.Equal(500, Coins);
            Run("tap " + close);
            Assert.False(popup.IsVisible());
        }
    }

    [Fact]
    public void TesterCheatsSetResourcesAndLevelsOnTheServer()
    {
        StartAsTester();
        Assert.True(App.UIService.CheatsPanel.IsVisible());
        Assert.Contains("_lifesCountText=\"5\", _coinsCountText=\"500\", _socialPointsCountText=\"0\"", PlayerHost.Screen());

        Run("tap CheatsPanel OnAdd100CoinsButtonClicked");
        Run("tap CheatsPanel OnRemoveLifeButtonClicked");
        WaitFor(() => PlayerHost.Screen().Contains("_lifesCountText=\"4\", _coinsCountText=\"600\""));
        Run("tap CheatsPanel OnUnlockAllLevelsButtonClicked");
        WaitFor(() => App.PlayerModel.CurrentPlayer.LastUnlockedLevel == 120);

        Run("tap CheatsPanel OnResetAllCoinsButtonClicked");
        WaitFor(() => Coins == 0);
        App.UIService.ShowGetLivesPopup();
        Run("tap GetLivesPopup OnRefillOnButtonClicked");
        WaitFor(() => App.UIService.ShopPopup.IsVisible());
        BackFromTheShopAndTapAgain("GetLivesPopup OnRefillOnButtonClicked");
        Run("tap ShopPopup OnCloseButtonClicked");
        Run("tap GetLivesPopup OnCloseButtonClicked");
        App.StoreModel.CurrentPurchase = App.StoreModel.GetPurchaseByType(VirtualResourceType.PowerupRemoveLine);
        App.UIService.ShowPowerupPurchasePopup();
        Run("tap PowerupPurchasePopup OnPurchaseButtonClicked");
        WaitFor(() => App.UIService.ShopPopup.IsVisible());
        BackFromTheShopAndTapAgain("PowerupPurchasePopup OnPurchaseButtonClicked");

        Run("tap CheatsPanel OnResetProgressButtonClicked");
        WaitFor(() => Coins == 500 && Lives == 5 && App.PlayerModel.CurrentPlayer.LastUnlockedLevel == 1);
    }

    /// <summary>
    /// A purchase popup that sent the player to the shop for coins opens it again when its buy
    /// button is tapped after the shop is closed.
    /// </summary>
    private static void BackFromTheShopAndTapAgain(string tap)
    {
        Run("tap ShopPopup OnCloseButtonClicked");
        WaitFor(() => !App.UIService.ShopPopup.IsVisible());
        Run("tap " + tap);
        WaitFor(() => App.UIService.ShopPopup.IsVisible());
    }

    [Fact]
    public void CheatTogglesAllowedBoostersAndItsCrashReachesTheFailLog()
    {
        StartAsTester();

        Assert.False(App.PowerupsCommands.IsAllowedPowerUp(PowerUpType.RemoveOne));
        Run("tap CheatsPanel OnChangeAllowedPowerUpRemoveOneButtonClicked");
        Run("tap CheatsPanel OnAdd3PowerUpsButtonClicked");
        WaitFor(() => App.PowerupsCommands.GetAmountPowerUp(PowerUpType.RemoveOne) == 3);
        Assert.Equal(0, App.PowerupsCommands.GetAmountPowerUp(PowerUpType.SwapTwo));

        Assert.Equal("tap threw NullReferenceException\n", PlayerHost.Execute("tap CheatsPanel OnThrowNullReferenceExceptionButtonClicked"));
        WaitFor(() => GameServer.LogTexts().Any(log => log.Contains("CheatsCommands : ThrowNullReferenceException")));
    }

    /// <summary>
    /// The level won offline is buffered; its first send when the server is back is lost, so it
    /// stays buffered and reaches the server at the next reconnection.
    /// </summary>
    [Fact]
    public void LevelWonOfflineReachesTheServerOnceBackAndIsTracked()
    {
        int events = DDNA.Instance.Events.Count, adjustEvents = Adjust.TrackedEvents.Count;
        StartAsNewGuest();
        GameServer.IsDown = true;
        try
        {
            WaitFor(() => !App.ConnectionModel.IsConnected, 15);
            PlayLevel1(300);
            GameServer.IsDownFor = "level_record";
        }
        finally
        {
            GameServer.IsDown = false;
        }

        WaitFor(() => GameServer.IsDownFor == null, 15);
        Assert.False(ServerLevelWon(1));
        WaitFor(() => ServerLevelWon(1), 15);
        var names = DDNA.Instance.Events.Skip(events).Select(e => e.Name).ToList();
        Assert.Contains("missionStarted", names);
        Assert.Contains("missionCompleted", names);
        Assert.Contains(Adjust.TrackedEvents.Skip(adjustEvents), e => e.EventToken == "GuestLogin");
    }

    /// <summary>
    /// Level 2 (its tutorial first) won with the server lost, and the game quit: the next start,
    /// with the server back, sends both buffered records once the player is signed in, and the
    /// tutorial's reward in the reply is due to the player.
    /// </summary>
    [Fact]
    public void ResultsBufferedBeforeAQuitAreSentAtTheNextSignIn()
    {
        StartAsNewGuest();
        PlayLevel1(300);
        Run("tap LevelTargetPopup OnNextButtonClicked");
        WaitFor(() => IsIn(StateType.Lobby), 30);
        WaitFor(() => App.UIService.LevelTargetPopup.IsVisible());
        Run("tap LevelTargetPopup OnNextButtonClicked");
        WaitFor(() => IsIn(StateType.InGame), 30);
        GameServer.IsDown = true;
        try
        {
            WaitFor(() => !App.ConnectionModel.IsConnected, 15);
            WaitFor(() => App.UIService.TutorialPopup.IsVisible());
            Run("move 200");
            WaitFor(() => App.UIService.LevelTargetPopup.IsVisible());
            Run("quit");
        }
        finally
        {
            GameServer.IsDown = false;
        }

        Restart();
        WaitFor(() => IsIn(StateType.Menu) && App.UIService.ViberConnectPopup.IsVisible(), 30);
        Assert.False(ServerLevelWon(2));
        Run("tap ViberConnectPopup OnCloseButtonClicked");
        WaitFor(() => ServerLevelWon(2), 15);
        WaitFor(() => App.RewardModel.PlayerRewardsList.Any(reward => reward.RewardForAction == RewardForActionType.CompletedHardTutorial));
    }

    /// <summary>
    /// The server keeps its players across a restart of the player: a tester's cheated coins and
    /// won level come back with the tester flag at the next sign-in.
    /// </summary>
    [Fact]
    public void ARestartedPlayerMeetsTheServerWithItsProgress()
    {
        StartGame();
        GameServer.SetAdminDevice(SystemInfo.deviceUniqueIdentifier, true);
        SignInAsGuest();
        Run("tap CheatsPanel OnAdd100CoinsButtonClicked");
        PlayLevel1(100);
        WaitFor(() => Coins == 600 && ServerLevelWon(1));

        Restart();
        WaitFor(() => IsIn(StateType.Menu) && App.UIService.ViberConnectPopup.IsVisible(), 30);
        Run("tap ViberConnectPopup OnCloseButtonClicked");
        WaitFor(() => IsIn(StateType.Lobby), 30);
        Assert.Equal(600, Coins);
        Assert.Equal(2, App.PlayerModel.CurrentPlayer.LastUnlockedLevel);
        Assert.True(App.PlayerModel.CurrentPlayer.isTester);
    }

    /// <summary>
    /// Asks the server, as a login does, whether the player has won the level.
    /// </summary>
    private static bool ServerLevelWon(int levelId)
    {
        using (var client = new HttpClient())
        {
            var form = new StringContent("cmd_id=login&user_id=" + App.ServerCommands.GetUserId(), Encoding.UTF8, "application/x-www-form-urlencoded");
            var answer = client.PostAsync(App.AppModel.Settings.BuildEnvironment.ServerConfiguration.RequestURL, form).Result;
            var levels = JObject.Parse(answer.Content.ReadAsStringAsync().Result)["gamestate"]["user_level"];
            return levels.Any(level => (int)level["level_id"] == levelId && (int)level["stars"] > 0);
        }
    }

    [Fact]
    public void LivesRefilledOfflineWhenTheServerIsLostOnTheRequestCostTheirPriceOnce()
    {
        StartAsNewGuest();
        PlayLevel1(10);
        App.UIService.ShowGetLivesPopup();
        GameServer.IsDownFor = "purchase_live";
        try
        {
            Run("tap GetLivesPopup OnRefillOnButtonClicked");
            WaitFor(() => App.UIService.PurchaseSuccessPopup.IsVisible());
        }
        finally
        {
            GameServer.IsDownFor = null;
        }
        Assert.Equal(5, Lives);
        Assert.Equal(400, Coins);
    }
}
