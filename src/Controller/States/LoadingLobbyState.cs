/*
 * Loads the lobby map after the app leaves another state. Activation shows the loading window,
 * waits one frame, and then starts a chain of asynchronous checks. After InGame it checks rate-us
 * first, and that result handler then checks rewards; from any other state it checks rewards
 * directly. The reward result unloads the previous state, fetches social data when Viber auth
 * exists, and loads the lobby. When the lobby is loaded, it initializes the lobby controller and
 * activates Lobby, padded so the load lasts at least a minimum time. Listeners are attached in
 * Setup and removed in Clear, which also unloads unused assets.
 */
namespace Modules.App.Controller.States {
    using System.Collections;
    using Lobby;
    using Services.Audio.Const;
    using Services.State.Types;
    using View.UI.Popups;
    using UnityEngine;

    public class LoadingLobbyState : Base.AppState {
        /// <summary>
        /// Minimum time in seconds, measured from LoadLobbyState, before Lobby is activated.
        /// </summary>
        private const float    LoadingMinDuration = 0.5f;
        /// <summary>
        /// Holds 0 from Setup until LoadLobbyState stamps it with Time.time.
        /// </summary>
        private       float    _loadingStartTime;
        public override StateType StateType {
            get { return StateType.LoadingLobby; }
        }
        
        protected override void Setup() {
            base.Setup();
            _loadingStartTime = 0f;

            // The results of the rate-us and reward checks arrive through these signals and drive
            // every later step.
            _appInject.PlayerRewardCheckedSignal.AddListener(App_PlayerRewardChecked);
            _appInject.RateUsCheckedSignal.AddListener(App_RateUsChecked);
        }

        protected override void Clear() {
            base.Clear();
            _loadingStartTime = 0f;

            _appInject.PlayerRewardCheckedSignal.RemoveListener(App_PlayerRewardChecked);
            _appInject.RateUsCheckedSignal.RemoveListener(App_RateUsChecked);

            // Runs after the listeners are removed, once the previous scene's objects are no
            // longer referenced by this state.
            _appInject.AppService.UnloadUnusedAssets();
        }

        protected override void Activation() {
            StartCoroutine(ActivationWithDelay());
        }

        private IEnumerator ActivationWithDelay() {
            _appInject.UIService.Show(_appInject.UIService.LoadingWindow);
            yield return null;
            _appInject.AnalyticsService.TryUploadEvents();
            // Only a return from gameplay asks about rate-us; App_RateUsChecked then runs the
            // reward check, so every path reaches CheckRewards.
            if (_previousState.StateType == StateType.InGame) {
                _appInject.PlayerCommands.CheckRateUs();
            }
            else {
                _appInject.RewardsCommands.CheckRewards();
            }
        }

        private void App_RateUsChecked(bool checkResult) {
            // Stored for LobbyState, whose activation shows the rate-us popup before any reward
            // popup.
            _appInject.RateUsModel.IsNeedRateUs = checkResult;
            _appInject.RewardsCommands.CheckRewards();
        }

        private void App_PlayerRewardChecked(bool checkResult, Data.Rewards.Reward reward) {
            _appInject.RewardModel.IsNeedReward = checkResult;
            if (checkResult) {
                // CurrentReward is only overwritten on a positive result; a false result leaves
                // the earlier value in place.
                _appInject.RewardModel.CurrentReward = reward;
            }
            CheckFromState();
        }

        private void CheckFromState() {
            // _previousState is the state that was active before this loading state, not Lobby.
            switch (_previousState.StateType) {
                case StateType.Lobby:
                    UnloadLobbyState(LoadLobbyState);
                    break;
                case StateType.InGame:
                    UnloadInGameState(LoadLobbyState);
                    break;
                default:
                    LoadLobbyState();
                    break;
            }
        }

        private void UnloadLobbyState(System.Action unloadedCallback) {
            var lobbyController = _appInject.LobbyController;
            // With no lobby controller, nothing is unloaded and unloadedCallback is not invoked.
            if (lobbyController == null) return;
            lobbyController.Release();
            _appInject.LobbyController = null;
            StartCoroutine(_appInject.AppService.UnloadLobby(unloadedCallback));
        }
        
        private void UnloadInGameState(System.Action unloadedCallback) {
            // Clearing the game controller is synchronous, so the callback runs right away on the
            // same call stack.
            _appInject.GameController.Clear();
            if (unloadedCallback != null) {
                unloadedCallback();
            }
        }

        private void LoadLobbyState() {
            // Timing starts here rather than at activation, so the rate-us and reward checks do
            // not count toward LoadingMinDuration.
            _loadingStartTime = Time.time;
            if (_appInject.ViberCommands.HasViberAuth()) {
                // Both outcomes end in StartLoadLobby: success first fetches the social gift list
                // and passes StartLoadLobby as its callback, and an error skips straight to it.
                _appInject.ServerCommands.SocialRatingProgress(
                    () => {
                        _appInject.ServerCommands.GetSocialGiftList(StartLoadLobby);
                    },
                    error => {
                        StartLoadLobby();
                    }
                );
            } else {
                StartLoadLobby();
            }
        }

        private void StartLoadLobby() {
            _appInject.SoundService.PlayMusic(AppSounds.MapMusic, true, true);
            StartCoroutine(_appInject.AppService.LoadLobby(LobbyLoaded));
        }

        private void LobbyLoaded(LobbyController lobbyController) {
            // Stored before activation because LobbyState.Setup reads _appInject.LobbyController.
            _appInject.LobbyController = lobbyController;
            lobbyController.Initialize(_appInject.InputManager);
            var nowTime = Time.time;
            var loadingDuration = nowTime - _loadingStartTime;
            var additionalDelay = 0f;
            // For example, a 0.2 s load gives an additionalDelay of 0.3 s, while a 0.8 s load
            // gives no extra delay.
            if (loadingDuration < LoadingMinDuration) {
                additionalDelay = LoadingMinDuration - loadingDuration;
            }

            StartCoroutine(_appInject.StateManager.ActivateWithDelay(StateType.Lobby, additionalDelay));
        }

        /// <summary>
        /// The back button is ignored while the lobby is loading.
        /// </summary>
        protected override void App_BackButtonPressed() { }
    }
}
