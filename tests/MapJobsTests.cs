/*
 * Runs end-to-end tests of the map on the real game, driving the UI through Run commands and
 * waiting on model or UI state. StartOnTheMap starts the game, takes the guest's user id, and sets
 * that user's lives, won levels and tutorial records on the server through Post before the guest
 * signs in, so the game loads onto the map with that state. NewViberUser and NewPlayer create a
 * second messenger user and account to act as a friend, and ConnectViberFromTheInbox signs the
 * player in through the messenger's deep link. Server data must be posted after StartGame, which
 * supplies the user id, and before SignInAsGuest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Modules.App.Data.RateUs;
using Modules.App.Services.State.Types;
using Modules.App.View.UI.Panels.PopupsPanels.Friends;
using Modules.App.View.UI.Popups;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The map's jobs on the real game: loading the map, picking a level, rate-us, the tutorial
/// reward, Viber sign-in from the map, gifts, the resource bar and the settings.
/// </summary>
public class MapJobsTests : GameTest
{
    /// <summary>
    /// One HttpClient shared by all tests in the class.
    /// </summary>
    private static readonly HttpClient Http = new HttpClient();
    /// <summary>
    /// Server and messenger request URLs, read from BuildEnvironment.json under the resources root.
    /// </summary>
    private static readonly JObject Urls = JObject.Parse(File.ReadAllText(Path.Combine(Resources.RootPath, "BuildEnvironment.json")));

    /// <summary>
    /// A command to the game server stand-in through its own API, as another device sends it.
    /// </summary>
    private static JObject Post(string command, params string[] fields)
    {
        // Each field is split on its first '=' only, so a value containing '=' (such as base64
        // padding) stays whole; a repeated key makes ToDictionary throw.
        var form = fields.Select(f => f.Split('=', 2)).ToDictionary(f => f[0], f => f[1]);
        // Set after the fields so it overrides any field of the same name.
        form["cmd_id"] = command;
        // Blocks on .Result; an answer that is not JSON makes JObject.Parse throw.
        var answer = Http.PostAsync((string)Urls["_serverConfiguration"]["RequestURL"], new FormUrlEncodedContent(form)).Result;
        return JObject.Parse(answer.Content.ReadAsStringAsync().Result);
    }

    /// <summary>
    /// A new messenger user (Id, Name), in the address book of every user signing in later.
    /// </summary>
    private static JObject NewViberUser()
    {
        // A new random token on each call yields a new messenger user.
        var body = new StringContent("{\"token\":\"" + Guid.NewGuid().ToString("N") + "\"}");
        var profile = Http.PostAsync((string)Urls["_viberConfiguration"]["RequestURL"] + "/get_user_profile", body).Result;
        return JObject.Parse(profile.Content.ReadAsStringAsync().Result);
    }

    private static string NewPlayer(JObject viberUser)
    {
        // user_id=0 registers a new account; the result is "user_id=N", ready to be passed as a
        // field to Post.
        return "user_id=" + Post("register_viber", "user_id=0", "viber_id=" + viberUser["Id"])["user_id"];
    }

    /// <summary>
    /// The quick way to the map: the server gets the guest's levels 1..levelsWon won and the hard
    /// tutorial done (its reward claimed unless kept) before the guest signs in.
    /// </summary>
    private void StartOnTheMap(int levelsWon, bool keepReward = false, int lives = 5)
    {
        // The game must be started first, because the user id below comes from it.
        StartGame();
        var user = "user_id=" + App.ServerCommands.GetUserId();
        Post("cheat_lives", user, "lives=" + lives);
        // One entry per won level, joined by commas; for example levelsWon 2 gives
        // "1:3:1000:0:1,2:3:1000:0:1", and 0 gives an empty string.
        var levels = string.Join(",", Enumerable.Range(1, levelsWon).Select(n => n + ":3:1000:0:1"));
        Post("cheat_level", user, "levels=" + Convert.ToBase64String(Encoding.UTF8.GetBytes(levels)));
        Post("tutorial_record", user, "tutorial_id=1", "completion_state=1", "powerup_id=0", "powerup_count=0");
        // The first entry of this answer's user_tutorial_rewards holds the reward id claimed
        // below.
        var reward = Post("tutorial_record", user, "tutorial_id=2", "completion_state=1", "powerup_id=0", "powerup_count=0");
        // With keepReward set, the reward stays pending, so the map shows RewardPopup, as
        // TheTutorialRewardIsClaimedOnTheMap requires.
        if (!keepReward)
        {
            Post("tutorial_reward", user, "tutorial_reward_id=" + reward["user_tutorial_rewards"][0]["id"]);
        }
        // Lobby rather than InGame, because the server already holds won levels.
        SignInAsGuest(StateType.Lobby);
        Engine.RunFor(1f);
    }

    /// <summary>
    /// The inbox's Connect and the messenger's deep link back with a new user's token.
    /// </summary>
    private static void ConnectViberFromTheInbox()
    {
        Run("tap LobbyWindow OnInboxButtonClicked");
        Run("tap InboxContentPanel OnConnectButtonClicked");
        // The deep link is sent only once the loading popup shows that the app is waiting for it.
        WaitFor(() => App.UIService.LoadingPopup.IsVisible());
        Run("send ViberService EventScheme viber://connect?auth-result=1&token=" + Guid.NewGuid().ToString("N"));
        WaitFor(() => !App.UIService.LoadingPopup.IsVisible());
        Run("tap InboxMessagesPopup OnCloseButtonClicked");
    }

    private static void PlayFromTheMap(int node)
    {
        Run("tap NodeController#" + node + " OnClick");
        WaitFor(() => App.UIService.LevelTargetPopup.IsVisible());
        Run("tap LevelTargetPopup OnNextButtonClicked");
        // The strip showing is taken as the sign that the level has started; loading may take up
        // to 30 seconds.
        WaitFor(() => App.UIService.GoalReinforcementStrip.IsVisible(), 30);
    }

    private static GameObject Child(Component view, string name)
    {
        // true includes inactive children; First throws if no child has that name.
        return view.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
    }

    private static void TapFriend(JObject viberUser)
    {
        var rows = UnityEngine.Object.FindObjectsOfType<FriendsPanelItem>();
        // FindIndex gives -1 when no row shows the name, which yields a tap on "#-1".
        int row = Array.FindIndex(rows, r => Child(r, "_nameText").GetComponent<Text>().text == (string)viberUser["Name"]);
        Run("tap FriendsPanelItem#" + row + " OnButtonClicked");
    }

    [Fact]
    public void TheMapShowsTheResourceBarAndPicksOnlyUnlockedLevels()
    {
        // With levels 1..2 won, the next level is 3; node indices start at 0, so node 3 is level 4
        // (locked, no popup) and node 0 is level 1.
        StartOnTheMap(2);
        LevelTargetPopup levelTargetPopup = App.UIService.LevelTargetPopup;
        Assert.True(App.UIService.ResourcesPanel.IsVisible());
        Assert.True(levelTargetPopup.IsVisible());
        Assert.Equal(3, App.InGameModel.LevelNumber);
        Run("tap LevelTargetPopup OnCloseButtonClicked");

        Run("tap NodeController#3 OnClick");
        Engine.RunFor(0.5f);
        Assert.False(levelTargetPopup.IsVisible());
        Run("tap NodeController#0 OnClick");
        WaitFor(() => levelTargetPopup.IsVisible());
        Assert.Equal(LevelTargetPopupType.PreLevel, levelTargetPopup.LevelTargetPopupType);
        Assert.Equal(1, App.InGameModel.LevelNumber);
    }

    [Fact]
    public void WithNoLivesTheBarCountsDownAndALevelOffersLives()
    {
        // With 0 lives, the bar shows "0" and its restore timer text must change within 3 seconds.
        StartOnTheMap(6, lives: 0);
        Text timer = Child(App.UIService.ResourcesPanel, "_nextLifeRestoringTimeText").GetComponent<Text>();
        string shown = timer.text;

        Assert.Equal("0", Child(App.UIService.ResourcesPanel, "_lifesCountText").GetComponent<Text>().text);
        WaitFor(() => timer.text != shown, 3);
        Run("tap NodeController#2 OnClick");
        Assert.True(App.UIService.GetLivesPopup.IsVisible());
    }

    [Fact]
    public void MusicAndSoundSwitchedOffOnTheMapStayOffInALevel()
    {
        StartOnTheMap(2);
        Run("tap LevelTargetPopup OnCloseButtonClicked");

        Run("tap SettingsPanel OnSettingsButtonClicked");
        Run("tap SettingsPanel OnMusicButtonClicked");
        Run("tap SettingsPanel OnSoundButtonClicked");
        PlayFromTheMap(0);
        Run("tap SettingsPanel OnSettingsButtonClicked");
        Assert.True(Child(App.UIService.InGameWindow.SettingsPanel, "_musicDisabledIcon").activeSelf);
        Assert.True(Child(App.UIService.InGameWindow.SettingsPanel, "_soundDisabledIcon").activeSelf);
    }

    [Fact]
    public void TheTutorialRewardIsClaimedOnTheMap()
    {
        StartOnTheMap(2, keepReward: true);

        Run("tap RewardPopup OnClaimButtonClicked");
        WaitFor(() => !App.UIService.RewardPopup.IsVisible());
        Assert.Equal(600, App.PlayerModel.CurrentPlayer.Coins);
    }

    [Fact]
    public void AfterViberSignInOnTheMapAFriendsGiftIsAccepted()
    {
        // Starts with 4 lives, so the accepted gift raises them to 5.
        StartOnTheMap(2, lives: 4);
        Run("tap LevelTargetPopup OnCloseButtonClicked");
        var friend = NewPlayer(NewViberUser());
        ConnectViberFromTheInbox();
        Assert.True(App.ViberCommands.HasViberAuth());
        OpenTheInboxWithAGiftFrom(friend);
        Run("tap InboxMessagesPanelItem OnAcceptButtonClicked");
        WaitFor(() => App.UIService.RewardPopup.IsVisible());
        Assert.Equal(5, App.PlayerModel.CurrentPlayer.Lifes);
        Assert.Equal(0, App.GiftsModel.IncomingGiftsCount);
    }

    /// <summary>
    /// The friend sends the signed-in player a gift; a level left through its quit popup brings the map, and its gift
    /// list, back.
    /// </summary>
    private void OpenTheInboxWithAGiftFrom(string friend)
    {
        // The friend registers the player as a friend; the id of that friendship row is what the
        // gift is sent on.
        var row = Post("social_friends_register", friend, "friends=" + App.PlayerModel.CurrentPlayer.UserId)["user_friends"][0]["id"];
        Post("social_gift_send", friend, "user_friend_id=" + row);

        PlayFromTheMap(0);
        WaitFor(() => !App.UIService.GoalReinforcementStrip.IsVisible(), 5);
        Run("key escape");
        WaitFor(() => App.UIService.QuitLevelPopup.IsVisible());
        Run("tap QuitLevelPopup OnQuitLevelButtonClicked");
        WaitFor(() => IsIn(StateType.Lobby), 30);
        Run("tap LobbyWindow OnInboxButtonClicked");
    }

    [Fact]
    public void AFriendsPhotoThatComesWhileTheInboxIsOpenShowsOnTheirGift()
    {
        StartOnTheMap(2);
        Run("tap LevelTargetPopup OnCloseButtonClicked");
        var viberFriend = NewViberUser();
        var friend = NewPlayer(viberFriend);
        // The photo's path is refused, so the gift first shows the default avatar.
        GameServer.IsDownFor = "/share/photo/" + viberFriend["Photo"];
        ConnectViberFromTheInbox();
        OpenTheInboxWithAGiftFrom(friend);
        Image avatar = Child(App.UIService.InboxMessagesPopup, "_avatarImage").GetComponent<Image>();
        Assert.Same(App.ViberCommands.GetDefaultAvatar(true), avatar.sprite);

        GameServer.IsDown = true;
        // The finally block brings the server back even if the wait fails, so later tests are not
        // left with it down.
        try
        {
            WaitFor(() => !App.ConnectionModel.IsConnected, 15);
        }
        finally
        {
            GameServer.IsDown = false;
        }
        // After the connection comes back, the test expects the photo to arrive and replace the
        // default avatar on the open gift.
        WaitFor(() => avatar.sprite != App.ViberCommands.GetDefaultAvatar(true), 15);
        Assert.Same(App.FriendModel.GetFriend((string)viberFriend["Id"]).Avatar, avatar.sprite);
    }

    [Fact]
    public void TheSocialPopupSendsAGiftWithItsRewardAndAnInvite()
    {
        StartOnTheMap(2);
        Run("tap LevelTargetPopup OnCloseButtonClicked");
        var friend = NewViberUser();
        var account = NewPlayer(friend);
        var notPlaying = NewViberUser();
        // Sets the player's social values on the server before the Viber sign-in loads them.
        Post("cheat_social", "user_id=" + App.ServerCommands.GetUserId(), "social_exp=40", "social_level=1", "social_sublevel=1");
        ConnectViberFromTheInbox();

        Run("tap ResourcesPanel OnAddSocialPointsButtonClicked");
        WaitFor(() => App.UIService.SocialActivityPopup.IsVisible());
        TapFriend(friend);
        WaitFor(() => App.UIService.RewardPopup.IsVisible());
        // The friend's account must hold exactly one social gift after the tap.
        Assert.Single(Post("social_gift_list", account)["social_gifts"]);
        Assert.Equal(650, App.PlayerModel.CurrentPlayer.Coins);
        Run("tap RewardPopup OnOkayButtonClicked");

        Run("tap SocialActivityPopup OnInviteTabButtonClicked");
        TapFriend(notPlaying);
        WaitFor(() => App.UIService.InviteConfirmPopup.IsVisible());
        Run("tap InviteConfirmPopup OnConfirmInviteButtonClicked");
        // The confirmed invite must leave the player with 20 social points.
        WaitFor(() => App.PlayerModel.CurrentPlayer.SocialPoints == 20);
    }

    [Fact]
    public void AFirstWinOfARateUsLevelAsksForARating()
    {
        StartOnTheMap(8);
        // With 1..8 won, node 8 is level 9, played here for the first time.
        PlayFromTheMap(8);
        Run("move 100000");
        WaitFor(() => App.UIService.LevelTargetPopup.IsVisible());
        Run("tap LevelTargetPopup OnNextButtonClicked");
        WaitFor(() => App.UIService.RateUsPopup.IsVisible(), 30);

        Run("tap RateUsPopup OnRateUsButtonClicked");
        WaitFor(() => !App.UIService.RateUsPopup.IsVisible());
        Assert.Equal(RateUsChoice.Accept, App.PlayerModel.CurrentPlayer.RateUsChoice);
    }
}
