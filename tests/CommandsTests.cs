/*
 * Exercises the player, reward, server and power-up commands against real scope objects. xUnit
 * creates a new instance for each test, so each test gets a freshly wired AppContext, a new
 * temporary save folder and new listeners on the two check signals. Dispose releases the save
 * service, resets the engine and deletes that folder. Tests act through the commands reached from
 * AppContextInject. They read results from the models, from the commands' getters, or from the
 * values the signal listeners recorded.
 */
using System;
using AppContext = Modules.App.Context.AppContext;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Modules.App.Context;
using Modules.App.Context.Inject;
using Modules.App.Context.Scope;
using Modules.App.Controller.Commands;
using Modules.App.Data.Levels;
using Modules.App.Data.Powerups;
using Modules.App.Data.RateUs;
using Modules.App.Data.Resources;
using Modules.App.Data.Rewards;
using Modules.App.Data.Settings;
using Modules.App.Data.Users;
using Modules.App.Services.Client;
using Modules.App.Services.SQLite;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the player, reward and power-up commands, on the signal, model and command scopes
/// the app builds, with the two services they use (the local save in a temporary folder and the
/// lives timeline). AppContext only fills its scopes in its full start, so they are put in place
/// here.
/// </summary>
public class CommandsTests : IDisposable
{
    /// <summary>
    /// The tests reach models, commands, services and signals through this object rather than
    /// through the scopes directly.
    /// </summary>
    private readonly AppContextInject _appInject;
    private readonly string _saveFolder;

    /// <summary>
    /// The listeners in the constructor overwrite these with the last values the signals sent.
    /// </summary>
    private bool? _rateUsChecked;
    private bool? _rewardChecked;
    private Reward _checkedReward;

    public CommandsTests()
    {
        Engine.Reset();
        // Each test gets a new temporary folder as its persistent data path. This keeps one test's
        // saved player out of the next, and Dispose can delete everything that was saved.
        _saveFolder = Directory.CreateTempSubdirectory().FullName;
        Application.SetPersistentDataPath(_saveFolder);

        AppContext appContext = new GameObject("AppContext").AddComponent<AppContext>();
        _appInject = new AppContextInject(appContext);
        AppSignalScope signalScope = new AppSignalScope(appContext);
        AppModelScope modelScope = new AppModelScope(appContext);
        AppServiceScope serviceScope = new AppServiceScope(appContext);
        AppCommandsScope commandsScope = new AppCommandsScope(appContext);
        // The scopes are private fields of AppContext, so they are written by reflection. If a
        // field is renamed, GetField returns null and the SetValue call in SetField throws a
        // NullReferenceException.
        SetField(appContext, "_appContextInject", _appInject);
        SetField(appContext, "_appSignalScope", signalScope);
        SetField(appContext, "_appModelScope", modelScope);
        SetField(appContext, "_appServiceScope", serviceScope);
        SetField(appContext, "_appCommandsScope", commandsScope);

        // Signals are initialized first and commands last, after the services they use have been
        // created.
        signalScope.Initialize();
        modelScope.Initialize(new AppSettings());
        serviceScope.SQLGameService = new SQLGameService();
        serviceScope.SQLGameService.Initialize();
        serviceScope.SQLGameService.InitializeConnection();
        serviceScope.TimeLifeController = new TimeLifeController();
        serviceScope.TimeLifeController.Initialize();
        serviceScope.ViberService = appContext.gameObject.AddComponent<Modules.App.Services.Viber.ViberService>();
        commandsScope.Initialize();

        // The listeners store whatever the checks send, including false. A test can then tell
        // "checked and not due" (false) from "no signal" (null).
        _appInject.RateUsCheckedSignal.AddListener(isNeed => _rateUsChecked = isNeed);
        _appInject.PlayerRewardCheckedSignal.AddListener((isNeed, reward) =>
        {
            _rewardChecked = isNeed;
            _checkedReward = reward;
        });
    }

    public void Dispose()
    {
        // The save service is released before the folder used as its data path is deleted. The
        // recursive delete removes whatever the test saved.
        _appInject.SQLGameService.Release();
        Engine.Reset();
        Directory.Delete(_saveFolder, true);
    }

    [Fact]
    public void RateUsIsDueAfterTheFirstWinOfARateUsLevelUntilAnswered()
    {
        Player player = _appInject.PlayerModel.CurrentPlayer;
        _appInject.RateUsModel.RateUsLevels = new List<RateUsLevel> { new RateUsLevel { Number = 9 } };
        _appInject.LevelModel.Levels = new[] { NewLevel(9, 1200), NewLevel(10, 0) };
        _appInject.InGameModel.LevelNumber = 9;
        player.LastUnlockedLevel = 10;
        // Level 9 is the only rate-us level and has a result (1200 points). Level 10, the last
        // unlocked one, has none, so this is the first win of level 9 and the prompt is due.
        Assert.True(CheckRateUs());

        // Later holds the prompt back for the day it was given.
        _appInject.PlayerCommands.SetRateUs(RateUsChoice.Later);
        _appInject.PlayerCommands.SetPreviousRateusShowingDate(DateTime.Now);
        Assert.False(CheckRateUs());
        // Moving the date back one day is enough for the prompt to return while the choice is
        // still Later.
        _appInject.PlayerCommands.SetPreviousRateusShowingDate(DateTime.Now.AddDays(-1));
        Assert.True(CheckRateUs());

        // Accept and Reject are final answers: with either one, the same due win now gives false.
        _appInject.PlayerCommands.SetRateUs(RateUsChoice.Accept);
        Assert.False(CheckRateUs());
        _appInject.PlayerCommands.SetRateUs(RateUsChoice.Reject);
        Assert.False(CheckRateUs());

        // A replay, a level that is no rate-us level and a lost level do not bring it.
        _appInject.PlayerCommands.SetRateUs(RateUsChoice.None);
        _appInject.LevelModel.Levels = new[] { NewLevel(9, 1200), NewLevel(10, 900) };
        player.LastUnlockedLevel = 11;
        // Level 10 now has a result too and 11 is unlocked, so winning level 9 counts as a replay.
        Assert.False(CheckRateUs());
        _appInject.InGameModel.LevelNumber = 10;
        // Level 10 has been won, but it is not in RateUsLevels.
        Assert.False(CheckRateUs());
        _appInject.LevelModel.Levels = new[] { NewLevel(9, 0), NewLevel(10, 0) };
        _appInject.InGameModel.LevelNumber = 9;
        player.LastUnlockedLevel = 10;
        // With zero scores NewLevel sets no Result, so level 9 stands for a lost level here.
        Assert.False(CheckRateUs());
    }

    [Fact]
    public void RewardCheckOffersOnlyAPendingHardTutorialRewardUntilItIsReceived()
    {
        List<Reward> playerRewards = _appInject.RewardModel.PlayerRewardsList;
        playerRewards.Add(NewReward(1, RewardForActionType.PowerUpInSoftTutorial, VirtualResourceType.PowerupShuffle, 2));
        _appInject.RewardsCommands.CheckRewards();
        // Assert.False on a bool? fails on null. So this also proves that the signal was sent,
        // with false and a null reward, for the soft-tutorial reward.
        Assert.False(_rewardChecked);
        Assert.Null(_checkedReward);

        Reward hardTutorialReward = NewReward(2, RewardForActionType.CompletedHardTutorial, VirtualResourceType.Coins, 50);
        playerRewards.Add(hardTutorialReward);
        _appInject.RewardsCommands.CheckRewards();
        Assert.True(_rewardChecked);
        // The reward must be the same instance, not an equal copy: the signal carries the very
        // object stored in PlayerRewardsList.
        Assert.Same(hardTutorialReward, _checkedReward);

        _appInject.RewardsCommands.ReceiveReward(hardTutorialReward);
        // The current player ends with exactly the 50 coins of the reward, and the next check no
        // longer offers it.
        Assert.Equal(50, _appInject.PlayerModel.CurrentPlayer.Coins);
        _appInject.RewardsCommands.CheckRewards();
        Assert.False(_rewardChecked);
    }

    /// <summary>
    /// Levels won offline claim the pending rewards with their records: each is paid once.
    /// </summary>
    [Fact]
    public void LevelsWonOfflinePayAPendingRewardOnce()
    {
        OfflineService offlineService = new OfflineService();
        offlineService.Initialize();
        _appInject.AppContext.AppServiceScope.OfflineService = offlineService;
        _appInject.RewardModel.PlayerRewardsList.Add(NewReward(1, RewardForActionType.PowerUpInSoftTutorial, VirtualResourceType.Coins, 50));

        _appInject.ServerCommands.LevelWinRecords(NewLevel(1, 100), null, null);
        _appInject.ServerCommands.LevelWinRecords(NewLevel(2, 100), null, null);

        // The result is 50 and not 100: the first win claims the only pending reward, so the
        // second one finds nothing left to pay.
        Assert.Equal(50, _appInject.PlayerModel.CurrentPlayer.Coins);
        Assert.Empty(_appInject.RewardModel.PlayerRewardsList);
        // The offline service is released here rather than in Dispose, since only this test
        // creates one.
        offlineService.Release();
    }

    [Fact]
    public void PowerUpsSpendFreeOnesFirstAndFreeOnesBecomePermanentOrAreDropped()
    {
        PowerupsCommands powerups = _appInject.PowerupsCommands;
        _appInject.PowerUpModel.SetAmountPowerUp(PowerUpType.Shuffle, 1);
        _appInject.RewardsCommands.ReceiveTemporaryReward(NewReward(1, RewardForActionType.PowerUpInSoftTutorial, VirtualResourceType.PowerupShuffle, 2));
        // There is one permanent and two free: GetAmountPowerUp counts only the permanent one, and
        // GetFullAmountPowerUp counts all three.
        Assert.Equal(1, powerups.GetAmountPowerUp(PowerUpType.Shuffle));
        Assert.Equal(3, powerups.GetFullAmountPowerUp(PowerUpType.Shuffle));

        Assert.True(powerups.SpendPowerUp(PowerUpType.Shuffle));
        // The spend took a free one, so the permanent count stays at 1 and the full count drops to
        // 2.
        Assert.Equal(1, powerups.GetAmountPowerUp(PowerUpType.Shuffle));
        powerups.TransferFreeToPermanentPowerUp(PowerUpType.Shuffle);
        // The one free power-up left moves to the permanent stock: 1 + 1 = 2. The full count stays
        // at 2, since none is free any more.
        Assert.Equal(2, powerups.GetAmountPowerUp(PowerUpType.Shuffle));
        Assert.Equal(2, powerups.GetFullAmountPowerUp(PowerUpType.Shuffle));

        Assert.True(powerups.SpendPowerUp(PowerUpType.Shuffle));
        Assert.True(powerups.SpendPowerUp(PowerUpType.Shuffle));
        // Both permanent ones have been spent, so the third spend returns false.
        Assert.False(powerups.SpendPowerUp(PowerUpType.Shuffle));
        Assert.True(powerups.HasNoPowerUp(PowerUpType.Shuffle));

        _appInject.RewardsCommands.ReceiveTemporaryReward(NewReward(1, RewardForActionType.PowerUpInSoftTutorial, VirtualResourceType.PowerupRemoveOne, 1));
        // This drops the free RemoveOne granted just above, which leaves none of that type.
        powerups.ResetAllFreePowerUps();
        Assert.True(powerups.HasNoPowerUp(PowerUpType.RemoveOne));
    }

    [Fact]
    public void SavedPlayerComesBackWithItsPowerUpsOnLoad()
    {
        PlayerCommands playerCommands = _appInject.PlayerCommands;
        // On an empty save folder, loading already gives a player with a non-empty hash and no
        // saved token.
        playerCommands.LoadLocalPlayer(0);
        Player player = _appInject.PlayerModel.CurrentPlayer;
        string hash = player.Hash;
        Assert.False(string.IsNullOrEmpty(hash));
        Assert.False(playerCommands.HasSqlViberToken());

        player.Coins = 120;
        player.Lifes = 3;
        player.Token = "token";
        player.LastUnlockedLevel = 7;
        player.IsAskedTypeSession = true;
        _appInject.PowerUpModel.SetAmountPowerUp(PowerUpType.RemoveLine, 4);
        _appInject.PowerupsCommands.SetAllowedPowerUp(PowerUpType.RemoveLine, true);
        playerCommands.SaveLocalPlayer(true);
        // Between the two HasSqlViberToken checks, the only change is that the token was set and
        // the player was saved.
        Assert.True(playerCommands.HasSqlViberToken());

        // The in-memory values are overwritten, so the assertions below pass only if the load
        // brings back the saved values.
        player.Coins = 0;
        _appInject.PowerUpModel.SetAmountPowerUp(PowerUpType.RemoveLine, 0);
        playerCommands.LoadLocalPlayer(0);
        Player loaded = _appInject.PlayerModel.CurrentPlayer;
        Assert.Equal(120, loaded.Coins);
        Assert.Equal(3, loaded.Lifes);
        Assert.Equal("token", loaded.Token);
        Assert.Equal(7, loaded.LastUnlockedLevel);
        Assert.Equal(hash, loaded.Hash);
        Assert.Equal(4, _appInject.PowerupsCommands.GetAmountPowerUp(PowerUpType.RemoveLine));
        Assert.True(_appInject.PowerupsCommands.IsAllowedPowerUp(PowerUpType.RemoveLine));
        // This reads the player straight from the save, not the loaded CurrentPlayer.
        Assert.True(playerCommands.GetPlayerFromDB().IsAskedTypeSession);
    }

    private bool? CheckRateUs()
    {
        // Cleared first, so a null value afterwards means that CheckRateUs sent no signal during
        // this call.
        _rateUsChecked = null;
        _appInject.PlayerCommands.CheckRateUs();
        return _rateUsChecked;
    }

    /// <summary>
    /// With zero scores the level gets no Result, which the tests use for a level not yet won or
    /// lost. Any other score gives a completed result with one star. ConfigNumber mirrors the
    /// number.
    /// </summary>
    private static Level NewLevel(int number, int scores)
    {
        Level level = new Level();
        level.Number = number;
        level.ConfigNumber = number;
        if (scores > 0)
        {
            level.Result = new LevelResult { Scores = scores, AmountStars = 1, IsCompleted = true };
        }
        return level;
    }

    private static Reward NewReward(int id, RewardForActionType action, VirtualResourceType type, int amount)
    {
        return new Reward
        {
            Id = id,
            RewardForAction = action,
            Resource = new VirtualResource { Type = type, Amount = amount }
        };
    }

    private static void SetField(AppContext appContext, string name, object value)
    {
        typeof(AppContext).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(appContext, value);
    }
}
