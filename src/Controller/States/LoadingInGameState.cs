/*
 * Moves the app from another state into gameplay. It shows the loading window and waits one frame.
 * If the previous state was the lobby, it releases and unloads the lobby first, then builds the
 * game core from the current level's config and starts the game controller. When the game
 * controller raises its initialized signal, it records the finish time and asks the state manager
 * to activate InGame after a short delay. The signal scope is kept in a field so Clear can detach
 * the listener if the state is left before initialization ends.
 */
namespace Modules.App.Controller.States {
    using System.Collections;
    using Services.State.Types;
    using UnityEngine;

    public class LoadingInGameState : Base.AppState {
        /// <summary>
        /// Delay in seconds passed to StateManager.ActivateWithDelay once the game reports it is
        /// initialized.
        /// </summary>
        private const float    ActivationInGameStateDelay = 0.5f;
        /// <summary>
        /// Set in InitializeGame and nulled in Game_GameInitialized or Clear, so a non-null value
        /// means Game_GameInitialized is still attached.
        /// </summary>
        private Game.Core.Context.Scope.Signals.EventSignalScope _gameEventsScope;

        public override StateType StateType {
            get { return StateType.LoadingInGame; }
        }

        protected override void Clear() {
            base.Clear();
            // Clear can run before InitializeGame has set the scope, so there may be nothing to
            // detach.
            if (_gameEventsScope != null) {
                _gameEventsScope.GameInitializedSignal.RemoveListener(Game_GameInitialized);
            }
            _gameEventsScope = null;
        }
        
        protected override void Activation() {
            StartCoroutine(ActivationWithDelay());
        }

        private IEnumerator ActivationWithDelay() {
            // Paired with LoadLevelFinishedTime set in Game_GameInitialized; realtimeSinceStartup
            // keeps counting even when the time scale is changed.
            _appInject.InGameModel.LoadLevelStartedTime = Time.realtimeSinceStartup;

            _appInject.UIService.Show(_appInject.UIService.LoadingWindow);
            // Yielding one frame lets the loading window appear before the unload and the core
            // setup begin.
            yield return null;

            _appInject.AnalyticsService.TryUploadEvents();
            var previousStateType = _previousState.StateType;
            switch (previousStateType) {
                case StateType.Lobby:
                    // On this path, loading continues only when UnloadLobby invokes
                    // LoadInGameState as its callback.
                    UnloadLobbyState(LoadInGameState);
                    break;
                default:
                    LoadInGameState();
                    break;
            }
        }
        
        private void UnloadLobbyState(System.Action unloadedCallback) {
            var lobbyController = _appInject.LobbyController;
            // With no lobby controller, nothing is unloaded and unloadedCallback is not invoked.
            if (lobbyController == null) return;
            lobbyController.Release();
            _appInject.LobbyController = null;
            // Ownership moves to the unload coroutine: the controller is released and the
            // reference is cleared before the scene work starts.
            StartCoroutine(_appInject.AppService.UnloadLobby(unloadedCallback));
        }

        private void LoadInGameState() {
            InitializeGame();
        }
        
        private void InitializeGame() {
            var levelNumber = _appInject.InGameModel.LevelNumber;
            var levelConfig = _appInject.ClientService.GetLevel(levelNumber);
            var configurator = new m3core.v3.game.CoreConfigurator();
            configurator.loadPointerToConfig("GameData/configPath");
            // The pointer config is loaded before the level config, and the tutorial flag is
            // passed along with the level data.
            configurator.loadLevelConfig(levelConfig, _appInject.TutorialModel.IsNeedTutorial);
            var target = configurator.core.target;
            // This overwrites any target stored earlier with the one from the configured core.
            _appInject.InGameModel.LevelTarget = target;
            _appInject.GameController.Setup(configurator);
            _gameEventsScope = _appInject.GameController.GameEventScope;
            // Subscribing before InitializeGame ensures the listener is already attached if the
            // signal is raised during that call.
            _gameEventsScope.GameInitializedSignal.AddListener(Game_GameInitialized);
            _appInject.GameController.InitializeGame();
        }

        private void Game_GameInitialized() {
            _appInject.InGameModel.LoadLevelFinishedTime = Time.realtimeSinceStartup;
            // This is a one-shot listener: it detaches itself and clears the scope, so Clear finds
            // nothing left to remove.
            _gameEventsScope.GameInitializedSignal.RemoveListener(Game_GameInitialized);
            _gameEventsScope = null;
            StartCoroutine(_appInject.StateManager.ActivateWithDelay(StateType.InGame, ActivationInGameStateDelay));
        }

        /// <summary>
        /// The back button is ignored while the game is loading.
        /// </summary>
        protected override void App_BackButtonPressed() { }
    }
}
