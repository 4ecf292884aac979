/*
 * Builds the application context as a scene singleton. Initialize stores the settings, creates the
 * injection helper and turns on logging when the build's testing configuration asks for it. It
 * then creates four scopes and starts them as a chain: signals first, and each scope's Initialized
 * handler starts the next one, so models (given the settings), then services, then commands. After
 * each step CheckInitializeCompletion tests all four flags, so the public Initialized event is
 * raised only once the last scope reports. StartContext then moves the state manager to the menu
 * state, and Release unsubscribes and releases every scope.
 */
using Common.Tools.Singleton;
using Modules.App.Context.Inject;
using Modules.App.Context.Scope;
using Modules.App.Data.Settings;
using Modules.App.Data.Settings.Configuration.Testing;
using Modules.App.Data.Settings.Environment;
using Modules.App.Services.State;
using Modules.App.Services.State.Types;
using UnityEngine;
using Common.Utils;

namespace Modules.App.Context
{
    public class AppContext : MonoSingleton<AppContext>
    {
        /// <summary>
        /// Raised once all four scopes report initialized; AppRoot subscribes to it to start the
        /// context.
        /// </summary>
        public event System.Action Initialized;

        private AppContextInject _appContextInject;
        public AppSettings AppSettings
        {
            get { return _appSettings; }
        }
        private AppSettings _appSettings;

        public AppContextInject AppContextInject
        {
            get { return _appContextInject; }
        }
        public AppModelScope AppModelScope
        {
            get { return _appModelScope; }
        }
        private AppModelScope _appModelScope;
        public AppServiceScope AppServiceScope
        {
            get { return _appServiceScope; }
        }
        private AppServiceScope _appServiceScope;
        public AppSignalScope AppSignalScope
        {
            get { return _appSignalScope; }
        }
        private AppSignalScope _appSignalScope;
        public AppCommandsScope AppCommandsScope
        {
            get { return _appCommandsScope; }
        }
        private AppCommandsScope _appCommandsScope;

        public void Initialize(AppRoot appRoot, AppSettings appSettings)
        {
            // The settings must be non-null, because InitializeDebug reads BuildEnvironment from
            // them right away.
            _appSettings = appSettings;

            // OnApplicationPause and Update test this field for null, so pause and back-key events
            // before Initialize or after Release are ignored.
            _appContextInject = new AppContextInject(this);
            
            InitializeDebug();
            InitializeScopes();
        }

        private void InitializeDebug()
        {
            BuildEnvironment buildEnvironment = _appSettings.BuildEnvironment;

            TestingConfiguration testingConfiguration = buildEnvironment.TestingConfiguration;
            // Logging is only switched on here, never off.
            if (testingConfiguration.IsLogEnabled)
            {
                DebugUtils.LogEnabled = true;
                DebugUtils.LogToFileEnabled = true;
            }

            DebugLog("Context with buildEnvironment = " + buildEnvironment.Type);
        }

        private void DebugLog(string log)
        {
            DebugUtils.Log(log, DebugGroup.Application);
        }

        private void InitializeScopes()
        {
            // All four scopes are created and subscribed before any of them starts, because
            // CheckInitializeCompletion reads IsInitialized on every scope and each handler calls
            // Initialize on the next; starting earlier would hit null fields.
            _appSignalScope = new AppSignalScope(this);
            _appSignalScope.Initialized += AppSignalScope_Initialized;

            _appModelScope = new AppModelScope(this);
            _appModelScope.Initialized += AppModelScope_Initialized;

            _appServiceScope = new AppServiceScope(this);
            _appServiceScope.Initialized += AppServiceScope_Initialized;

            _appCommandsScope = new AppCommandsScope(this);
            _appCommandsScope.Initialized += AppCommandsScope_Initialized;

            _appSignalScope.Initialize();
        }

        private void AppSignalScope_Initialized()
        {
            DebugLog("AppSignalScope_Initialized");

            // The check runs before the next scope is asked to initialize, so only the check in
            // the last handler can see all four flags set.
            CheckInitializeCompletion();

            _appModelScope.Initialize(_appSettings);
        }

        private void AppModelScope_Initialized()
        {
            DebugLog("AppModelScope_Initialized");

            CheckInitializeCompletion();

            _appServiceScope.Initialize();
        }

        private void AppServiceScope_Initialized()
        {
            DebugLog("AppServiceScope_Initialized");

            CheckInitializeCompletion();

            _appCommandsScope.Initialize();
        }

        private void AppCommandsScope_Initialized()
        {
            DebugLog("AppCommandsScope_Initialized");

            CheckInitializeCompletion();
        }

        /// <summary>
        /// Each scope is unsubscribed before it is released, so a late Initialized event cannot
        /// restart the chain; the null checks let Release run before Initialize or twice.
        /// </summary>
        public void Release()
        {
            if (_appModelScope != null)
            {
                _appModelScope.Initialized -= AppModelScope_Initialized;
                _appModelScope.Release();
            }
            _appModelScope = null;

            if (_appServiceScope != null)
            {
                _appServiceScope.Initialized -= AppServiceScope_Initialized;
                _appServiceScope.Release();
            }
            _appServiceScope = null;

            if (_appSignalScope != null)
            {
                _appSignalScope.Initialized -= AppSignalScope_Initialized;
                _appSignalScope.Release();
            }
            _appSignalScope = null;

            if (_appCommandsScope != null)
            {
                _appCommandsScope.Initialized -= AppCommandsScope_Initialized;
                _appCommandsScope.Release();
            }
            _appCommandsScope = null;

            _appSettings = null;
            _appContextInject = null;
        }

        public void StartContext()
        {
            DebugLog("StartContext");

            // Needs a finished Initialize: the service scope is null before InitializeScopes and
            // after Release.
            StateManager stateManager = _appServiceScope.StateManager;
            stateManager.Activate(StateType.Menu);
        }

        private void CheckInitializeCompletion()
        {
            if (_appModelScope.IsInitialized && _appServiceScope.IsInitialized && _appSignalScope.IsInitialized && _appCommandsScope.IsInitialized)
            {
                OnInitialized();
            }
        }

        private void OnInitialized()
        {
            // With no subscriber the event is skipped, and the "Initialized" log line is not
            // written either.
            if (Initialized != null)
            {
                DebugLog("Initialized");
                Initialized();
            }
        }

        /// <summary>
        /// Unity calls this on pause and on resume; the flag is passed on as the signal argument.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (_appContextInject == null)
            {
                return;
            }

            if (_appContextInject.ApplicationPauseSignal!=null)
            {
                _appContextInject.ApplicationPauseSignal.Dispatch(pauseStatus);
            }
        }

        private void Update()
        {
            // Checked every frame; on Android the hardware back button arrives as KeyCode.Escape,
            // so this raises the back-button signal.
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                if (_appContextInject != null && _appContextInject.BackButtonPressedSignal != null)
                {
                    _appContextInject.BackButtonPressedSignal.Dispatch();
                }
            }
        }
    }
}
