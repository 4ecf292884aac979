/*
 * Builds and tears down the app's services. Initialize takes scene components from the context's
 * hierarchy or creates plain objects, then calls each one's setup in a fixed order with
 * configuration from the build environment. It then starts a coroutine that loads the UI scene
 * additively. UIService is created and the scope marked initialized only when that load finishes,
 * so initialization has two phases: synchronous setup, then the asynchronous UI step ending in
 * OnInitialized. Release unloads the UI scene and releases the services.
 */
namespace Modules.App.Context.Scope
{
    using System.Collections;

    using Common.Extensions;
    using Common.Managers.Audio;
    using Common.Managers.Display;
    using Common.Managers.Input;
    using Common.Managers.Pool.Impl;

    using Modules.App.Context.Scope.Base;
    using Modules.App.Controller.Characters;
    using Modules.App.Controller.Lobby;
    using Modules.App.Data.Settings;
    using Modules.App.Data.Settings.Environment;
    using Modules.App.Models.Types.Const;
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
    using Modules.Game.Setup;

    using UnityEngine;
    using UnityEngine.SceneManagement;

    using Object = UnityEngine.Object;

    public class AppServiceScope : AppScopeBase
    {
        #region variables

        /// <summary>
        /// Public fields filled by Initialize, except LobbyController. That one is assigned from
        /// outside through the context facade's setter and is only cleared here.
        /// </summary>
        public AppService AppService;
        public StateManager StateManager;
        public ScreenManager ScreenManager;
        public EasyTouchInputManager InputManager;
        public PoolManager PoolManager;
        public SpriteProvider SpriteProvider;
        public ColorProvider ColorProvider;
        public PrefabProvider PrefabProvider;
        public NetworkService NetworkService;
        public MockService MockService;
        public GameController GameController;
        public LobbyController LobbyController;
        public CatCharacterController CatCharacterController;
        public LocalizationService LocalizationService;
        public SoundService SoundService;
        public LocalNotificationsService LocalNotificationsService;
        public AnalyticsService AnalyticsService;
        public StoreService StoreService;
        public UIService UIService;
        public ClientService ClientService;
        public TimeLifeController TimeLifeController;
        public SQLGameService SQLGameService;
        public ViberService ViberService;
        public GameTutorialService GameTutorialService;
        public UITutorialService UITutorialService;
        public ConnectionService ConnectionService;
        public OfflineService OfflineService;
        public CrashHandlerService CrashHandlerService;

        #endregion
        #region class methods

        public AppServiceScope(AppContext appContext) : base(appContext) { }

        public override void Initialize()
        {
            // Read from the context up front. The build environment supplies the per-service
            // configurations passed below.
            AppSettings appSettings = _appContext.AppSettings;
            BuildEnvironment buildEnvironment = appSettings.BuildEnvironment;

            // The true argument makes GetComponentInChildren include inactive objects, so these
            // are found even when their GameObjects are disabled. These four are only stored, with
            // no setup call.
            ScreenManager = _appContext.GetComponentInChildren<ScreenManager>(true);
            InputManager = _appContext.GetComponentInChildren<EasyTouchInputManager>(true);
            PoolManager = _appContext.GetComponentInChildren<PoolManager>(true);
            GameController = _appContext.GetComponentInChildren<GameController>(true);

            SpriteProvider = _appContext.GetComponentInChildren<SpriteProvider>(true);
            SpriteProvider.Initialize();

            ColorProvider = _appContext.GetComponentInChildren<ColorProvider>(true);
            ColorProvider.Initialize();

            PrefabProvider = _appContext.GetComponentInChildren<PrefabProvider>(true);
            PrefabProvider.Initialize();

            // NetworkService gets the server configuration and is set up before ConnectionService
            // and every service created later in this method.
            NetworkService = _appContext.GetComponentInChildren<NetworkService>(true);
            NetworkService.Initialize(buildEnvironment.ServerConfiguration);

            ConnectionService = _appContext.GetComponentInChildren<ConnectionService>(true);
            ConnectionService.Initialize();

            CrashHandlerService = _appContext.GetComponentInChildren<CrashHandlerService>(true);
            CrashHandlerService.Initialize();

            // ViberService's setup method is named Inititalize and takes the whole build
            // environment rather than a single configuration.
            ViberService = _appContext.GetComponentInChildren<ViberService>(true);
            ViberService.Inititalize(buildEnvironment);

            // The tutorial services are plain objects created with new, not scene components.
            GameTutorialService = new GameTutorialService();
            GameTutorialService.Initialize();
            UITutorialService = new UITutorialService();
            UITutorialService.Initialize();

            StateManager = _appContext.GetComponentInChildren<StateManager>(true);
            StateManager.Initialize();

            // Stored without any setup call; the facade can later replace it through its setter.
            CatCharacterController = _appContext.GetComponentInChildren<CatCharacterController>(true);

            AppService = new AppService();
            AppService.Initialize();

            MockService = new MockService();
            MockService.Initialize();

            LocalizationService = new LocalizationService();
            LocalizationService.Initialize();

            SoundService = new SoundService();
            // SoundService wraps a SoundManager found among the context's children, inactive ones
            // included.
            SoundService.Initialize(_appContext.GetComponentInChildren<SoundManager>(true));

            LocalNotificationsService = new LocalNotificationsService();
            LocalNotificationsService.Initialize();
            // Retention notifications are set right after the service's own setup, as part of
            // startup.
            LocalNotificationsService.SetRetentionNotifications();

            AnalyticsService = new AnalyticsService();
            // Analytics takes three configurations from the build environment: client, Adjust and
            // Delta.
            AnalyticsService.Initialize(buildEnvironment.ClientConfiguration, 
                                        buildEnvironment.AdjustConfiguration, 
                                        buildEnvironment.DeltaConfiguration);

            ClientService = new ClientService();
            ClientService.Initialize();

            StoreService = new StoreService();
            StoreService.Initialize(buildEnvironment.IAPConfiguration);

            TimeLifeController = new TimeLifeController();
            TimeLifeController.Initialize();

            SQLGameService = new SQLGameService();
            SQLGameService.Initialize();

            OfflineService = new OfflineService();
            OfflineService.Initialize();

            // Initialize returns here without setting _isInitialized. The coroutine runs on the
            // context's MonoBehaviour and calls AllInitialized once the UI scene has loaded.
            _appContext.StartCoroutine(InitializeAdditiveUI(AllInitialized));
        }

        public override void Release()
        {
            // UIService is released before its scene is unloaded. It is assigned only after the UI
            // scene load completes, so Release relies on that load having finished.
            UIService.Release();
            SceneManager.UnloadScene(AppScenes.UI);

            // ScreenManager, InputManager, PoolManager, GameController, ViberService,
            // CatCharacterController and LobbyController get no Release call here; their fields
            // are only cleared below.
            AppService.Release();
            MockService.Release();
            LocalizationService.Release();
            SoundService.Release();
            LocalNotificationsService.Release();
            AnalyticsService.Release();
            StoreService.Release();
            StateManager.Release();
            NetworkService.Release();
            SpriteProvider.Release();
            ColorProvider.Release();
            PrefabProvider.Release();
            ClientService.Release();
            TimeLifeController.Release();
            SQLGameService.Release();
            GameTutorialService.Release();
            UITutorialService.Release();
            ConnectionService.Release();
            CrashHandlerService.Release();
            OfflineService.Release();

            ScreenManager = null;
            InputManager = null;
            PoolManager = null;
            SpriteProvider = null;
            ColorProvider = null;
            PrefabProvider = null;
            GameController = null;
            NetworkService = null;
            ViberService = null;
            StateManager = null;
            MockService = null;
            LocalizationService = null;
            SoundService = null;
            LocalNotificationsService = null;
            AnalyticsService = null;
            StoreService = null;
            UIService = null;
            ClientService = null;
            TimeLifeController = null;
            SQLGameService = null;
            LobbyController = null;
            CatCharacterController = null;
            GameTutorialService = null;
            UITutorialService = null;
            ConnectionService = null;
            CrashHandlerService = null;
            OfflineService = null;
        }

        private IEnumerator InitializeAdditiveUI(System.Action initializedCallback)
        {
            // Yielding the AsyncOperation suspends the coroutine until the additive load is done,
            // so the UI scene's objects exist before the lookup below.
            AsyncOperation async = SceneManager.LoadSceneAsync(AppScenes.UI, LoadSceneMode.Additive);
            yield return async;

            UIService = new UIService();
            // FindObjectOfType returns the first active UIManager across all loaded scenes,
            // including the UI scene just loaded.
            UIService.Initialize(Object.FindObjectOfType<Common.Managers.UI.UIManager>());

            // The null-conditional call tolerates a missing callback, though Initialize always
            // passes AllInitialized.
            initializedCallback?.Invoke();

            yield break;
        }

        /// <summary>
        /// Second phase of initialization: sets the inherited flag and raises OnInitialized only
        /// after UIService exists.
        /// </summary>
        private void AllInitialized()
        {
            _isInitialized = true;
            OnInitialized();
        }

        #endregion
    }
}
