/*
 * Tests the lives timeline, the SQLite save and the connection state on the real service classes.
 * The constructor resets the Engine and points the persistent data path at a new temporary folder,
 * so each test's save starts empty. It then creates the AppContext on a GameObject, builds the
 * inject, signal, model, service and commands scopes, and places them into the context's private
 * fields by reflection. After that it initializes signals, then models with default settings.
 * Dispose resets the Engine again and deletes the folder. The connection test adds the network and
 * connection services itself and only then initializes the commands scope.
 */
using System;
using AppContext = Modules.App.Context.AppContext;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Modules.App.Context;
using Modules.App.Context.Inject;
using Modules.App.Context.Scope;
using Modules.App.Data.Levels;
using Modules.App.Data.Settings;
using Modules.App.Data.Settings.Configuration.Server;
using Modules.App.Data.Users;
using Modules.App.Services.Client;
using Modules.App.Services.Connection;
using Modules.App.Services.Network;
using Modules.App.Services.Network.Data;
using Modules.App.Services.SQLite;
using Modules.App.Services.SQLite.Wrap;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on in the services: the lives timeline, the local save and the
/// connection state. AppContext only fills its scopes in its full start, so the signal, model and
/// command scopes are put in place here, with the services each test needs.
/// </summary>
public class ServicesTests : IDisposable
{
    /// <summary>
    /// The origin for countdowns: the distance from this instant to the DateTime the timeline
    /// returns is the time left, and full lives give exactly this value.
    /// </summary>
    private static readonly DateTime TimerZero = new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private readonly AppContextInject _appInject;
    private readonly AppServiceScope _serviceScope;
    private readonly AppCommandsScope _commandsScope;
    private readonly string _saveFolder;

    public ServicesTests()
    {
        Engine.Reset();
        // A fresh unique folder per test is what lets the save test expect no player on its first
        // read.
        _saveFolder = Directory.CreateTempSubdirectory().FullName;
        Application.SetPersistentDataPath(_saveFolder);

        AppContext appContext = new GameObject("AppContext").AddComponent<AppContext>();
        _appInject = new AppContextInject(appContext);
        AppSignalScope signalScope = new AppSignalScope(appContext);
        AppModelScope modelScope = new AppModelScope(appContext);
        _serviceScope = new AppServiceScope(appContext);
        _commandsScope = new AppCommandsScope(appContext);
        // Each name must match a private field of AppContext exactly; for a wrong name GetField
        // returns null and SetValue then throws.
        SetField(appContext, "_appContextInject", _appInject);
        SetField(appContext, "_appSignalScope", signalScope);
        SetField(appContext, "_appModelScope", modelScope);
        SetField(appContext, "_appServiceScope", _serviceScope);
        SetField(appContext, "_appCommandsScope", _commandsScope);

        signalScope.Initialize();
        modelScope.Initialize(new AppSettings());
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(_saveFolder, true);
    }

    [Fact]
    public void LivesComeBackOneAfterAnotherOnTheTimeline()
    {
        // Life n takes n * 100 seconds to come back.
        ConstantStatic.Live1RegenerationTimer = 100;
        ConstantStatic.Live2RegenerationTimer = 200;
        ConstantStatic.Live3RegenerationTimer = 300;
        ConstantStatic.Live4RegenerationTimer = 400;
        ConstantStatic.Live5RegenerationTimer = 500;
        // The timeline is built and updated only after the five timer constants are set, and every
        // number asserted below follows from them.
        TimeLifeController timeLife = new TimeLifeController();
        timeLife.Initialize();
        timeLife.UpdateTimeline();
        Player player = _appInject.PlayerModel.CurrentPlayer;
        // These are the lives of the player model's current player, set through the inject after
        // the timeline exists.
        player.Lifes = 5;

        // Losing a life from full lives starts the fifth life's countdown.
        Assert.True(timeLife.RemoveLifes(1, 0));
        Assert.Equal(4, player.Lifes);
        // A range of 499 to 500 seconds allows for the clock running between the removal and the
        // check; the fifth life takes 500.
        Assert.InRange(Seconds(timeLife.UpdateTimeProgress(0)), 499, 500);

        // The life on its way keeps its countdown; the lives above it follow one after another.
        Assert.True(timeLife.RemoveLifes(2, 0));
        Assert.Equal(2, player.Lifes);
        Assert.InRange(Seconds(timeLife.UpdateTimeProgress(0)), 499, 500);
        // The pending countdown of 500 plus the fourth life's 400 and the fifth's 500 gives 1400
        // seconds to full.
        Assert.InRange((player.TimeToFullLifes - timeLife.GetCurrentTime()) / 1000, 1399, 1400);

        // After 600 seconds the third life is back and the fourth is 300 seconds away.
        player.TimeToFullLifes -= 600 * 1000;
        // Of the 1400 seconds, 600 pass: 500 bring back the third life and 100 go into the
        // fourth's 400, leaving 300.
        Assert.InRange(Seconds(timeLife.UpdateTimeProgressAndLifes(0)), 299, 300);
        Assert.Equal(3, player.Lifes);

        // A server time reads the server's instant and sets the device's from it.
        long serverTime = 1000000;
        player.TimeToFullLifesServer = timeLife.UnixTimeStampConvert(serverTime) + 900 * 1000;
        // Timestamps are in seconds. The server's full time is 900 seconds after serverTime, so
        // 550 seconds later 350 remain; that is within the fifth life's 500, so 4 lives are back
        // and the device's full time becomes now plus 350.
        Assert.InRange(Seconds(timeLife.UpdateTimeProgressAndLifes(serverTime + 550)), 349, 350);
        Assert.Equal(4, player.Lifes);
        Assert.InRange((player.TimeToFullLifes - timeLife.GetCurrentTime()) / 1000, 349, 350);

        // Lives stop at full and at none.
        Assert.True(timeLife.AddLifes(3, 0));
        // Adding 3 to 4 stops at 5 and still returns true, and the countdown then reads TimerZero.
        // Adding at full returns false. Removing 7 from 5 stops at 0 and returns true, while
        // removing at 0 returns false.
        Assert.Equal(5, player.Lifes);
        Assert.Equal(TimerZero, timeLife.UpdateTimeProgress(0));
        Assert.False(timeLife.AddLifes(1, 0));
        Assert.True(timeLife.RemoveLifes(7, 0));
        Assert.Equal(0, player.Lifes);
        Assert.False(timeLife.RemoveLifes(1, 0));

        // Both conversions turn seconds into milliseconds: a day of 86400 seconds gives
        // 86,400,000.
        Assert.Equal(86400 * 1000L, timeLife.UnixTimeStampConvert(86400) - timeLife.UnixTimeStampConvert(0));
        Assert.Equal(86400 * 1000L, timeLife.GetLongTime(86400));
    }

    [Fact]
    public void SaveKeepsPlayerLevelResultsSettingsAndTutorialsAcrossReopening()
    {
        SQLGameService sqlGameService = new SQLGameService();
        sqlGameService.InitializeConnection();
        // With an empty folder, player and setting read null, but the description reads back an
        // object with UserId 0.
        Assert.Null(sqlGameService.GetPlayer());
        Assert.Null(sqlGameService.GetSetting());
        Assert.Equal(0, sqlGameService.GetDescription().UserId);

        sqlGameService.SetPlayer(new SqlPlayer { coins = 120, lives = 3, token = "token", timeToFullLifes = 987654321L, hasHookLife = true });
        // A second result for level 3 replaces the first rather than adding to it: reading back
        // gives 1500, 3 stars and 3 plays, not sums. Level 4 with a null result is still stored,
        // with a score of 0.
        sqlGameService.SetLevelResult(NewLevel(3, new LevelResult { Scores = 900, AmountStars = 1, PlayedTimes = 2, NumberOfLose = 1 }));
        sqlGameService.SetLevelResult(NewLevel(3, new LevelResult { Scores = 1500, AmountStars = 3, PlayedTimes = 3, NumberOfWins = 2, NumberOfWinsWith3Stars = 1, NumberOfLose = 1 }));
        sqlGameService.SetLevelResult(NewLevel(4, null));
        sqlGameService.UpdateSetting(new SqlSetting { musicSettings = true, cameraSettings = 7.5f });
        sqlGameService.SetDescription(new SqlDescription { UserId = 42, StaticVersion = 5 });
        sqlGameService.SetTutorialCompleted(11, 2);
        sqlGameService.SetPurchase(new SqlPurchase { purchaseId = "coins_1", madePurchased = 2 });
        // Release closes the connection, so the new service below reopens the same file and every
        // value checked next comes from the disk.
        sqlGameService.Release();

        sqlGameService = new SQLGameService();
        sqlGameService.InitializeConnection();
        SqlPlayer player = sqlGameService.GetPlayer();
        Assert.Equal(120, player.coins);
        Assert.Equal(3, player.lives);
        Assert.Equal("token", player.token);
        Assert.Equal(987654321L, player.timeToFullLifes);
        Assert.True(player.hasHookLife);

        // Results are sorted by level id so the checks do not depend on the order
        // GetAllLevelResults returns them in.
        List<SqlLevel> levels = sqlGameService.GetAllLevelResults().OrderBy(level => level.levelId).ToList();
        Assert.Equal(2, levels.Count);
        Assert.Equal(3, levels[0].levelId);
        Assert.Equal(1500, levels[0].hightScore);
        Assert.Equal(3, levels[0].amountStarts);
        Assert.Equal(3, levels[0].playedTimes);
        Assert.Equal(2, levels[0].numberOfWins);
        Assert.Equal(1, levels[0].numberOfWinsWith3Stars);
        Assert.Equal(1, levels[0].numberOfLose);
        Assert.Equal(0, levels[1].hightScore);

        SqlSetting setting = sqlGameService.GetSetting();
        Assert.True(setting.musicSettings);
        // sfxSettings was never set in the update and reads back false.
        Assert.False(setting.sfxSettings);
        Assert.Equal(7.5f, setting.cameraSettings);
        Assert.Equal(42, sqlGameService.GetDescription().UserId);
        Assert.Equal(5, sqlGameService.GetDescription().StaticVersion);
        // The tutorial's second argument, 2, is the level HasTutorialLevel finds; level 3 was
        // never completed.
        Assert.True(sqlGameService.HasTutorialLevel(2));
        Assert.False(sqlGameService.HasTutorialLevel(3));
        Assert.Equal(2, sqlGameService.GetPurchase("coins_1").madePurchased);
        Assert.Null(sqlGameService.GetPurchase("coins_2"));

        // Levels and tutorials are deleted while this connection is still open, and both reads
        // then return empty lists.
        sqlGameService.DeleteAllLevelResults();
        sqlGameService.DeleteAllTutorials();
        Assert.Empty(sqlGameService.GetAllLevelResults());
        Assert.Empty(sqlGameService.GetAllTutorials());
        sqlGameService.Release();
    }

    [Fact]
    public void ConnectionStateChangesAreSignalledOnceAndFollowTheServer()
    {
        List<bool> changes = new List<bool>();
        // The list records every state the signal carries, in order.
        _appInject.ConnectionStateChangedSignal.AddListener(changes.Add);
        ConnectionService connectionService = StartConnectionService(GetFreePort());
        // The model starts as connected, so the first true is no change; of true, false, false,
        // true only false and then true are signalled. LastConnected and IsConnected then keep the
        // previous and current state.
        _appInject.ConnectionModel.IsConnected = true;

        // Only a change is signalled.
        connectionService.SetConnectionState(true);
        connectionService.SetConnectionState(false);
        connectionService.SetConnectionState(false);
        connectionService.SetConnectionState(true);
        Assert.Equal(new[] { false, true }, changes);
        Assert.True(_appInject.ConnectionModel.LastConnected == false && _appInject.ConnectionModel.IsConnected);

        // Nothing answers on the port: no connection.
        changes.Clear();
        bool? isConnected = null;
        connectionService.CheckConnection(() => isConnected = true, () => isConnected = false);
        // RunUntil pumps the engine for up to 10 seconds until a callback has run. With no server
        // on the port the failure callback sets false, the model turns disconnected, and a single
        // false is signalled.
        Assert.True(Engine.RunUntil(() => isConnected != null, 10f));
        Assert.False(isConnected);
        Assert.False(_appInject.ConnectionModel.IsConnected);
        Assert.Equal(new[] { false }, changes);
    }

    private ConnectionService StartConnectionService(int port)
    {
        _serviceScope.NetworkService = new GameObject("NetworkService").AddComponent<NetworkService>();
        // The network service sends its requests to the free loopback port, where nothing listens.
        _serviceScope.NetworkService.Initialize(new ServerConfiguration { RequestURL = "http://127.0.0.1:" + port + "/" });
        _serviceScope.ConnectionService = new GameObject("ConnectionService").AddComponent<ConnectionService>();
        _serviceScope.ConnectionService.Initialize();
        // The commands scope is initialized only once the network and connection services are in
        // the service scope.
        _commandsScope.Initialize();
        return _serviceScope.ConnectionService;
    }

    private static int GetFreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // Binding to port 0 lets the system pick a free port; the listener is stopped at once, so
        // the port is left with no listener.
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static double Seconds(DateTime timer)
    {
        // Turns a countdown value into the seconds left, measured from TimerZero.
        return (timer - TimerZero).TotalSeconds;
    }

    private static Level NewLevel(int number, LevelResult result)
    {
        Level level = new Level();
        level.Number = number;
        level.Result = result;
        return level;
    }

    private static void SetField(AppContext appContext, string name, object value)
    {
        typeof(AppContext).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(appContext, value);
    }
}
