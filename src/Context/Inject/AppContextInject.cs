/*
 * Exposes the app's models, services, signals and command groups through one object, so code
 * holding it can reach any of them without knowing which scope owns it. Every property reads
 * through the AppContext given to the constructor into one of four scopes (model, service, signal,
 * commands) at the moment it is called. Nothing is cached here, so a value reflects whatever the
 * scope holds right now. That includes null before the scope is initialized or after it is
 * released. Only two properties can write, and they write straight into the service scope.
 */
namespace Modules.App.Context.Inject
{
    using Modules.App.Context.Scope;
    using Modules.App.Controller.Characters;
    using Modules.App.Controller.Commands;
    using Modules.App.Controller.Lobby;
    using Modules.App.Data.Powerups;
    using Modules.App.Data.Purchases;
    using Modules.App.Data.Rewards;
    using Modules.App.Data.Users;
    using Modules.App.Models;
    using Modules.App.Services.Analytics;
    using Modules.App.Services.App;
    using Modules.App.Services.Audio;
    using Modules.App.Services.Client;
    using Modules.App.Services.Connection;
    using Modules.App.Services.CrashHandler;
    using Modules.App.Services.Localization;
    using Modules.App.Services.LocalNotifications;
    using Modules.App.Services.Mock;
    using Modules.App.Services.Network;
    using Modules.App.Services.Resource.Colors;
    using Modules.App.Services.Resource.Prefabs;
    using Modules.App.Services.Resource.Sprites;
    using Modules.App.Services.SQLite;
    using Modules.App.Services.State;
    using Modules.App.Services.Store;
    using Modules.App.Services.Tutorial;
    using Modules.App.Services.UI;
    using Modules.App.Services.Viber;
    using Modules.App.View.UI.Panels.PopupsPanels.Tutorial;

    using Modules.Game.Setup;
    using UnityEngine;

    using Common.Tools.Signal.Impl;
    using ScreenManager = Common.Managers.Display.ScreenManager;
    using PoolManager = Common.Managers.Pool.Impl.PoolManager;
    using EasyTouchInputManager = Common.Managers.Input.EasyTouchInputManager;

    public class AppContextInject
    {
        /// <summary>
        /// The only state this class holds. It is never reassigned after construction, so the
        /// facade is tied to one context for its whole life.
        /// </summary>
        private AppContext _appContext = null;

        /// <summary>
        /// No null check is made here. A null context only shows up as a NullReferenceException on
        /// the first property access, since every property dereferences it.
        /// </summary>
        public AppContextInject(AppContext appContext)
        {
            _appContext = appContext;
        }

        #region scope

        /// <summary>
        /// Private shortcuts to the context's scopes. They are read from the context on each use
        /// rather than stored, so the public properties below see the scope the context returns at
        /// call time, not one captured at construction.
        /// </summary>
        private AppModelScope _appModelScope
        {
            get { return _appContext.AppModelScope; }
        }

        private AppServiceScope _appServiceScope
        {
            get { return _appContext.AppServiceScope; }
        }

        private AppSignalScope _appSignalScope
        {
            get { return _appContext.AppSignalScope; }
        }

        private AppCommandsScope _appCommandsScope
        {
            get { return _appContext.AppCommandsScope; }
        }

        #endregion
        #region context

        /// <summary>
        /// Returns the same instance given to the constructor. Holders of the facade can use it to
        /// reach context members that are not mirrored here, such as AppSettings.
        /// </summary>
        public AppContext AppContext
        {
            get { return _appContext; }
        }

        #endregion
        #region models

        /// <summary>
        /// Model properties forward to AppModelScope fields. Those fields are filled in
        /// AppModelScope.Initialize(AppSettings) and set back to null in its Release, so reading
        /// any of these outside that window yields null rather than throwing.
        /// </summary>
        public AppModel AppModel
        {
            get { return _appModelScope.AppModel; }
        }

        public StoreModel StoreModel
        {
            get { return _appModelScope.StoreModel; }
        }

        public RewardModel RewardModel
        {
            get { return _appModelScope.RewardModel; }
        }

        public PlayerModel PlayerModel
        {
            get { return _appModelScope.PlayerModel; }
        }

        /// <summary>
        /// The property is named FriendModel while the scope field it reads is FriendsModel. Search
        /// for both names when tracing uses.
        /// </summary>
        public FriendsModel FriendModel
        {
            get { return _appModelScope.FriendsModel; }
        }

        public PowerUpModel PowerUpModel
        {
            get { return _appModelScope.PowerUpModel; }
        }

        public AssetModel AssetModel
        {
            get { return _appModelScope.AssetModel; }
        }

        public LevelModel LevelModel
        {
            get { return _appModelScope.LevelModel; }
        }

        public JourneyModel JourneyModel
        {
            get { return _appModelScope.JourneyModel; }
        }

        public TutorialModel TutorialModel
        {
            get { return _appModelScope.TutorialModel; }
        }

        public RateUsModel RateUsModel
        {
            get { return _appModelScope.RateUsModel; }
        }

        public SocialModel SocialModel
        {
            get { return _appModelScope.SocialModel; }
        }

        public InGameModel InGameModel
        {
            get { return _appModelScope.InGameModel; }
        }

        public EnvironmentModel EnvironmentModel
        {
            get { return _appModelScope.EnvironmentModel; }
        }

        public TipsModel TipsModel
        {
            get { return _appModelScope.TipsModel; }
        }

        public StaticModel StaticModel
        {
            get { return _appModelScope.StaticModel; }
        }

        public GiftsModel GiftsModel
        {
            get { return _appModelScope.GiftsModel; }
        }

        public ConnectionModel ConnectionModel
        {
            get { return _appModelScope.ConnectionModel; }
        }

        public LoadingStatusModel LoadingStatusModel
        {
            get { return _appModelScope.LoadingStatusModel; }
        }

        #endregion
        #region services

        /// <summary>
        /// Service properties forward to AppServiceScope fields. Most are assigned synchronously in
        /// AppServiceScope.Initialize, either found as child components of the context or created
        /// with new, and they are nulled in its Release.
        /// </summary>
        public AppService AppService
        {
            get { return _appServiceScope.AppService; }
        }

        /// <summary>
        /// UIService is the exception. The service scope assigns it only after the additive UI
        /// scene has finished loading in a coroutine, so this returns null from the start of
        /// service initialization until that load completes.
        /// </summary>
        public UIService UIService
        {
            get { return _appServiceScope.UIService; }
        }

        /// <summary>
        /// ScreenManager, InputManager, PoolManager and GameController are located among the
        /// context's children, inactive ones included. The service scope only stores them and calls
        /// no setup on them.
        /// </summary>
        public ScreenManager ScreenManager
        {
            get { return _appServiceScope.ScreenManager; }
        }

        public StateManager StateManager
        {
            get { return _appServiceScope.StateManager; }
        }

        public PoolManager PoolManager
        {
            get { return _appServiceScope.PoolManager; }
        }

        /// <summary>
        /// Exposed as InputManager although its type is EasyTouchInputManager, matching the scope
        /// field's name.
        /// </summary>
        public EasyTouchInputManager InputManager
        {
            get { return _appServiceScope.InputManager; }
        }

        public SpriteProvider SpriteProvider
        {
            get { return _appServiceScope.SpriteProvider; }
        }

        public ColorProvider ColorProvider
        {
            get { return _appServiceScope.ColorProvider; }
        }

        public PrefabProvider PrefabProvider
        {
            get { return _appServiceScope.PrefabProvider; }
        }

        public MockService MockService
        {
            get { return _appServiceScope.MockService; }
        }

        public NetworkService NetworkService
        {
            get { return _appServiceScope.NetworkService; }
        }

        public ViberService ViberService
        {
            get { return _appServiceScope.ViberService; }
        }

        public GameController GameController
        {
            get { return _appServiceScope.GameController; }
        }

        /// <summary>
        /// One of the two writable properties. The service scope never assigns LobbyController in
        /// its Initialize, so this setter is how a value gets there. The scope's Release sets it
        /// back to null.
        /// </summary>
        public LobbyController LobbyController
        {
            get { return _appServiceScope.LobbyController; }
            set { _appServiceScope.LobbyController = value; }
        }

        /// <summary>
        /// Also writable. Unlike LobbyController, the service scope already fills
        /// CatCharacterController from the context's children during Initialize. A value set here
        /// replaces that found component for every later reader of this facade or of the scope
        /// field.
        /// </summary>
        public CatCharacterController CatCharacterController
        {
            get { return _appServiceScope.CatCharacterController; }
            set { _appServiceScope.CatCharacterController = value; }
        }

        public LocalizationService LocalizationService
        {
            get { return _appServiceScope.LocalizationService; }
        }

        public SoundService SoundService
        {
            get { return _appServiceScope.SoundService; }
        }

        public AnalyticsService AnalyticsService
        {
            get { return _appServiceScope.AnalyticsService; }
        }

        public LocalNotificationsService LocalNotificationsService
        {
            get { return _appServiceScope.LocalNotificationsService; }
        }

        public StoreService StoreService
        {
            get { return _appServiceScope.StoreService; }
        }

        public ClientService ClientService
        {
            get { return _appServiceScope.ClientService; }
        }

        public TimeLifeController TimeLifeController
        {
            get { return _appServiceScope.TimeLifeController; }
        }

        public SQLGameService SQLGameService
        {
            get { return _appServiceScope.SQLGameService; }
        }

        public GameTutorialService GameTutorialService
        {
            get { return _appServiceScope.GameTutorialService; }
        }

        public UITutorialService UITutorialService
        {
            get { return _appServiceScope.UITutorialService; }
        }

        public ConnectionService ConnectionService
        {
            get { return _appServiceScope.ConnectionService; }
        }

        public CrashHandlerService CrashHandlerService
        {
            get { return _appServiceScope.CrashHandlerService; }
        }

        public OfflineService OfflineService
        {
            get { return _appServiceScope.OfflineService; }
        }
        #region signals

        /// <summary>
        /// Signal properties forward to AppSignalScope. Each access returns whatever instance that
        /// scope holds at the time, so subscribing and dispatching through this facade only connect
        /// when both sides read the signal while the same instance is in place.
        /// </summary>
        public Signal<Purchase> PurchaseSuccessSignal
        {
            get { return _appSignalScope.PurchaseSuccessSignal; }
        }

        /// <summary>
        /// Carries the purchase together with a PurchaseFailTypes value, so listeners can tell
        /// failure kinds apart on one signal.
        /// </summary>
        public Signal<Purchase, PurchaseFailTypes> PurchaseFailedSignal
        {
            get { return _appSignalScope.PurchaseFailedSignal; }
        }

        public Signal<Reward> RewardSuccessSignal
        {
            get { return _appSignalScope.RewardSuccessSignal; }
        }

        public Signal<Reward> RewardFailedSignal
        {
            get { return _appSignalScope.RewardFailedSignal; }
        }

        public Signal<int> PlayerLifesChangedSignal
        {
            get { return _appSignalScope.PlayerLifesChangedSignal; }
        }

        public Signal<int> PlayerCoinsChangedSignal
        {
            get { return _appSignalScope.PlayerCoinsChangedSignal; }
        }

        public Signal<int> PlayerSocialPointsChangedSignal
        {
            get { return _appSignalScope.PlayerSocialPointsChangedSignal; }
        }

        /// <summary>
        /// Two-argument signals keyed by PowerUpType let one signal serve every power-up kind. A
        /// listener that cares about a single kind has to check the first argument.
        /// </summary>
        public Signal<PowerUpType, int> PlayerPowerupsChangedSignal
        {
            get { return _appSignalScope.PlayerPowerupsChangedSignal; }
        }

        public Signal<PowerUpType, bool> PlayerPowerupsAllowedSignal
        {
            get { return _appSignalScope.PlayerPowerupsAllowedSignal; }
        }

        /// <summary>
        /// Parameterless signals like this one carry no data. Listeners must get any details
        /// elsewhere, for example from the models above.
        /// </summary>
        public Signal PlayerUpdateLevelsSignal
        {
            get { return _appSignalScope.PlayerUpdateLevelsSignal; }
        }

        public Signal<bool> PlayerSfxSettingsChangedSignal
        {
            get { return _appSignalScope.PlayerSfxSettingsChangedSignal; }
        }

        public Signal<bool> PlayerMusicSettingsChangedSignal
        {
            get { return _appSignalScope.PlayerMusicSettingsChangedSignal; }
        }

        public Signal<float> PlayerCameraSettingsChangedSignal
        {
            get { return _appSignalScope.PlayerCameraSettingsChangedSignal; }
        }

        public Signal ConnectToViberSignal
        {
            get { return _appSignalScope.ConnectToViberSignal; }
        }

        public Signal ConnectAsGuestSignal
        {
            get { return _appSignalScope.ConnectAsGuestSignal; }
        }

        /// <summary>
        /// The payload type is written as a partial path, Services.Viber.Type.ResultConnection,
        /// which resolves relative to the enclosing Modules.App namespace. No using directive here
        /// imports it.
        /// </summary>
        public Signal<Services.Viber.Type.ResultConnection> ViberConnectSuccessSignal
        {
            get { return _appSignalScope.ViberConnectSuccessSignal; }
        }

        public Signal ViberDownloadDataCompletedSignal
        {
            get { return _appSignalScope.ViberDownloadDataCompletedSignal; }
        }

        public Signal<User> FriendAvatarUpdateSignal
        {
            get { return _appSignalScope.FriendAvatarUpdateSignal; }
        }

        public Signal UITutorialStartedSignal
        {
            get { return _appSignalScope.UITutorialStartedSignal; }
        }

        public Signal UITutorialEndedSignal
        {
            get { return _appSignalScope.UITutorialEndedSignal; }
        }

        /// <summary>
        /// Four positional arguments: a float, an ArrowPositioningType, a RectTransform and another
        /// float. Listeners receive them in this order, so dispatchers and listeners must agree on
        /// it.
        /// </summary>
        public Signal<float, ArrowPositioningType, RectTransform, float> UITutorialPositioningArrowSignal
        {
            get { return _appSignalScope.UITutorialPositioningArrowSignal; }
        }

        public Signal UITutorialHideArrowSignal
        {
            get { return _appSignalScope.UITutorialHideArrowSignal; }
        }

        /// <summary>
        /// Named without the Signal suffix, like ExternalPurchasesListLoaded below, but it is a
        /// parameterless Signal like the others.
        /// </summary>
        public Signal UIPurchaseMoves
        {
            get { return _appSignalScope.UIPurchaseMoves; }
        }

        public Signal<bool, Reward> PlayerRewardCheckedSignal
        {
            get { return _appSignalScope.PlayerRewardCheckedSignal; }
        }

        public Signal<bool> RateUsCheckedSignal
        {
            get { return _appSignalScope.RateUsCheckedSignal; }
        }

        public Signal<bool> ApplicationPauseSignal
        {
            get { return _appSignalScope.ApplicationPauseSignal; }
        }

        public Signal<long> CurrentTTimeFromServerSignal
        {
            get { return _appSignalScope.CurrentTTimeFromServerSignal; }
        }

        public Signal CharacterPowerUpAnimationStartedSignal
        {
            get { return _appSignalScope.CharacterPowerUpAnimationStartedSignal; }
        }

        public Signal BackButtonPressedSignal
        {
            get { return _appSignalScope.BackButtonPressedSignal; }
        }

        public Signal ExternalPurchasesListLoaded
        {
            get { return _appSignalScope.ExternalPurchasesListLoaded; }
        }

        public Signal CheckConnectionSignal
        {
            get { return _appSignalScope.CheckConnectionSignal; }
        }

        public Signal<bool> ConnectionCheckedSignal
        {
            get { return _appSignalScope.ConnectionCheckedSignal; }
        }

        public Signal<bool> ConnectionStateChangedSignal
        {
            get { return _appSignalScope.ConnectionStateChangedSignal; }
        }

        public Signal LoadingStatusChangedSignal
        {
            get { return _appSignalScope.LoadingStatusChangedSignal; }
        }

        public Signal OfflinePlayerAuthorizationSignal
        {
            get { return _appSignalScope.OfflinePlayerAuthorizationSignal; }
        }

        #endregion

        #endregion
        #region commands

        /// <summary>
        /// Command groups forward to AppCommandsScope fields. That scope constructs and initializes
        /// them in a fixed order and nulls them in its Release, so reading one outside that window
        /// returns null.
        /// </summary>
        public CheatsCommands CheatsCommands
        {
            get { return _appCommandsScope.CheatsCommands; }
        }

        public CoinsCommands CoinsCommands
        {
            get { return _appCommandsScope.CoinsCommands; }
        }

        public PowerupsCommands PowerupsCommands
        {
            get { return _appCommandsScope.PowerupsCommands; }
        }

        public RewardsCommands RewardsCommands
        {
            get { return _appCommandsScope.RewardsCommands; }
        }

        public SettingsCommands SettingsCommands
        {
            get { return _appCommandsScope.SettingsCommands; }
        }

        public SocialCommands SocialCommands
        {
            get { return _appCommandsScope.SocialCommands; }
        }

        public ViberCommands ViberCommands
        {
            get { return _appCommandsScope.ViberCommands; }
        }

        public ServerCommands ServerCommands
        {
            get { return _appCommandsScope.ServerCommands; }
        }

        public LevelsCommands LevelsCommands
        {
            get { return _appCommandsScope.LevelsCommands; }
        }

        public PurchasesCommands PurchasesCommands
        {
            get { return _appCommandsScope.PurchasesCommands; }
        }

        public TutorialCommands TutorialCommands
        {
            get { return _appCommandsScope.TutorialCommands; }
        }

        public PlayerCommands PlayerCommands
        {
            get { return _appCommandsScope.PlayerCommands; }
        }

        public AnalyticsCommands AnalyticsCommands
        {
            get { return _appCommandsScope.AnalyticsCommands; }
        }

        public StaticCommands StaticCommands
        {
            get { return _appCommandsScope.StaticCommands; }
        }

        public LogCommands LogCommands
        {
            get { return _appCommandsScope.LogCommands; }
        }

        #endregion
    }
}
