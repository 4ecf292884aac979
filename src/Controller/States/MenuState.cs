/*
 * Drives the menu screen from startup to the first game state. On activation it loads local data,
 * starts lobby music and shows the menu window; once a connection check passes, it connects to the
 * server and runs a timed progress bar. After that, the stored session type picks the route: the
 * connection menu, the guest login popup, or a Viber profile load followed by server login. Popup
 * buttons, dialogs and injected signals all feed the same login handlers, which end in
 * ChangeState. _failCallback holds one step to retry when connectivity returns.
 */
using System;
using System.Collections;
using Modules.App.Controller.States.Base;
using Modules.App.Data.Users;
using Modules.App.Models;
using Modules.App.Services.State.Types;
using Modules.App.Services.UI;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Popups;
using Modules.App.View.UI.Windows;
using UnityEngine;
using Modules.App.Services.Audio.Const;
using Modules.App.Services.Error;
using Modules.App.Services.Network;
using Modules.App.Services.Viber.Type;

namespace Modules.App.Controller.States
{
    public class MenuState : AppState
    {
        /// <summary>
        /// Window whose progress bar and window type this state drives; it is cached in Setup and
        /// released in Clear.
        /// </summary>
        private MenuWindow _menuWindow;
        private ViberConnectPopup _viberConnectPopup;
        /// <summary>
        /// Step to retry after a failed connection check. Each failure overwrites it, so only the
        /// latest one is kept, and App_ConnectionStateChanged runs it and clears it once the
        /// connection comes back.
        /// </summary>
        private Action _failCallback;

        public MenuState() : base()
        {
        }

        public override StateType StateType {
            get { 
                return StateType.Menu;
            }
        }

        /// <summary>
        /// Caches the views and subscribes every handler. Clear removes the same set, so any
        /// handler added here needs a matching removal there, or it would be called twice after the
        /// state is set up again.
        /// </summary>
        protected override void Setup()
        {
            base.Setup();

            // Cache
            _menuWindow = _appInject.UIService.MenuWindow;
            _viberConnectPopup = _appInject.UIService.ViberConnectPopup;
            
            // View
            _viberConnectPopup.ConnectButtonClicked += ViberConnectPopup_Connect;
			_viberConnectPopup.CloseButtonClicked += ViberConnectPopup_Close;

            // Signal 
            _appInject.ConnectToViberSignal.AddListener(App_ConnectToViber);
            _appInject.ConnectAsGuestSignal.AddListener(App_ConnectAsGuest);
            _appInject.ViberConnectSuccessSignal.AddListener(App_ViberConnectSuccess);
            _appInject.ConnectionStateChangedSignal.AddListener(App_ConnectionStateChanged);

            _appInject.LoadingStatusChangedSignal.AddListener(App_LoadingStatusChanged);
        }

        /// <summary>
        /// Reverses Setup. The popup reference is nulled only after its events are removed, because
        /// removing them needs the reference.
        /// </summary>
        protected override void Clear()
        {
            base.Clear();

            // Cache
            _menuWindow = null;
            
            // View
            _viberConnectPopup.ConnectButtonClicked -= ViberConnectPopup_Connect;
			_viberConnectPopup.CloseButtonClicked -= ViberConnectPopup_Close;
            _viberConnectPopup = null;

            // Signal 
            _appInject.ConnectToViberSignal.RemoveListener(App_ConnectToViber);
            _appInject.ConnectAsGuestSignal.RemoveListener(App_ConnectAsGuest);
            _appInject.ViberConnectSuccessSignal.RemoveListener(App_ViberConnectSuccess);
            _appInject.ConnectionStateChangedSignal.RemoveListener(App_ConnectionStateChanged);

            _appInject.LoadingStatusChangedSignal.RemoveListener(App_LoadingStatusChanged);

        }

        /// <summary>
        /// Local data is initialized before anything reads the player. The mute flags are applied
        /// before the lobby track starts, so a muted player hears nothing.
        /// </summary>
        protected override void Activation()
        {
            // Init local player
            _appInject.ClientService.InitializeLocalData();
            
            // Setup sound
            _appInject.SoundService.SetMusicMute (_appInject.SettingsCommands.GetMusicSettings ());
            _appInject.SoundService.SetSfxMute (_appInject.SettingsCommands.GetSfxSettings ());
            
            // Start lobby music
			_appInject.SoundService.PlayMusic (AppSounds.LobbyMusic);
            
            // Show menu
            _appInject.UIService.Show(_menuWindow);
            
            // Server initialization waits on the connection check; when offline, it is parked in
            // _failCallback and the no-internet popup is shown instead.
            _appInject.ConnectionService.CheckConnection(InitializeServerData, delegate {
                _failCallback = InitializeServerData;
                _appInject.UIService.ShowNoInternetConnectionPopup();
            });
        }

        /// <summary>
        /// Asks the server to connect; either outcome continues in the two handlers below.
        /// </summary>
        void InitializeServerData()
        {
            // Init server
            _appInject.ServerCommands.Connection(
                ServerCommands_ConnectionSuccess,
                ServerCommands_ConnectionFail);
        }

        void ServerCommands_ConnectionSuccess()
        {
            // Start fake loading 
            StartLoading();
        }

        /// <summary>
        /// Only an API version mismatch stops the flow, at the force-update popup. Any other error
        /// still runs the loading sequence, so the app continues without a server connection.
        /// </summary>
        void ServerCommands_ConnectionFail(AppErrorStatus error)
        {
            if (error == AppErrorStatus.ServerApiVersionIsNotCorrect)
            {
                // Show force to update popup
                _appInject.UIService.ShowForceToUpdatePopup();
            }
            else
            {
                // Start fake loading 
                StartLoading();
            }
        }

        /// <summary>
        /// Records the initial start in analytics, then starts the progress coroutine, which Unity
        /// advances once per frame.
        /// </summary>
        void StartLoading()
        {
            // Track initial start
            _appInject.AnalyticsCommands.TrackInitialStart();

            // Fake loading
            StartCoroutine(FakeLoading());
        }

        /// <summary>
        /// Timed progress animation that does not wait on any loading work; it logs start, progress
        /// and finish steps around the bar.
        /// </summary>
        IEnumerator FakeLoading()
        {
            _appInject.AnalyticsService.LogDDNALoadStartedEvent(Services.Analytics.LoadingStepType.LoadingStarted, null);
            _appInject.AnalyticsService.LogDDNALoadStartedEvent(Services.Analytics.LoadingStepType.LoadingProgress, null);

            yield return new WaitForSeconds(0.1f);

            const float loadingTime = 1.5f;
            float time = 0;
            // Progress is elapsed time over 1.5 seconds, updated after each frame; at 60 frames
            // per second deltaTime is about 0.0167, so the loop runs about 90 frames. The last
            // computed value can pass 1 (time 1.51 gives about 1.007), which is why the bar is
            // then set to exactly 1.
            while (time < loadingTime)
            {
                yield return null;
                time += Time.deltaTime;
                float progress = time / loadingTime;
                _menuWindow.SetProgressBarValue(progress);
            }
            _menuWindow.SetProgressBarValue(1) ;

            yield return new WaitForSeconds(0.1f);

            _appInject.AnalyticsService.LogDDNALoadStartedEvent(Services.Analytics.LoadingStepType.LoadingFinished, null);

            // Session routing needs a connection; when offline, CheckUserSession becomes the
            // pending retry.
            _appInject.ConnectionService.CheckConnection(CheckUserSession, delegate {
                _failCallback = CheckUserSession;
                _appInject.UIService.ShowNoInternetConnectionPopup();
            });
        }

        /// <summary>
        /// Routes by the stored session type. None shows the connection menu, Guest reopens the
        /// login popup rather than logging in directly, and Viber tries a profile load and server
        /// login. Any other value does nothing.
        /// </summary>
        void CheckUserSession()
        {
            switch (_appInject.ViberCommands.GetTypeSession())
            {
                case TypeSession.None:
                    {
                        ShowViberConnectionMenu();
                        break;
                    }
                case TypeSession.Guest:
                    {
                        TryLoginAsGuest();
                        break;
                    }
                case TypeSession.Viber:
                    {
                        TryLoginAsViber();
                        break;
                    }
            }
        }

        #region View events

        /// <summary>
        /// The popup type argument is not used; every click only checks the connection and
        /// dispatches ConnectToViberSignal. No retry is stored on failure, so the player must click
        /// again.
        /// </summary>
        void ViberConnectPopup_Connect(ViberConnectPopupType type)
        {
            _appInject.ConnectionService.CheckConnection(delegate {
                _appInject.ConnectToViberSignal.Dispatch();
            }, delegate {
                _appInject.UIService.ShowNoInternetConnectionPopup();
            });
        }

        /// <summary>
        /// Closing the popup means choosing guest play. When online, the guest login runs only if
        /// the stored player has IsAskedTypeSession set. When offline, TryLoginAsGuest is parked as
        /// the retry, which reopens the login popup rather than logging in.
        /// </summary>
        void ViberConnectPopup_Close()
        {
            _appInject.ConnectionService.CheckConnection(delegate {
                Player player = _appInject.PlayerCommands.GetPlayerFromDB();
                if (player.IsAskedTypeSession) {
                    _appInject.ViberCommands.ConnectionAsGuestCompleted();
                    _appInject.ServerCommands.LoginAsGuest(ServerCommand_LoginSuccess, ServerCommand_LoginAsGuestFail);
                }
            }, delegate {
                _failCallback = TryLoginAsGuest;
                _appInject.UIService.ShowNoInternetConnectionPopup();
            });
        }

		#endregion

        #region Connection


        /// <summary>
        /// Only shows the popup in ViberLogin mode; the guest login itself happens when that popup
        /// is closed, through ViberConnectPopup_Close or the back button.
        /// </summary>
        void TryLoginAsGuest()
        {
            _appInject.UIService.ShowViberConnectPopup(ViberConnectPopupType.ViberLogin);
        }

        void TryLoginAsViber()
        {
            // With no network, the existing Viber session is accepted as it is, and the flow goes
            // straight to the shared success path.
            if (!NetworkService.IsConnect())
            {
                // Offline mode
                ServerCommand_LoginSuccess();
            }
            else
            {
                _appInject.UIService.ShowLoadingPopup();
                // A failed profile load hides the loading popup and falls back to the connection
                // menu.
                _appInject.ViberCommands.LoadViberProfile(delegate(ResultConnection status) {
                    if (status == ResultConnection.Success)
                    {
                        _appInject.ServerCommands.LoginAsViber(ServerCommand_LoginSuccess, ServerCommand_LoginAsViberFail);
                    }
                    else
                    {
                        _appInject.UIService.HideLoadingPopup();
                        ShowViberConnectionMenu();
                    }
                });
            }
        }

        /// <summary>
        /// Checks connectivity through ViberCommands, not ConnectionService. Before starting, it
        /// installs a timeout callback so that a wait timeout reaches App_ViberConnectSuccess as
        /// ResultConnection.Wait. ServerCommands gets frame time through Update.
        /// </summary>
        void App_ConnectToViber()
        {
            if (_appInject.ViberCommands.HasInternet())
            {
                _viberConnectPopup.Hide();
                _appInject.UIService.ShowLoadingPopup();
                
                _appInject.ServerCommands.CallbackWaitOut = delegate() {
                    App_ViberConnectSuccess(ResultConnection.Wait);
                };
                
                // Check and start connection process
                _appInject.ViberCommands.CheckAndConnectionToViber();
            }
            else
            {
                _appInject.UIService.ShowNoInternetConnectionPopup();
            }
        }

        /// <summary>
        /// Logs the connection screen as a loading step each time it is shown, then switches the
        /// window.
        /// </summary>
        void ShowViberConnectionMenu()
        {
            _appInject.AnalyticsService.LogDDNALoadStartedEvent(Services.Analytics.LoadingStepType.ViberConnectionScreen, null);
            _menuWindow.SetWindowType(MenuWindowType.ConnectionMenu);
        }
        
        #endregion
        
        #region Signals
        
        /// <summary>
        /// Starts the two-step guest confirmation; each dialog result is handled below.
        /// </summary>
        void App_ConnectAsGuest()
        {
            _appInject.ConnectionService.CheckConnection(delegate {
                _appInject.UIService.ShowViberGuestLogin1Dialog(MobileDialog_GuestLogin1Result);
            }, delegate {
                _appInject.UIService.ShowNoInternetConnectionPopup();
            });
        }
        
        /// <summary>
        /// Receives both the result of the connection process and the timeout callback, and stops
        /// the wait timer before acting on either.
        /// </summary>
        void App_ViberConnectSuccess(ResultConnection status)
        {
            _appInject.ServerCommands.StopTimeWait();
            switch (status)
            {
                case ResultConnection.Success:
                    {
                        _appInject.ServerCommands.LoginAsViber(ServerCommand_LoginSuccess, ServerCommand_LoginAsViberFail);
                        break;
                    }
                case ResultConnection.Error:
                case ResultConnection.Exception:
                    {
                        _appInject.UIService.HideLoadingPopup();
                        _appInject.UIService.ShowViberConnectPopup(ViberConnectPopupType.ViberConnectionFailed);
                        break;
                    }
                // On timeout, a player who was already asked about the session type gets the login
                // popup again; any other player gets the connection menu.
                case ResultConnection.Wait:
                    {
                        _appInject.UIService.HideLoadingPopup();
                        Player player = _appInject.PlayerCommands.GetPlayerFromDB();
                        if (player.IsAskedTypeSession)
                        {
                            TryLoginAsGuest();
                        }
                        else
                        {
                            _menuWindow.SetWindowType(MenuWindowType.ConnectionMenu);
                        }
                        break;
                    }
                // For an asked player without a token, the local player is loaded and the guest
                // path of ViberConnectPopup_Close runs. For an asked player with a token, only the
                // loading popup is hidden. Players not yet asked see the connection menu.
                case ResultConnection.Nope:
                    {
                        _appInject.UIService.HideLoadingPopup();
                        Player player = _appInject.PlayerCommands.GetPlayerFromDB();
                        if (player.IsAskedTypeSession)
                        {
                            if (string.IsNullOrEmpty(player.Token))
                            {
                                _appInject.PlayerCommands.LoadLocalPlayer(0);
                                ViberConnectPopup_Close();
                            }
                        }
                        else
                        {
                            _menuWindow.SetWindowType(MenuWindowType.ConnectionMenu);
                        }
                        break;
                    }
            }
        }
        
        /// <summary>
        /// YES moves to the second confirmation, NO switches to the Viber connection instead, and
        /// CLOSED hides the dialog with no further step.
        /// </summary>
        private void MobileDialog_GuestLogin1Result(MNDialogResult result)
        {
            switch(result)
            {
            case MNDialogResult.YES:
                // Show second popup for the same purpose
                _appInject.UIService.ShowViberGuestLogin2Dialog(MobileDialog_GuestLogin2Result);
                break;
            case MNDialogResult.NO:
                _appInject.ConnectionService.CheckConnection(delegate {
                    _appInject.ConnectToViberSignal.Dispatch();
                }, delegate {
                    _appInject.UIService.ShowNoInternetConnectionPopup();
                });
                break;
            case MNDialogResult.CLOSED:
                _appInject.UIService.HideDialog();
                break;
            }
        }
        
        /// <summary>
        /// Only YES here commits to guest play: the guest choice is recorded and the guest login
        /// starts, and both of its outcomes end in ChangeState.
        /// </summary>
        private void MobileDialog_GuestLogin2Result(MNDialogResult result)
        {
            switch(result)
            {
            case MNDialogResult.YES:
                _appInject.ViberCommands.ConnectionAsGuestCompleted();
                _appInject.ServerCommands.LoginAsGuest(ServerCommand_LoginSuccess, ServerCommand_LoginAsGuestFail);
                break;
            case MNDialogResult.NO:
                _appInject.ConnectionService.CheckConnection(delegate {
                    _appInject.ConnectToViberSignal.Dispatch();
                }, delegate {
                    _appInject.UIService.ShowNoInternetConnectionPopup();
                });
                break;
            case MNDialogResult.CLOSED:
                _appInject.UIService.HideDialog();
                break;
            }
        }
        
        /// <summary>
        /// Shared success end for Viber, guest and offline logins.
        /// </summary>
        void ServerCommand_LoginSuccess()
        {
            _appInject.UIService.HideLoadingPopup();
            // What was buffered offline, by this session or an earlier one, is sent once signed in.
            if (_appInject.ConnectionModel.IsConnected)
            {
                _appInject.OfflineService.SendBuffer();
            }
            ChangeState();
        }

        /// <summary>
        /// The failure popup is shown in every case. For a player already asked, a missing token
        /// loads the local player, while an existing token wipes all game data and returns to the
        /// connection menu.
        /// </summary>
        void ServerCommand_LoginAsViberFail(AppErrorStatus error)
        {
            _appInject.AnalyticsService.LogDDNASocialConnectFail();
            _appInject.LogCommands.RemoteFailLog(error.ToString(), name, "ServerCommand_LoginAsViberFail");
            _appInject.UIService.HideLoadingPopup();
            _appInject.UIService.ShowViberConnectPopup(ViberConnectPopupType.ViberConnectionFailed);
            Player player = _appInject.PlayerCommands.GetPlayerFromDB();
            if (player.IsAskedTypeSession)
            {
                if (string.IsNullOrEmpty(player.Token))
                {
                    _appInject.PlayerCommands.LoadLocalPlayer(0);
                }
                else
                {
                    _appInject.PlayerCommands.ResetAllGameData();
                    ShowViberConnectionMenu();
                }
            }
        }

        /// <summary>
        /// A failed guest login is logged and then treated like success for navigation, so play
        /// goes on.
        /// </summary>
        void ServerCommand_LoginAsGuestFail(AppErrorStatus error)
        {
            _appInject.LogCommands.RemoteFailLog(error.ToString(), name, "ServerCommand_LoginAsGuestFail");
            _appInject.UIService.HideLoadingPopup();
            ChangeState();
        }

        /// <summary>
        /// Example: LastUnlockedLevel 1 sets level 1 and goes to LoadingInGame, while 5 goes to
        /// LoadingLobby. The tutorial flag is set to true on every exit through here.
        /// </summary>
        void ChangeState()
        {
            _appInject.TutorialModel.IsNeedTutorial = true;
            if (_appInject.CheatsCommands.IsCheatsAvailable()) _appInject.UIService.ShowCheatsPanel();
            Player player = _appInject.PlayerModel.CurrentPlayer;
            StateType nextMenuType;
            if (player.LastUnlockedLevel == 1)
            {
                _appInject.InGameModel.LevelNumber = 1;
                nextMenuType = StateType.LoadingInGame;
            }
            else
            {
                nextMenuType = StateType.LoadingLobby;
            }
            _appInject.StateManager.Activate(nextMenuType);
        }
        
        #endregion

        /// <summary>
        /// Unity's per-frame Update passes frame time to the server wait timer, which drives the
        /// timeout installed in App_ConnectToViber.
        /// </summary>
        public void Update()
        {
            _appInject.ServerCommands.UpdateTimeWait(Time.deltaTime);
        }
        
        #region Callbacks
        
        /// <summary>
        /// Runs the pending retry only when the state changes to connected, and clears it, so one
        /// stored failure is retried at most once.
        /// </summary>
        void App_ConnectionStateChanged (bool isConnected)
        {
            if (isConnected && _failCallback != null)
            {
                _failCallback();
                _failCallback = null;
            }
        }
        
        /// <summary>
        /// Updates the loading popup text only while the popup is visible; the status is turned
        /// into a localization key, and the key into text.
        /// </summary>
        void App_LoadingStatusChanged()
        {
            LoadingPopup popup = _appInject.UIService.LoadingPopup;
            if (popup != null && popup.IsVisible())
            {
                LoadingStatusType statusType = _appInject.LoadingStatusModel.CurrentLoadingStatus;
                string key = _appInject.LocalizationService.GetLoadingStatusKey(statusType);
                string text = _appInject.LocalizationService.Get(key);
                popup.SetDescriptionText(text);
            }
        }
        
        #endregion
        
        /// <summary>
        /// The loading, no-internet and force-update popups ignore back. Any other popup is closed,
        /// and closing the login-mode Viber popup this way also runs the guest path of
        /// ViberConnectPopup_Close. With no popup open, the base state handles back.
        /// </summary>
        protected override void App_BackButtonPressed()
        {
            UIService uiService = _appInject.UIService;
            if (uiService.HasOpenedPopups())
            {
                UIPopupView popup = uiService.GetCurrentPopup();
                if (popup == uiService.LoadingPopup)
                {
                    return;
                }
                else if (popup == uiService.NoInternetConnectionPopup)
                {
                    return;
                }
                else if (popup == uiService.ForceToUpdatePopup)
                {
                    return;
                }
                else
                {
                    uiService.HideCurrentPopup();

                    if(popup == uiService.ViberConnectPopup && uiService.ViberConnectPopup.ViberConnectPopupType == ViberConnectPopupType.ViberLogin)
                    {
                        ViberConnectPopup_Close();
                    }
                }
            }
            else
            {
                base.App_BackButtonPressed();
            }
        }
    }
}
