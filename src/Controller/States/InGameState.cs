/*
 * Runs one match-3 level session and routes its UI, network and game events. Setup subscribes
 * handlers to the popups, strips, app signals and the game controller's event scope. Clear removes
 * each of those handlers. Activation shows the cameras, the character and the window, then starts
 * the game one frame later. Target events record a LevelState in _targetState, and the finish
 * event acts on it. That action records the result, spends or releases the reserved life and,
 * after short delays, opens the new-record or level-target popup. That popup's buttons restart the
 * level or leave through the LoadingLobby state, and powerup inputs are approved locally or by the
 * server before the game controller applies them.
 */
using System.Collections;
using Common.Managers.Display.Types;
using Common.Utils;
using Modules.App.Controller.Characters;
using Modules.App.Controller.States.Base;
using Modules.App.Controller.States.InGame;
using Modules.App.Data.Environments;
using Modules.App.Data.Journeys;
using Modules.App.Data.Levels;
using Modules.App.Data.Powerups;
using Modules.App.Data.Tutorial;
using Modules.App.Data.Users;
using Modules.App.Helpers;
using Modules.App.Services.Audio.Const;
using Modules.App.Services.Error;
using Modules.App.Services.Network;
using Modules.App.Services.Resource.Prefabs.Const;
using Modules.App.Services.State.Types;
using Modules.App.Services.UI;
using Modules.App.Services.Viber.Type;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels.PopupsPanels.Tutorial;
using Modules.App.View.UI.Windows;
using Modules.App.View.UI.Popups;
using Modules.App.View.UI.Strips;
using UnityEngine;
using Modules.App.Models;
using Modules.Game.Core.Data.Types.Enum.Input;
using Modules.Game.Core.Context.Scope.Signals;
using System;
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.type;

namespace Modules.App.Controller.States
{
    /// <summary>
    /// A MonoBehaviour state: the handlers below run from events and coroutines on this object, so
    /// the fields form the shared state between them. Every handler that Setup adds is removed
    /// again in Clear.
    /// </summary>
    public class InGameState : AppState
    {
        /// <summary>
        /// Seconds that a message strip or the goal strip stays up before the coroutines below
        /// close it.
        /// </summary>
        private const float DelayForStripsClose = 1.5f;
        /// <summary>
        /// Seconds between the end of a level and the level-target popup, so the end of play stays
        /// visible first.
        /// </summary>
        private const float DelayForAfterLevelShow = 1f;
        /// <summary>
        /// Seconds before the new-record popup, set to the same wait as the level-target popup.
        /// </summary>
        private const float DelayForNewRecordShow = 1f;

        /// <summary>
        /// Pending action to run once when the connection comes back. It is set only by the offline
        /// branch of the level-target buttons, and App_ConnectionStateChanged clears it after it
        /// runs.
        /// </summary>
        private System.Action _failCallback;

        /// <summary>
        /// These four scene objects are switched on in ActivationWithDelay and off in Deactivation.
        /// </summary>
        [SerializeField] private Camera _gameFieldCamera;
        [SerializeField] private Camera _characterCamera;
        [SerializeField] private CatCharacterController _characterController;
        [SerializeField] private EmoTextController _emoTextController;

        /// <summary>
        /// Fireworks instance that exists only after a FIREWORK target event. Deactivation destroys
        /// it.
        /// </summary>
        private BoosterVFXControl _fireworksVFX;

        /// <summary>
        /// The game controller's signal scope. It is kept so that Clear can remove the same
        /// listeners from the same scope.
        /// </summary>
        private EventSignalScope _gameEventsScope;
        private InGameWindow _inGameWindow;
        private LevelTargetPopup _levelTargetPopup;
        private OutOfMovesPopup _outOfMovesPopup;
        private NewRecordPopup _newRecordPopup;
        private BeatedFriendsPopup _beatedFriendsPopup;
        private QuitLevelPopup _quitLevelPopup;
        private InGameMessageStrip _inGameMessageStrip;
        private GoalReinforcementStrip _goalReinforcementStrip;
        private ViberConnectPopup _viberConnectPopup;
        /// <summary>
        /// The three mediators are created fresh in each Setup and are released and nulled in
        /// Clear.
        /// </summary>
        private InGameCharacterMediator _inGameCharacterMediator;
        private InGameSoundMediator _inGameSoundMediator;
        private InGameEmotionalMediator _inGameEmotionalMediator;

        /// <summary>
        /// True when the level just completed was not complete before this run. It is reset at
        /// every game start and decides whether the map moves to the next node.
        /// </summary>
        private bool _canMoveToNext;
        /// <summary>
        /// Read once in Setup. The level-target handlers write map flags on this player object.
        /// </summary>
        private Player _currentPlayer;
        /// <summary>
        /// State reported by the last target event, consumed by Game_GameFinished, which then
        /// resets it to NO_STATE.
        /// </summary>
        private LevelState _targetState;
        /// <summary>
        /// Target of the current level, stored only on a fresh start and not on a continue. It
        /// stays null until the first start, which ShowQuitLevelPopup checks.
        /// </summary>
        private ITarget _target;
        /// <summary>
        /// Guards the level-target popup buttons while a connection check is pending, so a double
        /// tap cannot run two restarts or two state changes. It is cleared on every failure path
        /// and each time the popup is shown.
        /// </summary>
        private bool _levelTargetButtonPressed;

        public override StateType StateType
        {
            get { return StateType.InGame; }
        }

        /// <summary>
        /// The popups and strips are fetched once here and kept in fields, so Clear unsubscribes
        /// from the same instances it subscribed to.
        /// </summary>
        protected override void Setup()
        {
            base.Setup();
            _currentPlayer = _appInject.PlayerModel.CurrentPlayer;
            _appInject.ScreenManager.ScreenOrientationChanged += ScreenManager_ScreenOrientationChanged;

            _inGameWindow = _appInject.UIService.InGameWindow;
            _inGameWindow.SetGameCamera(_gameFieldCamera);
            _inGameWindow.SettingsPanel.CloseButtonClicked += InGameWindow_SettingsCloseClicked;
            _quitLevelPopup = _appInject.UIService.QuitLevelPopup;
            _quitLevelPopup.QuitLevelButtonClicked += QuitLevelPopup_QuitGameClicked;
            _levelTargetPopup = _appInject.UIService.LevelTargetPopup;
            _levelTargetPopup.CloseButtonClicked += LevelTargetPopup_ClosePopup;
            _levelTargetPopup.NextButtonClicked += LevelTargetPopup_NextLevel;
            _levelTargetPopup.RetryButtonClicked += LevelTargetPopup_RetryClicked;
            // App-wide signals. ConnectToViberSignal is also dispatched by
            // ViberConnectPopup_Connect, so a connect request from the popup lands in
            // App_ConnectToViber.
            _appInject.ConnectToViberSignal.AddListener(App_ConnectToViber);
            _appInject.ViberConnectSuccessSignal.AddListener(App_ViberConnectSuccess);
            _appInject.ConnectionStateChangedSignal.AddListener(App_ConnectionStateChanged);
            _outOfMovesPopup = _appInject.UIService.OutOfMovesPopup;
            _outOfMovesPopup.CloseButtonClicked += OutOfMovesPopup_ClosePopup;
            _newRecordPopup = _appInject.UIService.NewRecordPopup;
            _newRecordPopup.CloseButtonClicked += TeasingPopups_Closing;
            _beatedFriendsPopup = _appInject.UIService.BeatedFriendsPopup;
            _beatedFriendsPopup.Hiding += TeasingPopups_Closing;
            _viberConnectPopup = _appInject.UIService.ViberConnectPopup;
            _viberConnectPopup.ConnectButtonClicked += ViberConnectPopup_Connect;

            // Game flow enters this state only through these five listeners: start, finish, target
            // completed, target failed and powerup input approval.
            _gameEventsScope = _appInject.GameController.GameEventScope;
            _gameEventsScope.GameStartedSignal.AddListener(Game_GameStarted);
            _gameEventsScope.GameFinishedSignal.AddListener(Game_GameFinished);
            _gameEventsScope.GameTargetCompletedSignal.AddListener(Game_GameTargetCompleted);
            _gameEventsScope.GameTargetFailedSignal.AddListener(Game_GameTargetFailed);
            _gameEventsScope.InputApprovingAwaitingSignal.AddListener(Game_InputApprovingAwaiting);
            _appInject.LoadingStatusChangedSignal.AddListener(App_LoadingStatusChanged);

            _inGameCharacterMediator = new InGameCharacterMediator();
            _inGameCharacterMediator.Initialize(_appInject, _characterController);
            _inGameSoundMediator = new InGameSoundMediator();
            _inGameSoundMediator.Initialize(_appInject);
            _inGameEmotionalMediator = new InGameEmotionalMediator();
            _inGameEmotionalMediator.Initialize(_appInject, _emoTextController);

            _inGameMessageStrip = _appInject.UIService.InGameMessageStrip;
            _inGameMessageStrip.FaderButtonClicked += InGameMessageStrip_FaderClicked;
            _goalReinforcementStrip = _appInject.UIService.GoalReinforcementStrip;

            // The tutorial services are set up after all subscriptions and are cleared again in
            // Clear.
            _appInject.GameTutorialService.Setup();
            _appInject.UITutorialService.Setup();
        }

        protected override void Clear()
        {
            base.Clear();
            // Free powerups are reset as the state is cleared. MinusFreePowerUp spends them in
            // tutorial powerup levels.
            _appInject.PowerupsCommands.ResetAllFreePowerUps();
            _appInject.ScreenManager.ScreenOrientationChanged -= ScreenManager_ScreenOrientationChanged;

            _inGameCharacterMediator.Release();
            _inGameCharacterMediator = null;
            _inGameSoundMediator.Release();
            _inGameSoundMediator = null;
            _inGameEmotionalMediator.Release();
            _inGameEmotionalMediator = null;

            _inGameMessageStrip.FaderButtonClicked -= InGameMessageStrip_FaderClicked;
            _inGameMessageStrip = null;
            _goalReinforcementStrip = null;

            _inGameWindow.SettingsPanel.CloseButtonClicked -= InGameWindow_SettingsCloseClicked;
            _inGameWindow = null;
            _quitLevelPopup.QuitLevelButtonClicked -= QuitLevelPopup_QuitGameClicked;
            _quitLevelPopup = null;
            _levelTargetPopup.RetryButtonClicked -= LevelTargetPopup_RetryClicked;
            _levelTargetPopup.CloseButtonClicked -= LevelTargetPopup_ClosePopup;
            _levelTargetPopup.NextButtonClicked -= LevelTargetPopup_NextLevel;
            // Friend data on the shared level-target popup is reset before the reference is
            // dropped, so the next session starts without it.
            _levelTargetPopup.ResetAllFriends();
            _levelTargetPopup = null;
            _appInject.ConnectToViberSignal.RemoveListener(App_ConnectToViber);
            _appInject.ViberConnectSuccessSignal.RemoveListener(App_ViberConnectSuccess);
            _appInject.ConnectionStateChangedSignal.RemoveListener(App_ConnectionStateChanged);
            _appInject.GameTutorialService.Clear();
            _appInject.UITutorialService.Clear();
            _outOfMovesPopup.CloseButtonClicked -= OutOfMovesPopup_ClosePopup;
            _outOfMovesPopup = null;
            _newRecordPopup.CloseButtonClicked -= TeasingPopups_Closing;
            _newRecordPopup = null;
            _beatedFriendsPopup.Hiding -= TeasingPopups_Closing;
            _beatedFriendsPopup = null;
            _viberConnectPopup.ConnectButtonClicked -= ViberConnectPopup_Connect;
            _viberConnectPopup = null;

            _gameEventsScope.GameStartedSignal.RemoveListener(Game_GameStarted);
            _gameEventsScope.GameFinishedSignal.RemoveListener(Game_GameFinished);
            _gameEventsScope.GameTargetCompletedSignal.RemoveListener(Game_GameTargetCompleted);
            _gameEventsScope.GameTargetFailedSignal.RemoveListener(Game_GameTargetFailed);
            _gameEventsScope.InputApprovingAwaitingSignal.RemoveListener(Game_InputApprovingAwaiting);
            _appInject.LoadingStatusChangedSignal.RemoveListener(App_LoadingStatusChanged);
            _gameEventsScope = null;

            // Both fields are filled again by the next Setup and the next fresh game start.
            _target = null;
            _currentPlayer = null;
        }

        protected override void Activation()
        {
            // Activation runs as a coroutine so that the field layout can wait one frame after the
            // window is shown.
            StartCoroutine(ActivationWithDelay());
        }

        private IEnumerator ActivationWithDelay()
        {
            _gameFieldCamera.gameObject.SetActive(true);
            _characterCamera.gameObject.SetActive(true);
            _characterController.gameObject.SetActive(true);
            SetupCatCharacter();
            _appInject.UIService.Show(_appInject.UIService.InGameWindow);

            // SetupGameField reads the canvas and field rects of the window shown above. This
            // one-frame wait lets Unity lay out that window before the rects are measured.
            yield return null;

            SetupGameField();
            // Must follow SetupGameField, because the emotion text is placed at the game field
            // position that SetupGameField has just set.
            SetupEmoText();
            _appInject.GameController.StartGame();

            // WasTutorial is true only for a tutorial level whose tutorial is not yet completed.
            // Any other level sets it to false, and the retry path repeats the same rule.
            var level = _appInject.InGameModel.LevelNumber;
            if (_appInject.TutorialCommands.CheckIsTutorialLevel(level))
            {
                _appInject.InGameModel.WasTutorial = !_appInject.TutorialCommands.HasTutorialCompleted(level);
            }
            else
            {
                _appInject.InGameModel.WasTutorial = false;
            }

            _appInject.AnalyticsService.LogDDNAMissionsEvents("missionStarted", level);
        }

        protected override void Deactivation(StateBase toState)
        {
            // DestroyImmediate removes the object at once. Unity's null check then reports the
            // destroyed component as null, so a later deactivation skips it.
            if (_fireworksVFX != null)
            {
                UnityEngine.Object.DestroyImmediate(_fireworksVFX.gameObject);
            }

            _emoTextController.Reset();

            _gameFieldCamera.gameObject.SetActive(false);
            _characterCamera.gameObject.SetActive(false);
            _characterController.gameObject.SetActive(false);
        }

        /// <summary>
        /// Disconnects are ignored. On reconnect the pending action runs once and is cleared, so it
        /// cannot fire again.
        /// </summary>
        private void App_ConnectionStateChanged(bool isConnected)
        {
            if (isConnected && _failCallback != null)
            {
                _failCallback();
                _failCallback = null;
            }
        }

        /// <summary>
        /// Only the failed and no-connection popup types start a connect. Online, it dispatches
        /// ConnectToViberSignal; offline, it shows the no-internet popup.
        /// </summary>
        private void ViberConnectPopup_Connect(ViberConnectPopupType type)
        {
            if (type == ViberConnectPopupType.ViberConnectionFailed || type == ViberConnectPopupType.NoViberConnection)
            {
                _appInject.ConnectionService.CheckConnection(
                    () => { _appInject.ConnectToViberSignal.Dispatch(); },
                    () => { _appInject.UIService.ShowNoInternetConnectionPopup(); }
                );
            }
        }

        /// <summary>
        /// Shows the loading popup and registers a time-out. The time-out reports
        /// ResultConnection.Nope, which App_ViberConnectSuccess handles by only hiding the loading
        /// popup.
        /// </summary>
        private void App_ConnectToViber()
        {
            if (_appInject.ViberCommands.HasInternet())
            {
                _appInject.UIService.ShowLoadingPopup();
                _appInject.ServerCommands.CallbackWaitOut =
                    () => { App_ViberConnectSuccess(ResultConnection.Nope); };

                _appInject.ViberCommands.CheckAndConnectionToViber();
            }
            else
            {
                _appInject.UIService.ShowNoInternetConnectionPopup();
            }
        }

        /// <summary>
        /// Unity calls this every frame, and it advances the server wait timer by the frame time.
        /// That timer's time-out invokes the CallbackWaitOut set in App_ConnectToViber.
        /// </summary>
        public void Update()
        {
            _appInject.ServerCommands.UpdateTimeWait(Time.deltaTime);
        }

        private void App_ViberConnectSuccess(ResultConnection status)
        {
            // The wait timer is stopped first, so a time-out cannot fire after a real answer has
            // arrived.
            _appInject.ServerCommands.StopTimeWait();
            switch (status)
            {
                // On success the connect popup closes and a login starts. The login success and
                // failure handlers below hide the loading popup.
                case ResultConnection.Success:
                    _appInject.UIService.Hide(_viberConnectPopup);
                    _appInject.ServerCommands.LoginAsViber(ServerCommands_LoginSuccess, ServerCommands_LoginFail);
                    break;
                case ResultConnection.Error:
                case ResultConnection.Exception:
                    _appInject.UIService.HideLoadingPopup();
                    _appInject.UIService.ShowViberConnectPopup(ViberConnectPopupType.ViberConnectionFailed);
                    break;
                // Any other result, including the Nope that the time-out sends, only removes the
                // loading popup.
                default:
                    _appInject.UIService.HideLoadingPopup();
                    break;
            }
        }

        private void ServerCommands_LoginSuccess()
        {
            _appInject.UIService.HideLoadingPopup();
            _appInject.ViberDownloadDataCompletedSignal.Dispatch();
        }

        /// <summary>
        /// The failure is logged and reported remotely, then the connect popup is shown again as
        /// failed. From there the player can retry through ViberConnectPopup_Connect.
        /// </summary>
        private void ServerCommands_LoginFail(AppErrorStatus error)
        {
            _appInject.AnalyticsService.LogDDNASocialConnectFail();
            _appInject.LogCommands.RemoteFailLog(error.ToString(), name, "ServerCommands_LoginFail");
            _appInject.UIService.HideLoadingPopup();
            _appInject.UIService.ShowViberConnectPopup(ViberConnectPopupType.ViberConnectionFailed);
        }

        /// <summary>
        /// Restarts the level after a connection check. It needs lives: without them the guard is
        /// cleared and the get-lives popup opens instead.
        /// </summary>
        private void LevelTargetPopup_RetryClicked()
        {
            if (_levelTargetButtonPressed)
            {
                return;
            }

            // After a successful restart the guard stays set until ShowLevelTargetPopup clears it
            // the next time the popup opens.
            _levelTargetButtonPressed = true;

            _appInject.ConnectionService.CheckConnection(() =>
            {
                _appInject.UITutorialEndedSignal.Dispatch();

                if (_appInject.ClientService.HasLifes())
                {
                    _appInject.UIService.Hide(_levelTargetPopup);
                    var level = _appInject.InGameModel.LevelNumber;
                    if (_appInject.TutorialCommands.CheckIsTutorialLevel(level))
                    {
                        _appInject.InGameModel.WasTutorial = !_appInject.TutorialCommands.HasTutorialCompleted(level);
                    }
                    else
                    {
                        _appInject.InGameModel.WasTutorial = false;
                    }

                    _appInject.AnalyticsService.LogDDNAMissionsEvents("missionStarted", level);
                    _appInject.GameController.RestartGame();
                    _inGameWindow.OnReestartClicked();
                }
                else
                {
                    _levelTargetButtonPressed = false;
                    _appInject.UIService.ShowGetLivesPopup();
                }

            }, () =>
            {
                _appInject.UIService.ShowNoInternetConnectionPopup();
                _levelTargetButtonPressed = false;
            });
        }

        /// <summary>
        /// Leaves the level to the map. It is ignored while the UI tutorial or its arrow is
        /// showing, so the tutorial can keep the player on this popup.
        /// </summary>
        private void LevelTargetPopup_ClosePopup()
        {
            if (_appInject.TutorialModel.IsUITutorialEnabled || _appInject.UITutorialService.IsUITutorialArrowVisible())
            {
                return;
            }
            
            if (_levelTargetButtonPressed)
            {
                return;
            }

            _levelTargetButtonPressed = true;

            _appInject.ConnectionService.CheckConnection(() =>
            {
                // The map moves forward only after a first completion of the newest level.
                // Example: LastUnlockedLevel 8 and level 7 completed for the first time gives
                // IsMoveToNextNode = true, while replaying level 3 leaves it unset.
                if (_currentPlayer.LastUnlockedLevel - 1 == _appInject.InGameModel.LevelNumber
                    && _canMoveToNext)
                {
                    _currentPlayer.IsMoveToNextNode = true;
                }

                // While LastUnlockedLevel is 5 or less, the next level is always activated,
                // whichever level was played.
                if (_currentPlayer.LastUnlockedLevel <= 5)
                {
                    _currentPlayer.IsActivateNextLevel = true;
                }

                ChangeState();
                _levelTargetButtonPressed = false;
            }, () =>
            {
                // If the tutorial arrow is up when the check fails, it is hidden, and
                // SetTutorialArrowToNextButton is queued to run on reconnect.
                if (_appInject.UITutorialService.IsUITutorialArrowVisible())
                {
                    _appInject.UITutorialHideArrowSignal.Dispatch();
                    _failCallback = SetTutorialArrowToNextButton;
                }
                _appInject.UIService.ShowNoInternetConnectionPopup();
                _levelTargetButtonPressed = false;
            });
        }

        /// <summary>
        /// Goes on to the map like the close button, but it also ends the UI tutorial. It activates
        /// the next level only when the played level is the newest one.
        /// </summary>
        private void LevelTargetPopup_NextLevel()
        {
            if (_levelTargetButtonPressed)
            {
                return;
            }

            _levelTargetButtonPressed = true;

            _appInject.ConnectionService.CheckConnection(() =>
            {
                _appInject.UITutorialEndedSignal.Dispatch();

                // Example: LastUnlockedLevel 8 and level 7 played sets IsActivateNextLevel.
                // IsMoveToNextNode is also set only when _canMoveToNext is true.
                if (_currentPlayer.LastUnlockedLevel - 1 == _appInject.InGameModel.LevelNumber)
                {
                    if (_canMoveToNext)
                    {
                        _currentPlayer.IsMoveToNextNode = true;
                    }

                    _currentPlayer.IsActivateNextLevel = true;
                }

                // The success path leaves the guard set, because ChangeState leaves this state.
                ChangeState();
            }, () =>
            {
                if (_appInject.UITutorialService.IsUITutorialArrowVisible())
                {
                    _appInject.UITutorialHideArrowSignal.Dispatch();
                    _failCallback = SetTutorialArrowToNextButton;
                }
                _appInject.UIService.ShowNoInternetConnectionPopup();
                _levelTargetButtonPressed = false;
            });
        }

        /// <summary>
        /// Confirms leaving the level. The branch matches the popup type that ShowQuitLevelPopup
        /// chose.
        /// </summary>
        private void QuitLevelPopup_QuitGameClicked()
        {
            // With a step limitation and a reserved life, the life is spent and the level is
            // recorded as lost and abandoned. The lose popup then follows.
            if (_target.limitation.isTakeStep() && _appInject.ClientService.IsTakeLife)
            {
                _appInject.ClientService.TakeLife(false);
                _appInject.ClientService.RemoveLife();
                _appInject.LevelsCommands.LoseLevel(_appInject.InGameModel.LevelNumber);
                _appInject.AnalyticsService.LogDDNAMissionsEvents("missionAbandoned", _appInject.InGameModel.LevelNumber);

                _appInject.UIService.Hide(_quitLevelPopup);
                ShowLevelTargetPopup();
            }
            else
            {
                // Otherwise the reservation is released without losing a life. The stored result
                // of the level is copied into the model, and the state goes to the lobby after 0.5
                // s.
                _appInject.ClientService.TakeLife(false);
                _appInject.PlayerCommands.SaveLocalPlayer(true);
                var level = _appInject.InGameModel.LevelNumber;
                var levelStruct = _appInject.LevelModel.GetLevel(level);
                _appInject.InGameModel.LevelResult = levelStruct.Result;
                CompleteInGameState();
            }
        }

        /// <summary>
        /// Input is unlocked and _canMoveToNext is reset for every start, continues included.
        /// </summary>
        private void Game_GameStarted(ITarget target, bool isContinue)
        {
            _canMoveToNext = false;

            _characterController.LockInput(false);

            // Only a fresh start stores the target, plays music, reserves a life with
            // TakeLife(true), saves the player and shows the goal strip. A continue keeps the
            // earlier target and reservation.
            if (!isContinue)
            {
                _target = target;
                _appInject.SoundService.PlayMusic(AppSounds.GameMusic, false, true);
                _appInject.ClientService.TakeLife(true);
                _appInject.PlayerCommands.SaveLocalPlayer(true);
                _appInject.UIService.Show(_goalReinforcementStrip);
                StartCoroutine(DelayedGoalReinforcementStripClosing());
            }
        }

        /// <summary>
        /// Acts on the state recorded by the last target event, not on the argument's own state.
        /// Any value not listed, FIREWORK and NO_STATE included, takes no action here.
        /// </summary>
        private void Game_GameFinished(ITarget target)
        {
            var level = _appInject.InGameModel.LevelNumber;

            switch (_targetState)
            {
                // No moves left: the result is recorded, and a strip is shown and closed after 1.5
                // s. InGameMessageStrip_FaderClicked opens the level-target popup for this strip
                // type, and a reserved life is spent.
                case LevelState.NO_MORE_MOVES:
                    _appInject.LevelsCommands.NoMoreMovesLevel(level);
                    var levelStruct = _appInject.LevelsCommands.GetLevel(level);
                    _appInject.InGameModel.LevelResult = levelStruct.Result;
                    _appInject.UIService.ShowMessageStrip(InGameMessageStripType.NoPossibleMoves);
                    StartCoroutine(DelayedMessageStripClosing());
                    if (_appInject.ClientService.IsTakeLife)
                    {
                        _appInject.ClientService.TakeLife(false);
                        _appInject.ClientService.RemoveLife();
                    }
                    break;
                case LevelState.FAIL:
                {
                    // While the Hard tutorial category is unfinished, the out-of-moves offer is
                    // skipped and the loss goes straight to the lose popup. Otherwise
                    // OutOfMovesPopup's close records the loss.
                    if (_appInject.TutorialModel.IsNeedTutorial &&
                        !_appInject.TutorialCommands.IsTutorialCompleteByCategory(TutorialCategoryType.Hard))
                    {
                        // The reserved life is spent before the record, whose answer carries the
                        // server's lives, as on the other losses.
                        _appInject.ClientService.TakeLife(false);
                        _appInject.ClientService.RemoveLife();
                        _appInject.LevelsCommands.LoseLevel(level);
                        StartCoroutine(ShowLevelTargetPopupWithDelay());
                    }
                    else
                    {
                        _appInject.UIService.ShowOutOfMovesPopup();
                    }
                }
                    break;
                case LevelState.COMPLETE:
                {
                    // Turns back on the settings close button that the FIREWORK event turned off.
                    _inGameWindow.SettingsPanel.SetCloseButtonInteractale(true);
                    // Computed before CompleteLevel, so IsLevelComplete still shows whether the
                    // level was complete before this run. A true value from this session is not
                    // replaced.
                    if (!_canMoveToNext)
                    {
                        _canMoveToNext = !_appInject.LevelsCommands.IsLevelComplete(level);
                    }

                    _appInject.ClientService.TakeLife(false);
                    var newRecord = target.userScore.collected;
                    // Read before CompleteLevel, so it is the score from before this run.
                    var lastRecord = _appInject.LevelsCommands.GetScoreByLevel(level);
                    _appInject.LevelsCommands.CompleteLevel(level, newRecord, target.getStarsCount());
                    CheckPlayerScoresRecord(newRecord, lastRecord);
                } 
                    break;
            }

            // The reset means a later finish event with no new target event does nothing.
            _targetState = LevelState.NO_STATE;
        }

        private void Game_GameTargetCompleted(ITarget target, LevelState targetState)
        {
            // Input stays locked from the target result until the next GameStarted unlocks it.
            _characterController.LockInput(true);

            _targetState = targetState;
            _characterController.ChangeState(CatCharacterState.VictoryBegin);

            // The FIREWORK state stores the moves left, turns off the settings close button so no
            // quit popup can open, and spawns the fireworks.
            if (targetState == LevelState.FIREWORK)
            {
                _appInject.InGameModel.RemainingMoves = target.limitation.currentValue;
                _inGameWindow.SettingsPanel.SetCloseButtonInteractale(false);
                ShowFireworks();
            }
        }

        /// <summary>
        /// Only records the state; Game_GameFinished acts on it.
        /// </summary>
        private void Game_GameTargetFailed(ITarget target, LevelState targetState)
        {
            _targetState = targetState;
        }

        /// <summary>
        /// Asks which friends this score beat. Example: a new score of 1200 against an old 900 that
        /// passes two friends shows the new-record popup after 1 s. No friends, null or a failed
        /// request shows the level-target popup instead.
        /// </summary>
        private void CheckPlayerScoresRecord(int newRecord, int lastRecord)
        {
            _appInject.ClientService.GetBeatedFriends(_appInject.InGameModel.LevelNumber, newRecord, lastRecord, (beatedFriends) =>
            {
                var beatedFriendsCount = beatedFriends == null ? 0 : beatedFriends.Count;
                DebugUtils.Log($"Check new record, new scores = {newRecord}, old scores = {lastRecord}, beated friends count = {beatedFriendsCount}", DebugGroup.Other);
                if (beatedFriendsCount == 0)
                {
                    StartCoroutine(ShowLevelTargetPopupWithDelay());
                }
                else
                {
                    // The popup reads the friends and the score from the model, so these values
                    // are set before it is shown.
                    _appInject.InGameModel.BeatedFriends = beatedFriends;
                    _appInject.InGameModel.PlayerScore = newRecord;

                    StartCoroutine(ShowNewRecordPopupWithDelay());
                }
            }, () => { StartCoroutine(ShowLevelTargetPopupWithDelay()); });
        }

        private void InGameMessageStrip_FaderClicked()
        {
            // Only the no-moves strip leads to the level-target popup. Other strip types close
            // without it.
            if (_inGameMessageStrip.MessageStripType == InGameMessageStripType.NoPossibleMoves)
            {
                ShowLevelTargetPopup();
            }
        }

        /// <summary>
        /// Closing the new-record popup, or hiding the beaten-friends popup, leads to
        /// TeasingPopups_Closing and so to the level-target popup.
        /// </summary>
        private IEnumerator ShowNewRecordPopupWithDelay()
        {
            yield return new WaitForSeconds(DelayForNewRecordShow);
            _appInject.UIService.Show(_newRecordPopup);
        }

        private IEnumerator ShowLevelTargetPopupWithDelay()
        {
            yield return new WaitForSeconds(DelayForAfterLevelShow);
            ShowLevelTargetPopup();
        }

        /// <summary>
        /// Every end path meets here. When ClientService.IsTakeLife is set, this runs the same
        /// TakeLife(false) and RemoveLife pair that the other loss paths use.
        /// </summary>
        private void ShowLevelTargetPopup()
        {
            if (_appInject.ClientService.IsTakeLife)
            {
                _appInject.ClientService.TakeLife(false);
                _appInject.ClientService.RemoveLife();
            }

            string music;
            LevelTargetPopupType type;
            // A completed target selects the win popup and win music. Anything else selects the
            // lose popup and lose music.
            if (_target.complete)
            {
                music = AppSounds.WinMusic;
                type = LevelTargetPopupType.AfterLevelWin;
            }
            else
            {
                music = AppSounds.LoseMusic;
                type = LevelTargetPopupType.AfterLevelLose;
            }

            _levelTargetPopup.SetType(type);
            _appInject.SoundService.PlayMusic(music, false, false);
            // Cleared just before showing, so the popup's buttons respond again.
            _levelTargetButtonPressed = false;

            _appInject.UIService.Show(_levelTargetPopup);
        }

        private void ChangeState()
        {
            // Back to the map goes through the lobby loading state, which loads the map and clears
            // the game.
            _appInject.StateManager.Activate(StateType.LoadingLobby);
        }

        /// <summary>
        /// The back button calls this too. In both cases the loss is recorded before the lose
        /// popup.
        /// </summary>
        private void OutOfMovesPopup_ClosePopup()
        {
            _appInject.LevelsCommands.LoseLevel(_appInject.InGameModel.LevelNumber);
            ShowLevelTargetPopup();
        }

        private void TeasingPopups_Closing()
        {
            ShowLevelTargetPopup();
        }

        /// <summary>
        /// Decides whether a core input may run. Inputs that are not powerups, and every input
        /// while offline, are approved at once without consuming anything.
        /// </summary>
        private void Game_InputApprovingAwaiting(CoreInputType inputType)
        {
            var levelNumber = _appInject.InGameModel.LevelNumber;

            var powerupType = DomainTypeConverter.GetPowerUpType(inputType);
            if (powerupType == PowerUpType.None || !NetworkService.IsConnect())
            {
                Game_InputApprovingAwait_Success(inputType);
                return;
            }

            // In a powerup tutorial level, one free powerup is spent locally with no server call.
            if (_appInject.TutorialModel.IsGameTutorialEnabled && _appInject.TutorialCommands.CheckPowerUpTutorialLevel(_appInject.InGameModel.LevelNumber, powerupType))
            {
                _appInject.PowerUpModel.MinusFreePowerUp(powerupType, 1);
                _appInject.AnalyticsService.LogDDNABoosterUsedEvent(powerupType);
                Game_InputApprovingAwait_Success(inputType);
            }
            else
            {
                // Otherwise the server consumes the powerup. On failure the count is set to 0 and
                // the powerup is deactivated, so the input is never approved.
                _appInject.ServerCommands.LevelConsumePowerUp(levelNumber, powerupType, () =>
                    {
                        _appInject.AnalyticsService.LogDDNABoosterUsedEvent(powerupType);
                        Game_InputApprovingAwait_Success(inputType);
                    },
                    () =>
                    {
                        _appInject.PowerUpModel.SetAmountPowerUp(powerupType, 0);
                        _appInject.GameController.DeactivatePowerUp();
                    }
                );
            }

        }

        /// <summary>
        /// Approval runs in one of two ways. For the line, 3x3 and single-tile powerups,
        /// ApproveInput is handed to the character as a one-time callback, which defers the board
        /// action. Swap and shuffle are approved at once, then animated.
        /// </summary>
        private void Game_InputApprovingAwait_Success(CoreInputType inputType)
        {
            System.Action callback = _appInject.GameController.ApproveInput;
            switch (inputType)
            {
                case CoreInputType.PowerupRemoveLine:
                    _characterController.SetActionOnceCallback(callback);
                    _characterController.ChangeState(CatCharacterState.WithBoer);
                    _appInject.CharacterPowerUpAnimationStartedSignal.Dispatch();
                    break;
                case CoreInputType.PowerupRemove3Group3x3:
                    _characterController.SetActionOnceCallback(callback);
                    _characterController.ChangeState(CatCharacterState.TNT);
                    _appInject.CharacterPowerUpAnimationStartedSignal.Dispatch();
                    break;
                case CoreInputType.PowerupRemoveOne:
                    _characterController.SetActionOnceCallback(callback);
                    _characterController.ChangeState(CatCharacterState.WithPick);
                    _appInject.CharacterPowerUpAnimationStartedSignal.Dispatch();
                    break;
                case CoreInputType.PowerupSwapTwo:
                    callback();
                    _characterController.ChangeState(CatCharacterState.WithPaw);
                    _appInject.CharacterPowerUpAnimationStartedSignal.Dispatch();
                    break;
                case CoreInputType.PowerupShuffle:
                    callback();
                    _characterController.ChangeState(CatCharacterState.Scared);
                    _appInject.CharacterPowerUpAnimationStartedSignal.Dispatch();
                    break;
                // Inputs that are not powerups are approved with no animation or signal.
                default:
                    callback();
                    break;
            }
        }

        /// <summary>
        /// The field camera and position depend on the window rects, so an orientation change must
        /// lay them out again.
        /// </summary>
        private void ScreenManager_ScreenOrientationChanged(ScreenOrientationType orientationType)
        {
            SetupGameField();
        }

        /// <summary>
        /// Colors come from level, to journey, to environment by journey number. Idle is forced and
        /// input unlocked so that a new level starts from a neutral pose.
        /// </summary>
        public void SetupCatCharacter()
        {
            var level = _appInject.InGameModel.LevelNumber;
            var journey = _appInject.JourneyModel.GetJourney(level);
            var journeyNumber = journey.Number;
            var environment = _appInject.EnvironmentModel.GetInGameEnvironmentByNumber(journeyNumber);
            var tintColor = _appInject.ColorProvider.Get(environment.CatTintColor);
            var rimColor = _appInject.ColorProvider.Get(environment.CatRimColor);
            _characterController.LockInput(false);
            _characterController.ChangeState(CatCharacterState.Idle, true);
            _characterController.SetColors(tintColor, rimColor);
        }

        /// <summary>
        /// Fits the game field into the window's field rect, treating 100 canvas pixels as one
        /// world unit.
        /// </summary>
        private void SetupGameField()
        {
            var canvas = _inGameWindow.Canvas;
            var canvasRect = canvas.rectTransform().rect;
            var canvasCamera = canvas.worldCamera;
            var gameFieldRectTransform = _inGameWindow.GameFieldRectTransform;
            var gameFieldRect = gameFieldRectTransform.rect;
            var gameFieldMaxSize = _appInject.GameController.GetGameFieldMaxSize();
            var gameFieldMaxSizeInPixels = gameFieldMaxSize * 100f;
            // Example: a max size of 8 units gives 800 px. A field rect 1000 px wide gives a scale
            // of 0.8, and a canvas 1920 px high gives 19.2 / 2 × 0.8 = 7.68 as the orthographic
            // size. 1000 px then maps to 8 world units, so the field's width fills the rect.
            var scale = gameFieldMaxSizeInPixels / gameFieldRect.size.x;
            _gameFieldCamera.orthographicSize = (canvasRect.size.y / 100) / 2 * scale;

            // The rect's position is projected to a screen point through the canvas camera, then
            // back into the world through the field camera. The field's own z is kept.
            var viewportPoint = canvasCamera.WorldToScreenPoint(gameFieldRectTransform.position);
            var gameFieldPosition = _gameFieldCamera.ScreenToWorldPoint(viewportPoint);
            var gameField = _appInject.GameController.GameField;
            gameField.position = new Vector3(gameFieldPosition.x, gameFieldPosition.y, gameField.position.z);
        }

        /// <summary>
        /// Places the emotion text at the field's current position, so it depends on SetupGameField
        /// having run first.
        /// </summary>
        public void SetupEmoText()
        {
            var gameField = _appInject.GameController.GameField;
            _emoTextController.Setup(gameField.position);
        }

        private void ShowFireworks()
        {
            var gameField = _appInject.GameController.GameField;
            var prefab = _appInject.PrefabProvider.Get(AppPrefabs.InGameFireworks);
            // Made a child of this state's object. Deactivation destroys it through the kept
            // reference.
            _fireworksVFX = Instantiate(prefab).GetComponent<BoosterVFXControl>();
            _fireworksVFX.transform.parent = transform;
            _fireworksVFX.transform.position = gameField.position;
            _fireworksVFX.PlayVFX(false);
        }

        private void CompleteInGameState()
        {
            // Goes to the lobby loading state after 0.5 s, through the state manager's delayed
            // activation.
            StartCoroutine(_appInject.StateManager.ActivateWithDelay(StateType.LoadingLobby, 0.5f));
        }

        private IEnumerator DelayedMessageStripClosing()
        {
            yield return new WaitForSeconds(DelayForStripsClose);
            // Closes the strip through its own fader action after 1.5 s, as if the player had
            // tapped the fader.
            _inGameMessageStrip.OnFaderButtonClicked();
        }

        private IEnumerator DelayedGoalReinforcementStripClosing()
        {
            yield return new WaitForSeconds(DelayForStripsClose);
            _appInject.UIService.Hide(_goalReinforcementStrip);
        }

        private void ShowQuitLevelPopup()
        {
            // There is no target before the first fresh start, so no quit popup can be chosen.
            if (_target == null)
            {
                return;
            }

            QuitLevelPopupType type;
            // The LoseLife type is shown only when the target has a step limitation and a life is
            // reserved. The same test chooses the branch in QuitLevelPopup_QuitGameClicked.
            if (_target.limitation.isTakeStep() && _appInject.ClientService.IsTakeLife)
            {
                type = QuitLevelPopupType.LoseLife;
            }
            else
            {
                type = QuitLevelPopupType.DontLoseLife;
            }

            _appInject.UIService.ShowQuitLevelPopup(type);
        }

        private void InGameWindow_SettingsCloseClicked()
        {
            ShowQuitLevelPopup();
        }

        /// <summary>
        /// Text changes only reach the loading popup while it is visible. A hidden popup keeps its
        /// old text.
        /// </summary>
        private void App_LoadingStatusChanged()
        {
            var loadingPopup = _appInject.UIService.LoadingPopup;
            if (loadingPopup != null && loadingPopup.IsVisible())
            {
                var loadingStatus = _appInject.LoadingStatusModel.CurrentLoadingStatus;
                var key = _appInject.LocalizationService.GetLoadingStatusKey(loadingStatus);
                var description = _appInject.LocalizationService.Get(key);
                loadingPopup.SetDescriptionText(description);
            }
        }

        #region AppInput

        /// <summary>
        /// Back is ignored during the game or UI tutorial. The loading and no-internet popups
        /// cannot be closed with it.
        /// </summary>
        protected override void App_BackButtonPressed()
        {
            if (_appInject.TutorialModel.IsGameTutorialEnabled || _appInject.TutorialModel.IsUITutorialEnabled)
            {
                return;
            }

            var uiService = _appInject.UIService;
            if (uiService.HasOpenedPopups())
            {
                var popup = uiService.GetCurrentPopup();
                if (popup == uiService.LoadingPopup)
                {
                    return;
                }

                if (popup == uiService.NoInternetConnectionPopup)
                {
                    return;
                }

                // The popup is hidden first, then its close handler runs, so the flow goes on as
                // if that popup's close button had been pressed.
                uiService.HideCurrentPopup();
                if (popup == uiService.OutOfMovesPopup)
                {
                    OutOfMovesPopup_ClosePopup();
                }

                if (popup == uiService.LevelTargetPopup)
                {
                    LevelTargetPopup_ClosePopup();
                }

                if (popup == uiService.NewRecordPopup)
                {
                    TeasingPopups_Closing();
                }
            }
            else
            {
                // With no popup open, back first closes the settings panel, and only then offers
                // the quit popup.
                if (_inGameWindow.SettingsPanel.IsSettingsPanelVisible)
                {
                    _inGameWindow.SettingsPanel.HideSettingsPanel();
                }
                else
                {
                    ShowQuitLevelPopup();
                }
            }
        }

        /// <summary>
        /// Runs from _failCallback after a reconnect. It points the tutorial arrow at the popup's
        /// Next button from the left at 25 degrees and passes the popup's close clip length with
        /// the signal.
        /// </summary>
        private void SetTutorialArrowToNextButton()
        {
            const ArrowPositioningType arrowPositioningType = ArrowPositioningType.OnTheLeft;
            const float rotationAngle = 25f;
            var closeTime = _levelTargetPopup.GetCloseClipLength();
            _appInject.UITutorialPositioningArrowSignal.Dispatch(closeTime, arrowPositioningType,
                _levelTargetPopup.NextButtonRect,
                rotationAngle);
        }

        #endregion
    }
}
