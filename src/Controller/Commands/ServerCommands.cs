/*
 * Wraps the game's server requests: session setup and static-data refresh, guest and Viber
 * registration and login, friend and gift features, in-app and coin purchases, level and tutorial
 * records, test-only cheat calls, and a one-shot wait timer. The shared state is `_description`, a
 * record read from the SQL game store that holds the server user id and static version; requests
 * send its user id, and methods that write to it need `LoadDescription` (which `Connection` calls)
 * to run first. `Connection` and the `LoginAs…` methods chain private request methods through
 * callbacks, so each step starts only after the previous one succeeds. Many operations check
 * connectivity and either finish at once, report an error, or record the action with
 * `OfflineService` and change local state instead. Server error codes are turned into
 * `AppErrorStatus` values through `AppError.GetServerErrorStatus`, though some methods pass the
 * raw code or no code.
 */
using System;
using System.Collections.Generic;
using Modules.App.Controller.Commands.Base;
using Modules.App.Data.Gifts;
using Modules.App.Data.Levels;
using Modules.App.Data.Powerups;
using Modules.App.Data.Purchases;
using Modules.App.Data.RateUs;
using Modules.App.Data.Resources;
using Modules.App.Data.Rewards;
using Modules.App.Data.Settings;
using Modules.App.Data.Settings.Environment;
using Modules.App.Data.Tutorial;
using Modules.App.Data.Users;
using Modules.App.Helpers;
using Modules.App.Models;
using Modules.App.Services.Error;
using Modules.App.Services.Network;
using Modules.App.Services.Network.Data;
using Modules.App.Services.Network.Response;
using Modules.App.Services.SQLite.Wrap;

using UnityEngine;

namespace Modules.App.Controller.Commands
{
    // ReSharper disable once InconsistentNaming
    public class ServerCommands : CommandsBase
    {
        /// <summary>
        /// Starting value for the wait countdown. `UpdateTimeWait` subtracts each `delta` it is
        /// given, so this value is in whatever unit callers pass as `delta`.
        /// </summary>
        private const float MaxTimeForCheckState = 1f;

        /// <summary>
        /// Stays null until `LoadDescription` runs. `HasUserId` checks for null, but
        /// `ResetToGuestSession`, `LoginAsViberRequest`, `ServerRegisterResponseProcessing` and the
        /// static download write to it directly.
        /// </summary>
        private SqlDescription _description;
        /// <summary>
        /// Time left before `CallbackWaitOut` fires. `StartTimeWait` resets it and `UpdateTimeWait`
        /// counts it down.
        /// </summary>
        private float _timeForCheckState;
        /// <summary>
        /// True while the countdown is armed. It goes false when the callback fires or when
        /// `StopTimeWait` runs.
        /// </summary>
        private bool _checkState;
        /// <summary>
        /// While true, `UpdateTimeWait` keeps the countdown where it is.
        /// </summary>
        private bool _pauseCheckState;

        /// <summary>
        /// Called at most once per `StartTimeWait`, on the first `UpdateTimeWait` call that finds
        /// the countdown at or below zero.
        /// </summary>
        public Action CallbackWaitOut;

        #region Connection

        /// <summary>
        /// Gives 0 when no description is loaded or no server id is stored yet. Requests made
        /// before registration therefore send 0, and `PingServer` turns that 0 into -1.
        /// </summary>
        private int _userId
        {
            get { return !HasUserId() ? 0 : _description.UserId; }
        }

        /// <summary>
        /// Sends the message to the Server debug group, so these log lines can be filtered as a
        /// group.
        /// </summary>
        private void DebugLog(string log)
        {
            Common.Utils.DebugUtils.Log(log, Common.Utils.DebugGroup.Server);
        }

        /// <summary>
        /// Entry point for starting a session. It loads the stored description. When offline it
        /// reports success at once, so play can go on offline. When online it greets the server and
        /// then takes one of three paths. With no stored user id it registers as a guest. With a
        /// user id but a Viber token that is local only and not in SQL, it registers with Viber.
        /// Otherwise it reports success. Greeting or download failures reach `onFail` unchanged.
        /// </summary>
        public void Connection(Action onSuccess, Action<AppErrorStatus> onFail)
        {
            DebugLog("Connection");
            // Must come before the connectivity check and the greeting: both `HasUserId` below and
            // the description sent to the server rely on the freshly loaded record.
            LoadDescription();

            // Uses the static `NetworkService.IsConnect`, unlike the level and store methods,
            // which read `ConnectionModel.IsConnected`.
            if (NetworkService.IsConnect() == false)
            {
                if (onSuccess != null)
                {
                    onSuccess();
                }

                return;
            }

            // Example of the branching: stored UserId 0 leads to guest registration. UserId 57
            // with a local Viber token but an empty SQL token leads to Viber registration. UserId
            // 57 with no local token counts as registered and completes at once.
            ConnectionServer(delegate
                             {
                                 if (HasUserId())
                                 {
                                     if (HasViberRegistered())
                                     {
                                         if (onSuccess != null)
                                         {
                                             onSuccess.Invoke();
                                         }
                                     }
                                     else
                                     {
                                         RegisterAsViberRequest(onSuccess, onFail);
                                     }
                                 }
                                 else
                                 {
                                     RegisterAsGuestRequest(onSuccess, onFail);
                                 }
                             }, onFail);
        }

        /// <summary>
        /// Greets the server with the current description. If the greeting fails with
        /// `ServerStaticVersionIsNotCorrect`, it downloads the static data, stores and applies it,
        /// and then treats the connection as completed. Any other greeting error goes straight to
        /// `onFail`. When offline it completes without any request.
        /// </summary>
        public void ConnectionServer(Action onCompleted, Action<AppErrorStatus> onFail)
        {
            DebugLog("ConnectionServer");

            if (NetworkService.IsConnect() == false)
            {
                if (onCompleted != null)
                {
                    onCompleted();
                }

                return;
            }

            // Sends `_description`, so a caller that uses this method without `Connection` needs
            // `LoadDescription` called first. Otherwise the field may still be null.
            _appInject.NetworkService.GreetingServer(_description, delegate
            {
                DebugLog("greting Server Success \n");

                if (onCompleted != null)
                {
                    onCompleted();
                }
            }, delegate(int errorCode)
            {
                var error = AppError.GetServerErrorStatus(errorCode);
                DebugLog("Greting server error : " + error + "\n");

                // Only this status starts a download. Every other greeting error counts as a
                // failure of the whole connection.
                if (error == AppErrorStatus.ServerStaticVersionIsNotCorrect)
                {
                    DebugLog("Download static \n");

                    _appInject.NetworkService.DownloadStatic(delegate(NetworkStaticData staticData)
                        {
                            // The new version goes into the description before `SaveDescription`,
                            // so the stored record matches the downloaded data. The data is
                            // applied to the model and saved by the client service. Static
                            // commands are initialised again and the tester check runs, all before
                            // completion is reported.
                            _description.StaticVersion = staticData.static_version;
                            _appInject.StaticModel.ApplyStaticData(staticData);
                            _appInject.ClientService.SaveStaticData(staticData);
                            SaveDescription();
                            _appInject.StaticCommands.InitializeStaticData();
                            _appInject.PlayerCommands.CheckDeviceForTester();

                            if (onCompleted != null)
                            {
                                onCompleted();
                            }
                        },
                        delegate(int downloadErrorCode)
                        {
                            // A failed download is reported with its own error code, not the
                            // greeting error that led to it.
                            var appError = AppError.GetServerErrorStatus(downloadErrorCode);
                            DebugLog("DS : FAIL " + appError);
                            if (onFail != null)
                            {
                                onFail(appError);
                            }
                        });
                }
                else if (onFail != null)
                {
                    onFail(error);
                }
            });
        }

        #endregion Connection

        #region Descritpion
        /// <summary>
        /// Reads the stored description and replaces its `StaticVersion` with the version held by
        /// `StaticModel`, then writes it back. After this, the stored version always matches the
        /// loaded static data, whatever the database held before.
        /// </summary>
        public void LoadDescription()
        {
            _description = _appInject.SQLGameService.GetDescription();
            _description.StaticVersion = _appInject.StaticModel.StaticVersion;
            SaveDescription();
        }

        /// <summary>
        /// Writes the whole in-memory description to the SQL store. Every change to `UserId` or
        /// `StaticVersion` in this class is followed by this call.
        /// </summary>
        private void SaveDescription()
        {
            _appInject.SQLGameService.SetDescription(_description);
        }

        #endregion

        #region Session

        /// <summary>
        /// Used by the login methods to decide whether a login request is still needed for an
        /// already registered user.
        /// </summary>
        public bool HasAuthKey()
        {
            return _appInject.NetworkService.HasAuthkey();
        }

        /// <summary>
        /// Returns false only when a Viber token exists locally but not in the SQL player record.
        /// Examples: local yes and SQL no gives false. Local no gives true whatever SQL holds. Both
        /// yes gives true. So a player with no Viber token at all counts as registered.
        /// </summary>
        public bool HasViberRegistered()
        {
            var hasLocalViberToken = _appInject.PlayerCommands.HasLocalViberToken();
            var hasSqlViberToken = _appInject.PlayerCommands.HasSqlViberToken();
            return !(hasLocalViberToken && !hasSqlViberToken);
        }

        /// <summary>
        /// A missing player row counts as no token. Otherwise the token must be non-null and
        /// non-empty.
        /// </summary>
        public bool HasSqlViberToken()
        {
            var player = _appInject.SQLGameService.GetPlayer();
            if (player == null)
            {
                return false;
            }

            return String.IsNullOrEmpty(player.token) == false;
        }

        /// <summary>
        /// A UserId of 0 counts as not registered, the same value `_userId` falls back to.
        /// </summary>
        public bool HasUserId()
        {
            return _description != null && _description.UserId != 0;
        }

        /// <summary>
        /// Returns 0 when no server id is known, never null.
        /// </summary>
        public int GetUserId()
        {
            return _userId;
        }

        #endregion Session

        #region "Login"

        /// <summary>
        /// Makes sure the player is registered and logged in with Viber. When offline it completes
        /// without doing anything. Without Viber auth it fails with `ViberNotAuthenticated`,
        /// whatever the user id. Without a user id it registers and then logs in. With a user id it
        /// registers only if `HasViberRegistered` is false, logs in only if no auth key is held,
        /// and otherwise completes at once.
        /// </summary>
        public void LoginAsViber(Action onCompleted, Action<AppErrorStatus> onFail)
        {
            if (NetworkService.IsConnect() == false)
            {
                if (onCompleted != null)
                {
                    onCompleted.Invoke();
                }

                return;
            }

            if (HasUserId() == false)
            {
                if (_appInject.ViberCommands.HasViberAuth())
                {
                    // Registration runs with `_userId` still at 0 here. A successful registration
                    // stores the returned id before the login request, which needs a user id.
                    RegisterAsViberRequest(delegate
                                           {
                                               LoginAsViberRequest(onCompleted, onFail);
                                           }, onFail);
                }
                else if (onFail != null)
                {
                    onFail(AppErrorStatus.ViberNotAuthenticated);
                }
            }
            else
            {
                if (_appInject.ViberCommands.HasViberAuth())
                {
                    if (HasViberRegistered() == false)
                    {
                        // Case where a Viber token exists locally but not in SQL: registration
                        // runs again before the login.
                        RegisterAsViberRequest(
                            delegate { LoginAsViberRequest(onCompleted, onFail); },
                            onFail);
                    }
                    else if (HasAuthKey() == false)
                    {
                        // Already registered but without an auth key: only the login request is
                        // needed.
                        LoginAsViberRequest(onCompleted, onFail);
                    }
                    else if (onCompleted != null)
                    {
                        onCompleted.Invoke();
                    }
                }
                else if (onFail != null)
                {
                    onFail(AppErrorStatus.ViberNotAuthenticated);
                }
            }
        }

        /// <summary>
        /// Registers the device with the server under the current Viber identity. It sets the
        /// loading status to `ConnectToServer` and signals the change before the connectivity
        /// check, so the status changes even when the call then fails. Unlike the public entry
        /// points, being offline here counts as a failure (`GeneralNoInternetConnection`).
        /// Completion comes only after the country code has also been fetched.
        /// </summary>
        private void RegisterAsViberRequest(Action onCompleted, Action<AppErrorStatus> onFail)
        {
            DebugLog("Register as viber");
            _appInject.LoadingStatusModel.CurrentLoadingStatus = LoadingStatusType.ConnectToServer;
            _appInject.LoadingStatusChangedSignal.Dispatch();

            if (NetworkService.IsConnect() == false)
            {
                if (onFail != null)
                {
                    onFail(AppErrorStatus.GeneralNoInternetConnection);
                }

                return;
            }

            // Unity's per-device identifier. The same value is used for guest registration, so
            // both registrations identify the same device.
            var deviceId = SystemInfo.deviceUniqueIdentifier;

            if (_appInject.ViberCommands.HasViberAuth())
            {
                var playerModel = _appInject.PlayerModel.CurrentPlayer;

                // Sends the current server id (0 for a fresh install), the device id and the
                // player model's `UserId`. `FindOriginalUserID` compares that same `UserId`
                // against the `viber_id` of conversion entries.
                _appInject.NetworkService.RegisterViber(
                    _userId, 
                    deviceId, 
                    playerModel.UserId,
                    delegate(RegisterResponse response)
                    {
                        // The returned user id must be stored before the country-code request,
                        // because that request sends `_userId`.
                        ServerRegisterResponseProcessing(response);
                        GetCountryCodeRequest(onCompleted, onFail);
                    },
                    delegate(int errorCode)
                    {
                        // Если уже зарегистрирован 
                        if (errorCode == 106)
                        {
                            // This branch skips `ServerRegisterResponseProcessing`, so the stored
                            // user id keeps its value, but the flow carries on to the country code
                            // as on success.
                            GetCountryCodeRequest(onCompleted, onFail);
                        }
                        else if (onFail != null)
                        {
                            onFail(AppError.GetServerErrorStatus(errorCode));
                        }
                    });
            }
            else if (onFail != null)
            {
                onFail(AppErrorStatus.ViberNotAuthenticated);
            }
        }

        /// <summary>
        /// Logs in with Viber and builds the social state. It needs a stored user id and Viber
        /// auth, and fails at once without them. After login succeeds, the steps run in this order:
        /// friends are synced and their photos downloaded, the returned server id is stored,
        /// unregistered friends are registered, friend progress is loaded, and only then is game
        /// progress applied and the store and status checks started. A failure at any step after
        /// the request is sent calls `ResetToGuestSession` before `onFail`.
        /// </summary>
        private void LoginAsViberRequest(Action onCompleted, Action<AppErrorStatus> onFail)
        {
            if (HasUserId() == false)
            {
                if (onFail != null)
                {
                    onFail(AppErrorStatus.ServerCantFindUserWithSuchId);
                }
                return;
            }

            if (_appInject.ViberCommands.HasViberAuth() == false)
            {
                if (onFail != null)
                {
                    onFail(AppErrorStatus.ViberNotAuthenticated);
                }
                return;
            }

            var player = _appInject.PlayerModel.CurrentPlayer;
            // Keeps the pre-login server id on the player. `ResetToGuestSession` uses it to
            // restore that id if the login chain fails, and it is the fallback original id below.
            player.LastServerId = _description.UserId;

            var playerName = player.Name;
            // Players with a generated name send an empty name, so the server does not store the
            // generated one.
            if (player.isFakeName) playerName = string.Empty;

            _appInject.NetworkService.LoginViber(
                false,
                _userId,
                player.UserId, 
                playerName,
                (LoginResponse response) =>
                {
                    // Синхронизация ВАЙБЕР ID, на сервере и локали
                    string[] friendsIds = SynchonizationServerViberId(response.timestamp, response.gamestate.user_friends);

                    // Runs after the sync above, which has just filled in each friend's server
                    // fields.
                    _appInject.ViberCommands.DownloadFriendsPhoto();

                    // The Viber account's server id replaces the guest id in the description.
                    // `LastServerId` still holds the guest id until the chain ends.
                    _description.UserId = response.gamestate.user_model.id;
                    SaveDescription();
                    
                    // `friendsIds` holds only friends the sync left without a server id. An empty
                    // array makes `RegisterSocialFriends` complete without a request.
                    RegisterSocialFriends(friendsIds,
                        delegate
                        {
                            SocialRatingProgress(
                                delegate
                                {
                                    // Only the value 1 marks a tester. Any other value clears the
                                    // flag.
                                    player.isTester = response.gamestate.is_admin == 1;
                                    
                                    _appInject.PlayerCommands.SetGameProgress(response.timestamp, response.gamestate);

                                    // The guest id is looked up among the server's account
                                    // conversions by the player's Viber id.
                                    int originalID = FindOriginalUserID(response.gamestate.user_model.id, response.gamestate.account_conversion);
                                    
                                    // Example: a matching conversion entry with `user_id` 42 gives
                                    // "42". With no match (-1), the pre-login server id saved in
                                    // `LastServerId`, say 17, gives "17".
                                    player.OriginalId = originalID == -1
                                        ? player.LastServerId.ToString()
                                        : originalID.ToString();
                                    // These run only after progress has been applied. Store
                                    // products, status checks and login analytics start only for a
                                    // fully completed login.
                                    _appInject.StoreService.TryInitializeProducts();
                                    _appInject.ViberCommands.StartCheckingPlayerStatus();
                                    _appInject.AnalyticsCommands.TrackViberLogin();

                                    if (onCompleted != null)
                                    {
                                        onCompleted();
                                    }
                                },
                                delegate(AppErrorStatus ratingErrorCode)
                                {
                                    // The rating step failed after the server id had been
                                    // switched, so the guest session and id are restored before
                                    // the error is reported.
                                    ResetToGuestSession();
                                    if (onFail != null)
                                    {
                                        onFail(ratingErrorCode);
                                    }
                                });
                        },
                        delegate(AppErrorStatus registerFriendsError)
                        {
                            // The same restore as above, when registering the friends fails.
                            ResetToGuestSession();
                            if (onFail != null)
                            {
                                onFail(registerFriendsError);
                            }
                        });
                },
                (int loginViberError) =>
                {
                    // The restore also runs when the login request itself fails. It does nothing
                    // if `LastServerId` is 0.
                    ResetToGuestSession();
                    if (onFail != null)
                    {
                        onFail(AppError.GetServerErrorStatus(loginViberError));
                    }
                });
        }

        /// <summary>
        /// The guest counterpart of `LoginAsViber`. When offline it completes at once. Without a
        /// user id it registers first and then logs in. With a user id but no auth key it only logs
        /// in. Otherwise it completes with no request.
        /// </summary>
        public void LoginAsGuest(Action onCompleted, Action<AppErrorStatus> onFail)
        {
            if (NetworkService.IsConnect() == false)
            {
                if (onCompleted != null)
                {
                    onCompleted.Invoke();
                }

                return;
            }

            if (HasUserId() == false)
            {
                RegisterAsGuestRequest(delegate { LoginAsGuestRequest(onCompleted, onFail); }, onFail);
            }
            else if (HasAuthKey() == false)
            {
                LoginAsGuestRequest(onCompleted, onFail);
            }
            else if (onCompleted != null)
            {
                onCompleted.Invoke();
            }
        }

        /// <summary>
        /// Registers this device as a guest, then fetches the country code before completing.
        /// Unlike the Viber registration, it leaves the loading status unchanged. Being offline
        /// here counts as a failure.
        /// </summary>
        private void RegisterAsGuestRequest(Action onCompleted, Action<AppErrorStatus> onFail)
        {
            DebugLog("Register as Guest");

            if (NetworkService.IsConnect() == false)
            {
                if (onFail != null)
                {
                    onFail(AppErrorStatus.GeneralNoInternetConnection);
                }

                return;
            }

            var deviceId = SystemInfo.deviceUniqueIdentifier;

            // On success the returned id is stored and persisted before the country-code request,
            // which sends it.
            _appInject.NetworkService.Register(deviceId, delegate(RegisterResponse response)
                {
                    ServerRegisterResponseProcessing(response);
                    GetCountryCodeRequest(onCompleted, onFail);
                },
                delegate(int errorCode)
                {
                    if (onFail != null)
                    {
                        onFail(AppError.GetServerErrorStatus(errorCode));
                    }
                });
        }

        /// <summary>
        /// Logs in with whatever `_userId` holds, with no check of its own; it is 0 if none is
        /// stored. `LoginAsGuest` reaches it only after registration or with an existing id. On
        /// success the tester flag and game progress are applied first, then the store, status
        /// checks and guest-login analytics start.
        /// </summary>
        private void LoginAsGuestRequest(Action onCompleted, Action<AppErrorStatus> onFail)
        {
            _appInject.NetworkService.Login(false, _userId, delegate(LoginResponse response)
                {
                    var player = _appInject.PlayerModel.CurrentPlayer;
                    player.isTester = response.gamestate.is_admin == 1;
                    _appInject.PlayerCommands.SetGameProgress(response.timestamp, response.gamestate);
                    _appInject.StoreService.TryInitializeProducts();
                    _appInject.ViberCommands.StartCheckingPlayerStatus();
                    _appInject.AnalyticsCommands.TrackGuestLogin();
                    if (onCompleted != null)
                    {
                        onCompleted.Invoke();
                    }
                },
                delegate(int errorCode)
                {
                    if (onFail != null)
                    {
                        onFail(AppError.GetServerErrorStatus(errorCode));
                    }
                });
        }
        
        /// <summary>
        /// Scans the conversion entries in order and returns the `user_id` of the first one whose
        /// `viber_id` equals the current player's `UserId`. A null or empty array, or no match,
        /// gives -1.
        /// </summary>
        private int FindOriginalUserID(int id, AcountConversion[] conv)
        {
            if (conv == null || conv.Length == 0) return -1;
            var player = _appInject.PlayerModel.CurrentPlayer;
            for (int i = 0, count = conv.Length; i < count; i++)
            {
                if (conv[i].viber_id.Equals(player.UserId))
                {
                    return conv[i].user_id;
                }
            }
            return -1;
        }

        #endregion "Login"

        #region ResetToGuestSession

        /// <summary>
        /// Undoes a Viber login attempt. The Viber access token is cleared, the local player in
        /// slot 0 is reloaded and saved, the server id kept in `LastServerId` is restored into the
        /// description, and the friend list is emptied. A `LastServerId` of 0 means nothing is
        /// waiting to be restored, and the method returns without any change.
        /// </summary>
        public void ResetToGuestSession()
        {
            // Read before the player is reloaded below, so the id survives the reload.
            var serverId = _appInject.PlayerModel.CurrentPlayer.LastServerId;
            DebugLog("ResetToGuestSession " + serverId);
            if (serverId == 0)
            {
                return;
            }

            _appInject.ViberService.AccessToken = string.Empty;

            _appInject.PlayerCommands.LoadLocalPlayer(0);
            _appInject.PlayerCommands.SaveLocalPlayer(true);

            // The id is restored and `LastServerId` reset to 0 before saving, so a second call
            // finds 0 and does nothing.
            _description.UserId = serverId;
            _appInject.PlayerModel.CurrentPlayer.LastServerId = 0;
            SaveDescription();

            // The friends dictionary is replaced with a new empty one, not cleared in place.
            _appInject.FriendModel.Friends = new Dictionary<string, Friend>();
        }

        #endregion

        /// <summary>
        /// Verifies an Android in-app purchase with the server. `data` must hold at least two
        /// entries. The first becomes the signed data and the second the receipt, each converted to
        /// a string, encoded as UTF-8 and then Base64 (for example "abc" becomes "YWJj"). The
        /// test-verification flag comes from the build environment's IAP configuration.
        /// </summary>
        public void InApp(object[] data, Action<string, int, bool> onCompleted, Action onFail)
        {
            DebugLog("InApp");
            var appSettings = _appInject.AppModel.Settings;
            var environmentSettings = appSettings.BuildEnvironment;
            var iapConfiguration = environmentSettings.IAPConfiguration;
            var signedData = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(data[0].ToString()));
            var receipt = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(data[1].ToString()));
            InAppArgs args = new InAppArgs
            {
                userId = _userId,
                signedData = signedData,
                receipt = receipt,
                isTestInApp = iapConfiguration.IsTestServerVerification
            };

            _appInject.NetworkService.InappAndroid(
                args,
                delegate(InAppResponse response)
                {
                    // The server's user model is applied with timestamp 0, and the coin count is
                    // set from its gold value.
                    _appInject.PlayerCommands.SetGameResources(0, response.user_model);
                    _appInject.CoinsCommands.SetConins(response.user_model.gold);
                    // Read before `MakePurchase` records this purchase, so the value passed on
                    // does not yet include it.
                    var amount = _appInject.PurchasesCommands.GetAmountPurchaseMade(response.product_id);
                    _appInject.PurchasesCommands.MakePurchase(response.product_id);

                    if (onCompleted != null)
                    {
                        // Reports the product id, the amount read above, and whether the server
                        // marked the purchase as a test (`is_test` equal to 1).
                        onCompleted(response.product_id, amount, response.is_test == 1);
                    }
                },
                delegate
                {
                    // The server's error code is dropped, and callers only learn that the purchase
                    // failed.
                    if (onFail != null)
                    {
                        onFail();
                    }
                });
        }

        #region SocialContext

        /// <summary>
        /// Регистрация друзей соц. сети на сервере если они не были там зарегестрированы
        /// </summary>
        /// <param name="friendsId"></param>
        /// <param name="onCompleted"></param>
        /// <param name="onFail"></param>
        public void RegisterSocialFriends(string[] friendsId, Action onCompleted, Action<AppErrorStatus> onFail)
        {
            // A null or empty id list completes at once with no request. Otherwise the server's
            // updated friend items are merged into the local friends, and the returned ids of
            // still unregistered friends are ignored.
            DebugLog("RegisterSocialFriends");
            if (friendsId == null || friendsId.Length == 0)
            {
                if (onCompleted != null)
                {
                    onCompleted();
                }
                return;
            }
                        
            // Sends the current server id with the ids. `LoginAsViberRequest` calls this after
            // storing the Viber account's id.
            _appInject.NetworkService.RegisterSocialFriends(_userId, friendsId,
                delegate(FriendsRegisterResponse response)
                {
                    SynchonizationServerViberId(response.timestamp, response.user_friends);
                    if (onCompleted != null)
                    {
                        onCompleted();
                    }
                },
                delegate(int errorCode)
                {
                    if (onFail != null)
                    {
                        onFail(AppError.GetServerErrorStatus(errorCode));
                    }
                });
        }

        /// <summary>
        /// Рейтинг общий
        /// </summary>
        /// <param name="onCompleted"></param>
        /// <param name="onFail"></param>
        public void SocialRatingProgress(Action onCompleted, Action<AppErrorStatus> onFail)
        {
            // Sets the loading status to `GatheringFriendsData` and signals it before the request,
            // so the status changes even if the request fails.
            DebugLog("SocialRatingProgress");
            _appInject.LoadingStatusModel.CurrentLoadingStatus = LoadingStatusType.GatheringFriendsData;
            _appInject.LoadingStatusChangedSignal.Dispatch();
            _appInject.NetworkService.SocialRatingProgress(_userId, delegate(FriendsMapResponse response)
            {
                // A null progress array counts as success with nothing to apply.
                if (response.friends_progress == null)
                {
                    if (onCompleted != null)
                    {
                        onCompleted();
                    }

                    return;
                }

                FriendProgress[] arrFriendsProgress = response.friends_progress;
                for (var i = 0; i < arrFriendsProgress.Length; i++)
                {
                    // Server entries are matched to local friends by `user_id` as a string.
                    // Entries with no local friend are skipped, and each matched friend gets the
                    // server's `level_id` as its last unlocked level.
                    Friend friend = _appInject.FriendModel.GetFriendByUserId(arrFriendsProgress[i].user_id + string.Empty);
                    if (friend == null)
                        continue;
                    friend.LastUnlockedLevel = arrFriendsProgress[i].level_id;
                }

                if (onCompleted != null)
                {
                    onCompleted();
                }
            }, delegate(int errorCode)
            {
                if (onFail != null)
                {
                    onFail(AppError.GetServerErrorStatus(errorCode));
                }
            });
        }

        /// <summary>
        /// Fetches friends' scores for one level. It builds a list of known friends only, sorted by
        /// score from highest to lowest, stores it as that level's leaderboard and returns it. A
        /// null `level_progress` gives `onCompleted(null)` and stores no leaderboard, while entries
        /// that all fail to match give an empty list that is still stored.
        /// </summary>
        public void SocialRatingLevel(
            int levelId,
            Action<List<LevelScore>> onCompleted,
            Action onFail)
        {
            DebugLog("SocialRatingLevel");
            _appInject.NetworkService.SocialRatingLevel(_userId, levelId, delegate(FriendsMapResponse response)
            {
                if (response.level_progress == null)
                {
                    if (onCompleted != null)
                    {
                        onCompleted(null);
                    }
                    return;
                }

                FriendProgress[] arrFriendsProgress = response.level_progress;
                List<LevelScore> friendScoreList = new List<LevelScore>();
                for (var i = 0; i < arrFriendsProgress.Length; i++)
                {
                    Friend friend = _appInject.FriendModel.GetFriendByUserId(arrFriendsProgress[i].user_id + string.Empty);
                    if (friend == null)
                        continue;

                    LevelScore score = new LevelScore();
                    score.NumberScore = arrFriendsProgress[i].score;
                    score.Friend = friend;
                    friendScoreList.Add(score);
                }

                // Comparing `y` to `x` sorts in descending order. Scores 120, 300 and 50 come out
                // as 300, 120, 50.
                friendScoreList.Sort(delegate(LevelScore x, LevelScore y) { return y.NumberScore.CompareTo(x.NumberScore); });
                _appInject.FriendModel.AddLeaderboard(levelId, friendScoreList);

                if (onCompleted != null)
                {
                    onCompleted(friendScoreList);
                }
            }, delegate(int errorCode)
            {
                if (onFail != null)
                {
                    // Failures carry no error code to the caller.
                    onFail();
                }
            });
        }
        
        /// <summary>
        /// Приглашение друга
        /// </summary>
        /// <param name="viberId"></param>
        /// <param name="onCompleted"></param>
        /// <param name="onFail"></param>
        public void SocialInvite(
            string viberId,
            Action<Friend, Reward> onCompleted,
            Action<AppErrorStatus> onFail)
        {
            // Looks up the friend by Viber id. If none exists, it fails at once with the status
            // mapped from code 201. If one exists, the Viber invite is sent first, and only if
            // that succeeds is the invite recorded on the server.
            DebugLog("SocialInvite");
            var friend = _appInject.FriendModel.GetFriend(viberId);
            if (friend == null)
            {
                if (onFail != null)
                {
                    onFail(AppError.GetServerErrorStatus(201));
                }
                return;
            }
            
            _appInject.ViberCommands.SendInviteForUser(viberId,
                delegate(Friend responseFriend)
                {
                    // The server identifies the friendship by the locally stored `FriendshipId`,
                    // as a string. `SynchonizationServerViberId` fills that id in.
                    _appInject.NetworkService.SocialInvite(_userId, friend.FriendshipId.ToString(),
                        delegate(SocialCommonResponse response)
                        {
                            // The friend's counters and cooldown end times are refreshed from the
                            // server's friend items, then the player's resources from the user
                            // model. The reward passed on is built from the first social reward,
                            // or is null if there is none.
                            SocialFriendsUpdateFriendState(response.timestamp, friend, response.user_friend_model);
                            _appInject.PlayerCommands.SetGameResources(response.timestamp, response.user_model);
                            
                            if (onCompleted != null)
                            {
                                onCompleted(friend, FindSocialReward(response));
                            }
                        },
                        delegate(int errorCode)
                        {
                            if (onFail != null)
                            {
                                onFail(AppError.GetServerErrorStatus(errorCode));
                            }
                        });
                },
                delegate(AppErrorStatus error)
                {
                    if (onFail != null)
                    {
                        onFail(error);
                    }
                });
        }

        /// <summary>
        /// Отправка подарка другу
        /// </summary>
        /// <param name="viberId"></param>
        /// <param name="onCompleted"></param>
        /// <param name="onFail"></param>
        public void SocialSendGift(
            string viberId,
            Action<Friend, Reward> onCompleted,
            Action<int> onFail)
        {
            // Works like `SocialInvite` but with raw integer error codes. An unknown friend fails
            // with 201, and failures from both the Viber gift and the server are passed to
            // `onFail` unchanged.
            DebugLog("SocialInvite");
            var friend = _appInject.FriendModel.GetFriend(viberId);
            if (friend == null)
            {
                if (onFail != null)
                {
                    onFail(201);
                }
                return;
            }

            Debug.Log("Sned Gift For \n" + friend.UserId + "\n" + friend.Id + "\n" + friend.FriendshipId);

            _appInject.ViberCommands.SendGiftForUser(viberId,
                delegate(Friend responseFriend)
                {
                    // Runs only after the Viber gift has been sent, and sends `FriendshipId` as a
                    // number rather than a string.
                    _appInject.NetworkService.SocialGiftSend(_userId, friend.FriendshipId,
                        delegate(SocialCommonResponse response)
                        {
                            SocialFriendsUpdateFriendState(response.timestamp, friend, response.user_friend_model);
                            _appInject.PlayerCommands.SetGameResources(response.timestamp, response.user_model);
                            if (onCompleted != null)
                            {
                                onCompleted(friend, FindSocialReward(response));
                            }
                        },
                        onFail);
                },
                onFail);
        }

        /// <summary>
        /// Builds a reward from the first social reward in the response only, and returns null when
        /// there is none. The resource type and amount come from the reward's own counts. Title,
        /// description and tag come from the catalog reward with the same `social_reward_id` when
        /// its resource type matches. Otherwise fixed keys for that type are used. Example: `life`
        /// 3 with a catalog entry of type Coins gives Lifes with amount 3 and the fixed Lifes keys.
        /// </summary>
        private Reward FindSocialReward(SocialCommonResponse response)
        {
            Reward appReward = null;
            if (response.social_rewards != null && response.social_rewards.Length > 0)
            {
                SocialReward reward = response.social_rewards[0];
                Reward rewardModel = _appInject.RewardModel.GetRewardByID(reward.social_reward_id);

                appReward = new Reward();
                appReward.Id = reward.id;
                appReward.Resource = new VirtualResource();
                // The derived type is assigned here and again in both branches. The value is the
                // same each time.
                VirtualResourceType resourceType = appReward.Resource.Type = GetResourceType(reward);

                if (rewardModel != null && resourceType == rewardModel.Resource.Type)
                {
                    appReward.Title = rewardModel.Title;
                    appReward.Description = rewardModel.Description;
                    appReward.Tag = rewardModel.Tag;
                    appReward.Resource.Type = resourceType;
                    appReward.Resource.Amount = GetAmountResource(reward);
                }
                else
                {
                    appReward.Resource.Type = resourceType;
                    appReward.Resource.Amount = GetAmountResource(reward);
                    ApplySocialDescriptionByType(appReward);
                }
            }
            return appReward;
        }

        /// <summary>
        /// Sets fixed title, description and tag keys for each reward type this method lists. A
        /// type without a case, such as None, leaves all three fields as they were, which are null
        /// for a newly created reward.
        /// </summary>
        private void ApplySocialDescriptionByType(Reward reward)
        {
            switch (reward.Resource.Type)
            {
                case VirtualResourceType.PowerupRemoveOne:
                    reward.Title = "rwp_db_subtitle2";
                    reward.Description = "rwp_db_desc2";
                    reward.Tag = "reward_powerup_remove_one";
                    break;
                case VirtualResourceType.PowerupRemoveLine:
                    reward.Title = "rwp_db_subtitle3";
                    reward.Description = "rwp_db_desc3";
                    reward.Tag = "reward_powerup_remove_line";
                    break;
                case VirtualResourceType.PowerupSwapTwo:
                    reward.Title = "rwp_db_subtitle4";
                    reward.Description = "rwp_db_desc4";
                    reward.Tag = "reward_powerup_swap_two";
                    break;
                case VirtualResourceType.PowerupRemove3Area3x3:
                    reward.Title = "rwp_db_subtitle5";
                    reward.Description = "rwp_db_desc5";
                    reward.Tag = "reward_powerup_remove_3area3x3";
                    break;
                case VirtualResourceType.PowerupShuffle:
                    reward.Title = "rwp_db_subtitle6";
                    reward.Description = "rwp_db_desc6";
                    reward.Tag = "reward_powerup_shuffle";
                    break;
                case VirtualResourceType.Lifes:
                    reward.Title = "gpr_subtitle";
                    reward.Description = "gpr_desc";
                    reward.Tag = "purchase_lives";
                    break;
                case VirtualResourceType.Coins:
                    reward.Title = "tl_fc_title";
                    reward.Description = "tl_fc_desc";
                    reward.Tag = "reward_coins";
                    break;
            }
        }

        /// <summary>
        /// Picks the type by priority: gold, then life, then power-ups. Example: `gold` 10 and
        /// `life` 2 gives Coins. If every count is zero or less, the result is None.
        /// </summary>
        private VirtualResourceType GetResourceType(SocialReward reward)
        {
            if (reward.gold > 0)
            {
                return VirtualResourceType.Coins;
            }
            else if (reward.life > 0)
            {
                return VirtualResourceType.Lifes;
            }
            else if (reward.powerup_count > 0)
            {
                // The power-up kind comes from `powerup_id` through the shared converter.
                return DomainTypeConverter.GetResourcePowerUpTypeById(reward.powerup_id);
            }
            return VirtualResourceType.None;
        }

        /// <summary>
        /// Uses the same priority as `GetResourceType`, so the amount always belongs to the chosen
        /// type. When all counts are zero the result is `powerup_count`, which is then zero or
        /// less.
        /// </summary>
        private int GetAmountResource(SocialReward reward)
        {
            if (reward.gold > 0)
            {
                return reward.gold;
            }
            else if (reward.life > 0)
            {
                return reward.life;
            }
            else
            {
                return reward.powerup_count;
            }
        }

        /// <summary>
        /// Applies every server item whose `id` equals the friend's `FriendshipId`. If several
        /// match, the last one wins.
        /// </summary>
        private void SocialFriendsUpdateFriendState(long timeFromServer, Friend friend, FriendItem[] friends)
        {
            for (int i = 0; i < friends.Length; i++)
            {
                FriendItem friendItem = friends[i];
                if (friendItem.id == friend.FriendshipId)
                {
                    SocialFriendsUpdateFriendState(timeFromServer, friend, friendItem);
                }
            }
        }

        /// <summary>
        /// Copies the gift and invite counters and timestamps, then turns each server-side cooldown
        /// into an end time on the local clock. The remaining time equals the cooldown minus
        /// (server now minus the last action). If that is positive, the end time is the local
        /// current time plus the remaining time. Otherwise it is 0, meaning no cooldown. It uses
        /// the cooldown lengths that `SynchonizationServerViberId` last wrote into
        /// `ConstantStatic`.
        /// </summary>
        private void SocialFriendsUpdateFriendState(long timeFromServer, Friend friend, FriendItem friendItem)
        {
            timeFromServer = _appInject.TimeLifeController.UnixTimeStampConvert(timeFromServer);

            friend.GiftCount = friendItem.gift_count;
            friend.GiftTimestamp = _appInject.TimeLifeController.UnixTimeStampConvert(friendItem.gift_timestamp);
            friend.InviteCount = friendItem.invite_count;
            friend.InviteTimestamp = _appInject.TimeLifeController.UnixTimeStampConvert(friendItem.invite_timestamp);

            // Example: a gift cooldown of 3600, server time 10000 and a last gift at 9000 give a
            // diff of 1000 and a remaining time of 2600. So `GiftTimestampClient` becomes local
            // now plus 2600. A gift at 5000 gives a diff of 5000, nothing remains, and the value
            // is 0.
            long diff = timeFromServer - friend.GiftTimestamp;
            if (ConstantStatic.SocialGiftTimeStamp - diff > 0)
            {
                friend.GiftTimestampClient = _appInject.TimeLifeController.GetCurrentTime() + (ConstantStatic.SocialGiftTimeStamp - diff);
            }
            else
            {
                friend.GiftTimestampClient = 0;
            }

            // The invite cooldown follows the same rule, using the invite timestamp and the invite
            // cooldown length.
            diff = timeFromServer - friend.InviteTimestamp;
            if (ConstantStatic.SocialInviteTimeStamp - diff > 0)
            {
                friend.IntiteTimestampClient = _appInject.TimeLifeController.GetCurrentTime() + (ConstantStatic.SocialInviteTimeStamp - diff);
            }
            else
            {
                friend.IntiteTimestampClient = 0;
            }
        }

        /// <summary>
        /// Принятие подарка
        /// </summary>
        /// <param name="socialGiftId"></param>
        /// <param name="onCompleted"></param>
        /// <param name="onFail"></param>
        public void SocialAcceptGift(int socialGiftId, Action<Gift[]> onCompleted, Action<int> onFail)
        {
            // Accepts a gift. When connected, the server result updates resources and builds the
            // gift list. When offline, or when the server answers with error code 1, the gift's
            // reward is granted from local data and the callback gets null. Any other error code
            // goes to `onFail` as it is.
            DebugLog("SocialAcceptGift");
            if (_appInject.ConnectionModel.IsConnected)
            {
                _appInject.NetworkService.SocialGiftAccept(
                    _userId,
                    socialGiftId,
                    delegate(SocialCommonResponse response)
                    {
                        _appInject.PlayerCommands.SetGameResources(response.timestamp, response.user_model);

                        Gift[] giftsConverter = null;
                        // No gifts in the response gives null, not an empty array.
                        if (response.social_gifts != null && response.social_gifts.Length > 0)
                        {
                            giftsConverter = new Gift[response.social_gifts.Length];
                            for (int i = 0; i < response.social_gifts.Length; i++)
                            {
                                SocialGift appGift = response.social_gifts[i];
                                // The sender is looked up by Viber id and may be null if not in
                                // the friend list. Every gift gets the same catalog reward, the
                                // one for the `GiftFromFriend` action.
                                var gift = new Gift
                                {
                                    Id = appGift.id + string.Empty,
                                    Friend = _appInject.FriendModel.GetFriend(appGift.sender_user_model.viber_id),
                                    Reward = _appInject.RewardModel.GetRewardByActionType(RewardForActionType.GiftFromFriend)
                                };

                                giftsConverter[i] = gift;
                            }
                        }

                        if (onCompleted != null)
                        {
                            onCompleted.Invoke(giftsConverter);
                        }
                    },
                    delegate(int erroCode)
                    {
                        if (erroCode == 1)
                        {
                            // The server's rejection with code 1 takes the same path as being
                            // offline: the reward is granted locally.
                            AccessOffLineGift(socialGiftId + string.Empty);
                            if (onCompleted != null)
                            {
                                onCompleted(null);
                            }
                        }
                        else if (onFail != null)
                        {
                            onFail(erroCode);
                        }
                    });
            }
            else
            {
                AccessOffLineGift(socialGiftId + string.Empty);
                if (onCompleted != null)
                {
                    onCompleted(null);
                }
            }
        }

        /// <summary>
        /// Finds the gift among the locally loaded gifts by its string id and adds its reward
        /// resource to the player. The gift itself stays in the gifts model.
        /// </summary>
        private void AccessOffLineGift(string giftId)
        {
            Gift gift = _appInject.GiftsModel.GetGiftById(giftId);
            _appInject.PlayerCommands.AddVirtualResource(gift.Reward.Resource);
        }

        /// <summary>
        /// Подтверждение награды, полученной от социальной модели
        /// </summary>
        /// <param name="socialRewardId"></param>
        /// <param name="onCompleted"></param>
        /// <param name="onFail"></param>
        public void SocialRewardClaim(int socialRewardId, Action<List<Reward>> onCompleted, Action onFail)
        {
            // Claims a social reward. The response's user model and power-ups replace the local
            // values. Each returned social reward is matched to the catalog by `social_reward_id`,
            // and entries with no match are skipped. No rewards in the response gives null. If
            // none match, the list is empty.
            DebugLog("SocialRewardClaim");
            _appInject.NetworkService.SocialRewardClaim(_userId, socialRewardId,
                delegate(SocialCommonResponse response)
                {
                    _appInject.PlayerCommands.SetGameResources(response.timestamp, response.user_model);
                    _appInject.PlayerCommands.SetPowerUpsLite(response.user_powerups);

                    List<Reward> rewardsConverter = null;
                    if (response.social_rewards != null && response.social_rewards.Length > 0)
                    {
                        rewardsConverter = new List<Reward>();
                        for (int i = 0; i < response.social_rewards.Length; i++)
                        {
                            Reward reward = _appInject.RewardModel.GetRewardByID(response.social_rewards[i].social_reward_id);
                            if (reward != null)
                            {
                                rewardsConverter.Add(reward);
                            }
                        }
                    }

                    if (onCompleted != null)
                    {
                        onCompleted(rewardsConverter);
                    }
                },
                delegate(int errorCode)
                {
                    if (onFail != null)
                    {
                        onFail();
                    }
                });
        }

        /// <summary>
        /// Loads the player's pending gifts from the server into the player data. On failure, the
        /// error code is logged only when an `onFail` callback is given.
        /// </summary>
        public void GetSocialGiftList(System.Action onCompleted, Action onFail)
        {
            _appInject.NetworkService.GetSocialGiftList(_userId,
                delegate(SocialGiftsResponse response)
                {
                    _appInject.PlayerCommands.LoadGifts(response.social_gifts);
                    if (onCompleted != null)
                    {
                        onCompleted();
                    }
                },
                delegate(int errorCode)
                {
                    if (onFail != null)
                    {
                        DebugLog("GetSocialGiftList error: " + errorCode);
                        onFail();
                    }
                });
        }

        /// <summary>
        /// Without Viber auth it completes at once. Otherwise it calls the two-callback overload
        /// through the injected `ServerCommands` instance, with the same callback for success and
        /// failure, so the caller goes on either way. `onComplete` is called directly, so it must
        /// not be null.
        /// </summary>
        public void GetSocialGiftList(System.Action onComplete)
        {
            if (!_appInject.ViberCommands.HasViberAuth())
            {
                onComplete();
                return;
            }
            _appInject.ServerCommands.GetSocialGiftList(onComplete, onComplete);

        }

        /// <summary>
        /// Локальное имя
        /// </summary>
        /// <param name="name"></param>
        /// <param name="onCompleted"></param>
        /// <param name="onFail"></param>
        public void SetUserName(string name, Action onCompleted, Action onFail)
        {
            // Sends the name with the current server id. `onCompleted` goes to the network service
            // as it is, while failures are reduced to a call with no code.
            DebugLog("SetUserName");
            _appInject.NetworkService.SetUserName(_userId, name,
                onCompleted,
                delegate(int erroCode)
                {
                    if (onFail != null)
                    {
                        onFail();
                    }
                });
        }

        #endregion

        #region Others

        /// <summary>
        /// Stores and persists the id from a registration response. Both registration paths call
        /// this before the country-code request that sends the id.
        /// </summary>
        private void ServerRegisterResponseProcessing(RegisterResponse response)
        {
            _description.UserId = response.user_id;
            SaveDescription();
        }
        #endregion

        #region LevelCommands

        /// <summary>
        /// Uses a power-up in a level. When connected, the server's user model and power-up counts
        /// replace local ones. If the request fails, `ConnectionModel` is checked again: if the
        /// connection has dropped in the meantime, the power-up is spent offline instead. If still
        /// connected, the call fails.
        /// </summary>
        public void LevelConsumePowerUp(int levelNumber, PowerUpType type, System.Action onCompleted, Action onFail)
        {
            if (_appInject.ConnectionModel.IsConnected)
            {
                _appInject.NetworkService.LevelConsumePowerUp(_userId, DomainTypeConverter.GetPowerUpIdByType(type), levelNumber,
                    delegate(PowerUpDataResponse response)
                    {
                        _appInject.PlayerCommands.SetGameResources(response.timestamp, response.user_model);

                        _appInject.PlayerCommands.SetPowerUpsLite(response.user_powerups);

                        if (onCompleted != null)
                        {
                            onCompleted.Invoke();
                        }
                    },
                    delegate(int errorCode)
                    {
                        if (_appInject.ConnectionModel.IsConnected)
                        {
                            if (onFail != null)
                            {
                                onFail();
                            }
                        }
                        else
                        {
                            LevelConsumePowerUpOffline(levelNumber, type, onCompleted, onFail);
                        }
                    });
            }
            else
            {
                LevelConsumePowerUpOffline(levelNumber, type, onCompleted, onFail);
            }
        }

        /// <summary>
        /// Spends the power-up from the local count. Only if that succeeds is the offline
        /// consumption recorded and the player saved. If the local spend fails, for example because
        /// none are left, `onFail` is called and nothing is recorded.
        /// </summary>
        private void LevelConsumePowerUpOffline(int levelNumber, PowerUpType type, System.Action onCompleted,
            Action onFail)
        {
            if (_appInject.PowerupsCommands.SpendPowerUp(type))
            {
                _appInject.OfflineService.ConsumePowerUp();
                _appInject.PlayerCommands.SaveLocalPlayer(true);
                if (onCompleted != null)
                    onCompleted.Invoke();
            }
            else if (onFail != null)
            {
                onFail.Invoke();
            }
            return;
        }

        #endregion LevelCommands

        #region StoreCommands

        /// <summary>
        /// Buys a product with coins. The coins are taken locally before any request, so a player
        /// without enough coins fails at once and no request is sent. Power-up products go through
        /// `PurchasePowerUp` and other products through `InternalPurchase`. Any server failure goes
        /// to `InternalPurchaseOffline`, which gives the coins back if still connected. When
        /// offline, the offline path runs directly.
        /// </summary>
        public void InternalPurchaseCommon(Purchase purchase, System.Action onCompleted, Action onFail)
        {
            var purchasePrice = purchase.Price;
            var product = purchase.Product;

            // The price is cast to int, so a price of 99.0 spends 99 coins, and a fractional part
            // is dropped towards zero.
            var isSpended = _appInject.CoinsCommands.SpendCoins((int) purchasePrice.Price);
            if (!isSpended)
            {
                if (onFail != null)
                {
                    onFail();
                }
                return;
            }

            if (_appInject.ConnectionModel.IsConnected)
            {
                if (IsPowerUpPurchase(product.Type))
                {
                    // On success the power-up counts come only from the server response. No local
                    // resource is added on this path.
                    PurchasePowerUp(ConvertPowerUpType(product.Type), onCompleted, delegate
                                                                                   {
                                                                                       InternalPurchaseOffline(purchase, onCompleted, onFail);
                                                                                   });
                }
                else
                {
                    InternalPurchase(product.Type, delegate
                                                   {
                                                       // For other products the server only syncs the user
                                                       // model, and the product's resource is added locally
                                                       // after the server confirms.
                                                       _appInject.PlayerCommands.AddVirtualResource(product.Resource);
                                                       if (onCompleted != null)
                                                       {
                                                           onCompleted();
                                                       }
                                                   }, delegate
                                                      {
                                                          InternalPurchaseOffline(purchase, onCompleted, onFail);
                                                      });
                }
            }
            else
            {
                InternalPurchaseOffline(purchase, onCompleted, onFail);
            }
        }

        private void InternalPurchaseOffline(Purchase purchase, System.Action onCompleted, Action onFail)
        {
            // The offline path only proceeds when there is no connection. While still connected it
            // gives back the coins InternalPurchaseCommon spent and reports failure.
            if (_appInject.ConnectionModel.IsConnected)
            {
                _appInject.CoinsCommands.AddCoins((int) purchase.Price.Price);
                if (onFail != null)
                {
                    onFail();
                }
                return;
            }

            // Reached only when offline, either directly or because the connection dropped before
            // a server failure was handled.
            var product = purchase.Product;
            // The coins were spent by InternalPurchaseCommon; the purchase is recorded with
            // OfflineService.
            _appInject.OfflineService.InternalPurchase();
            _appInject.PlayerCommands.AddVirtualResource(product.Resource);
            if (onCompleted != null)
            {
                onCompleted();
            }
        }

        /// <summary>
        /// True for exactly the five power-up types that `ConvertPowerUpType` maps. So the power-up
        /// path in `InternalPurchaseCommon` never gets `PowerUpType.None`.
        /// </summary>
        private bool IsPowerUpPurchase(VirtualResourceType type)
        {
            switch (type)
            {
                case VirtualResourceType.PowerupRemoveOne:
                case VirtualResourceType.PowerupRemoveLine:
                case VirtualResourceType.PowerupSwapTwo:
                case VirtualResourceType.PowerupRemove3Area3x3:
                case VirtualResourceType.PowerupShuffle:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps each of the five store power-up types to its power-up kind. Any other type gives
        /// None.
        /// </summary>
        private PowerUpType ConvertPowerUpType(VirtualResourceType type)
        {
            switch (type)
            {
                case VirtualResourceType.PowerupShuffle:
                    return PowerUpType.Shuffle;
                case VirtualResourceType.PowerupRemoveOne:
                    return PowerUpType.RemoveOne;
                case VirtualResourceType.PowerupRemoveLine:
                    return PowerUpType.RemoveLine;
                case VirtualResourceType.PowerupSwapTwo:
                    return PowerUpType.SwapTwo;
                case VirtualResourceType.PowerupRemove3Area3x3:
                    return PowerUpType.Remove3Area3x3;
                default:
                    return PowerUpType.None;
            }
        }

        /// <summary>
        /// Sends the server's power-up id for the kind. On success it applies the user model and
        /// replaces the power-up counts with the server's. The `WithSignal` variant is used here,
        /// unlike `LevelConsumePowerUp`.
        /// </summary>
        private void PurchasePowerUp(PowerUpType type, System.Action onCompleted, Action onFail)
        {
            _appInject.NetworkService.PurchasePowerUp(_userId, DomainTypeConverter.GetPowerUpIdByType(type),
                delegate(PowerUpDataResponse response)
                {
                    _appInject.PlayerCommands.SetGameResources(response.timestamp, response.user_model);
                    _appInject.PlayerCommands.SetPowerUpsLiteWithSignal(response.user_powerups);

                    if (onCompleted != null)
                    {
                        onCompleted.Invoke();
                    }
                },
                delegate(int errorCode)
                {
                    if (onFail != null)
                    {
                        onFail();
                    }
                });
        }

        /// <summary>
        /// Sends the resource type and applies only the user model from the response. The caller
        /// adds the purchased resource itself.
        /// </summary>
        private void InternalPurchase(VirtualResourceType resourceType, System.Action onCompleted, Action onFail)
        {
            _appInject.NetworkService.InternalPurchase(_userId, resourceType,
                delegate(InternalPurchaseResponse response)
                {
                    _appInject.PlayerCommands.SetGameResources(response.timestamp, response.user_model);

                    if (onCompleted != null)
                    {
                        onCompleted.Invoke();
                    }
                },
                delegate(int errorCode)
                {
                    if (onFail != null)
                    {
                        onFail();
                    }
                });
        }

        #endregion StoreCommands

        #region Cheat commands

        /// <summary>
        /// Test command that sets the coin amount on the server and applies the returned user
        /// model. Errors are passed on as raw codes.
        /// </summary>
        public void Cheat_SetCoins(int coinsAmount, System.Action onCompleted, Action<int> onFail)
        {
            _appInject.NetworkService.Cheat_SetCoins(_userId, coinsAmount, delegate(CheatResourceResponse response)
            {
                _appInject.PlayerCommands.SetGameResources(response.timestamp, response.user_model);

                if (onCompleted != null)
                {
                    onCompleted.Invoke();
                }
            }, delegate(int errorCode)
            {
                if (onFail != null)
                {
                    onFail(errorCode);
                }
            });
        }

        /// <summary>
        /// Like `Cheat_SetCoins`, but for lives.
        /// </summary>
        public void Cheat_SetLifes(int lifesAmount, System.Action onCompleted, Action<int> onFail)
        {
            _appInject.NetworkService.Cheat_SetLifes(_userId, lifesAmount, delegate(CheatResourceResponse response)
            {
                _appInject.PlayerCommands.SetGameResources(response.timestamp, response.user_model);

                if (onCompleted != null)
                {
                    onCompleted.Invoke();
                }
            }, delegate(int errorCode)
            {
                if (onFail != null)
                {
                    onFail(errorCode);
                }
            });
        }

        /// <summary>
        /// Sets the social experience, level and sub-level on the server, then applies the returned
        /// user model.
        /// </summary>
        public void Cheat_SetSocialStats(int socialExp, int socialLevel, int socialSubLevel, System.Action onCompleted, Action<int> onFail)
        {
            _appInject.NetworkService.Cheat_SetSocialStats(_userId, socialExp, socialLevel, socialSubLevel, delegate(CheatResourceResponse response)
            {
                _appInject.PlayerCommands.SetGameResources(response.timestamp, response.user_model);

                if (onCompleted != null)
                {
                    onCompleted.Invoke();
                }
            }, delegate(int errorCode)
            {
                if (onFail != null)
                {
                    onFail(errorCode);
                }
            });
        }

        /// <summary>
        /// Each level item is stamped with the current server id as a string before sending. The
        /// array is changed in place. On success all local level results are deleted and the last
        /// unlocked level is reset to 1. Then level, tutorial and power-up progress are applied
        /// from the response.
        /// </summary>
        public void Cheat_SetLevelsProgress(LevelItem[] levels, System.Action onCompleted, Action<int> onFail)
        {
            for (int i = 0, count = levels.Length; i < count; i++)
            {
                levels[i].user_id = _userId + string.Empty;
            }
            _appInject.NetworkService.Cheat_SetLevelsProgress(_userId, levels,
              delegate(LevelsProgressResponse response)
              {
                  _appInject.SQLGameService.DeleteAllLevelResults();

                  _appInject.PlayerModel.CurrentPlayer.LastUnlockedLevel = 1;
                  _appInject.PlayerCommands.SetLevelProgress(response.user_levels);
                  _appInject.PlayerCommands.SetTutorialProgress(response.user_tutorial);
                  _appInject.PlayerCommands.SetPowerUps(response.user_powerups);

                  if (onCompleted != null)
                  {
                      onCompleted.Invoke();
                  }
              }, delegate(int errorCode)
              {
                  if (onFail != null)
                  {
                      onFail(errorCode);
                  }
              });
        }

        public void Cheat_SetPowerups(PowerUp[] powerUps, System.Action onCompleted, Action<int> onFail)
        {
            // Builds one request item per power-up, with ids numbered 1 to n in array order and
            // the server power-up id for each kind.
            var powerUpRequestModels = new UserPowerUpItem[powerUps.Length];
            for (int i = 0; i < powerUps.Length; i++)
            {
                powerUpRequestModels[i] = new UserPowerUpItem
                    {
                        id = (i + 1),
                        powerup_id = Helpers.DomainTypeConverter.GetPowerUpIdByType(powerUps[i].Type),
                        count = powerUps[i].Amount,
                        user_id = _userId
                    };
            }
            _appInject.NetworkService.Cheat_SetPowerups(_userId, powerUpRequestModels, delegate(PowerUpDataResponse response)
            {
                _appInject.PlayerCommands.SetPowerUpsLiteWithSignal(response.user_powerups);

                if (onCompleted != null)
                {
                    onCompleted.Invoke();
                }
            }, delegate(int errorCode)
            {
                if (onFail != null)
                {
                    onFail(errorCode);
                }
            });
        }

        /// <summary>
        /// Clears all local progress first and resets the last unlocked level to 1, then applies
        /// the server's fresh game state: levels, tutorials, resources and power-ups.
        /// </summary>
        public void Cheat_ResetProgress(System.Action onCompleted, Action<int> onFail)
        {
            _appInject.NetworkService.Cheat_ResetProgress(_userId, delegate(ResetProgressResponse response)
            {
                _appInject.PlayerCommands.ResetAllPlayerProgress();

                _appInject.PlayerModel.CurrentPlayer.LastUnlockedLevel = 1;
                _appInject.PlayerCommands.SetLevelProgress(response.gamestate.user_level);
                _appInject.PlayerCommands.SetTutorialProgress(response.gamestate.user_tutorial);
                _appInject.PlayerCommands.SetGameResources(response.timestamp, response.gamestate.user_model);
                _appInject.PlayerCommands.SetPowerUps(response.gamestate.user_powerup);

                if (onCompleted != null)
                {
                    onCompleted();
                }
            }, delegate(int errorCode)
            {
                if (onFail != null)
                {
                    onFail(errorCode);
                }
            });
        }

        #endregion Cheat commands

        #region RateUs

        /// <summary>
        /// Both callbacks are optional. On success the returned user model is applied, since the
        /// server may change resources in reply.
        /// </summary>
        public void SetRateUs(RateUsChoice rateUsChoice, System.Action onComplete = null, Action onFail = null)
        {
            _appInject.NetworkService.SetRateUs(_userId, rateUsChoice, delegate(SetRateUsResponse response)
              {
                  _appInject.PlayerCommands.SetGameResources(response.timestamp, response.user_model);

                  if (onComplete != null)
                  {
                      onComplete();
                  }
              }, delegate(int errorCode)
              {
                  if (onFail != null)
                  {
                      onFail();
                  }
              });
        }

        #endregion

        #region CheckLevel

        /// <summary>
        /// Only success or failure reaches the caller. The response content is not used.
        /// </summary>
        public void CheckLevel(int levelNumber,
                               System.Action onComplete = null, Action onFail = null)
        {
            _appInject.NetworkService
                .CheckLevel(_userId, levelNumber, delegate(LevelCheckResponse response)
                                {
                                    if (onComplete != null)
                                    {
                                        onComplete();
                                    }
                                }, delegate(int errorCode)
                                   {
                                       if (onFail != null)
                                       {
                                           onFail();
                                       }
                                   });
        }

        #endregion

        #region GetCountryCode

        /// <summary>
        /// The last step of both registration flows. It stores the server's country code on the
        /// current player before completing.
        /// </summary>
        private void GetCountryCodeRequest(Action onCompleted, Action<AppErrorStatus> onFail)
        {
            _appInject.NetworkService.GetCountryCode(_userId,
                delegate(GeoResponse response)
                {
                    _appInject.PlayerModel.CurrentPlayer.CountryCode = response.country_code;
                    if (onCompleted != null)
                    {
                        onCompleted.Invoke();
                    }
                },
                delegate(int errorCode)
                {
                    if (onFail != null)
                    {
                        onFail(AppError.GetServerErrorStatus(errorCode));
                    }
                });
        }

        #endregion

        #region Records

        /// <summary>
        /// The three wrappers differ only in the completion state sent: goal reached, no more
        /// moves, or level left.
        /// </summary>
        public void LevelWinRecords(Level level, Action<LevelItem[]> onCompleted, Action<int> onFail)
        {
            SendLevelRecord(ConstantStatic.LevelCompletionStatGoalReached, level, onCompleted, onFail);
        }

        public void LevelLoseRecords(Level level, Action<LevelItem[]> onCompleted, Action<int> onFail)
        {
            SendLevelRecord(ConstantStatic.LevelCompletionStateNoMoreMoves, level, onCompleted, onFail);
        }

        public void LevelLeavedRecords(Level level, Action<LevelItem[]> onCompleted, Action<int> onFail)
        {
            SendLevelRecord(ConstantStatic.LevelCompletionStateLevelLeaved, level, onCompleted, onFail);
        }

        /// <summary>
        /// Sends a level result. Stars and score are set only when the level has a result;
        /// otherwise they keep their defaults. When offline, or if the connection drops before a
        /// failure is handled, the arguments are saved with `OfflineService`, and `onCompleted`
        /// gets null instead of the server's level items.
        /// </summary>
        public void SendLevelRecord(int state, Level level, Action<LevelItem[]> onCompleted, Action<int> onFail)
        {
            LevelArgs args = new LevelArgs()
            {
                CompletionState = state,
                UserId = _userId,
                Levelid = level.Number
            };

            if (level.Result != null)
            {
                args.Stars = level.AmountStars;
                args.Score = level.Scores;
            }

            // Before the level record is sent, every pending player reward is claimed except the
            // hard tutorial one. These claims pass no callbacks, so their results are not awaited;
            // a copy is walked, as an offline claim takes its reward off the list at once.
            var rewards = new List<Reward>(_appInject.RewardModel.PlayerRewardsList);
            if (rewards.Count > 0)
            {
                for (int i = 0; i < rewards.Count; i++)
                {
                    // Если не пытаемся забрать награду за хард туториал
                    if (rewards[i].RewardForAction != RewardForActionType.CompletedHardTutorial)
                    {
                        TutorialReceiveReward(rewards[i].Id, null, null);
                    }
                }
            }
            
            if (_appInject.ConnectionModel.IsConnected)
            {
                _appInject.NetworkService.LevelRecord(args,
                    delegate(LevelRecordResponse response)
                    {
                        _appInject.PlayerCommands.SetGameResources(response.timestamp, response.user_model);
                        
                        if (onCompleted != null)
                        {
                            onCompleted.Invoke(response.user_level);
                        }
                    },
                    delegate(int errorCode)
                    {
                        // Connection is checked again after the failure. A server-side error while
                        // still connected goes to `onFail`, while a dropped connection saves the
                        // result offline.
                        if (_appInject.ConnectionModel.IsConnected)
                        {
                            if (onFail != null)
                            {
                                onFail(errorCode);
                            }
                        }
                        else
                        {
                            _appInject.OfflineService.SaveLevelResult(args);
                            if (onCompleted != null)
                            {
                                onCompleted(null);
                            }
                        }
                    });
            }
            else
            {
                _appInject.OfflineService.SaveLevelResult(args);
                if (onCompleted != null)
                {
                    onCompleted(null);
                }
            }
        }

        #endregion

        #region Tutorial

        /// <summary>
        /// Records a completed tutorial. A null tutorial fails at once. Offline, or after a failed
        /// request, it goes to the offline path. Power-up tutorials also send the power-up id and
        /// `GetDiffAmountWithMax` for that kind. Each tutorial reward returned is added to
        /// `PlayerRewardsList` as a pending reward, to be claimed later by `SendLevelRecord` or
        /// `TutorialReceiveReward`.
        /// </summary>
        public void TutorialCompletedRecord(TutorialLevel tutorial, System.Action onCompleted, Action onFail)
        {
            if (tutorial == null)
            {
                if (onFail != null)
                {
                    onFail();
                }
                return;
            }

            if (!_appInject.ConnectionModel.IsConnected)
            {
                TutorialCompletedRecordOffline(tutorial, onCompleted, onFail);
                return;
            }

            var args = new TutorialArgs
            {
                UserId = _userId,
                TutorialId = tutorial.Id,
                CompletionState = ConstantStatic.TutorialCompletionStateCompleted
            };
            if (tutorial.Type == TutorialLevelType.Powerup)
            {
                // The cast depends on the tutorial type being `Powerup` only for
                // `TutorialPowerupLevel` instances.
                TutorialPowerupLevel powerup = (TutorialPowerupLevel)tutorial;
                args.PowerUpId = DomainTypeConverter.GetPowerUpIdByType(powerup.PowerUpType);
                args.PowerUpCount = _appInject.PowerUpModel.GetDiffAmountWithMax(powerup.PowerUpType);
            }

            _appInject.NetworkService.TutorialRecord(args,
                delegate(TutorialResponse response)
                {
                    if (response.user_tutorial_rewards != null)
                    {
                        var rewards = new List<Reward>();
                        for (int i = 0; i < response.user_tutorial_rewards.Length; i++)
                        {
                            TutorialReward tutorialReward = response.user_tutorial_rewards[i];
                            TutorialLevel tutorialModel = _appInject.TutorialModel.GetTutorialById(tutorialReward.tutorial_id);
                            var rewardModel = tutorialModel.Reward;
                            if (rewardModel != null)
                            {
                                // The catalog reward's id is overwritten with the server's reward
                                // id, and the pending entry gets a copy of the reward.
                                rewardModel.Id = tutorialReward.id;

                                var rewardResponse = new Reward();
                                rewardResponse.Id = rewardModel.Id;
                                rewardResponse.Resource = new VirtualResource();
                                rewardResponse.Resource.Type = rewardModel.Resource.Type;
                                rewardResponse.Resource.Amount = rewardModel.Resource.Amount;
                                rewardResponse.Tag = rewardModel.Tag;
                                rewardResponse.RewardForAction = rewardModel.RewardForAction;
                                rewardResponse.Title = rewardModel.Title;
                                rewardResponse.Description = rewardModel.Description;

                                rewards.Add(tutorialModel.Reward);
                                _appInject.RewardModel.PlayerRewardsList.Add(rewardResponse);
                            }
                        }
                        // When the server returned rewards but none had a catalog reward, the
                        // first one is claimed at once. Completion then waits for that claim, and
                        // the `return` stops the callback from running twice.
                        if (rewards.Count == 0 && response.user_tutorial_rewards.Length > 0)
                        {
                            TutorialReceiveReward(response.user_tutorial_rewards[0].id,
                                delegate
                                {
                                    if (onCompleted != null)
                                    {
                                        onCompleted();
                                    }
                                },
                                onFail);
                            return;
                        }
                    }
                    if (onCompleted != null)
                    {
                        onCompleted();
                    }
                },
                delegate
                {
                    TutorialCompletedRecordOffline(tutorial, onCompleted, onFail);
                });
        }

        /// <summary>
        /// Connection is checked again here, so a request that failed while still connected fails
        /// instead of being stored. Offline, it builds the same arguments as the online path and
        /// saves them with `OfflineService`.
        /// </summary>
        private void TutorialCompletedRecordOffline(TutorialLevel tutorial, System.Action onCompleted, Action onFail)
        {
            if (_appInject.ConnectionModel.IsConnected)
            {
                if (onFail != null)
                {
                    onFail();
                }
                return;
            }

            var args = new TutorialArgs
                           {
                               UserId = _userId,
                               TutorialId = tutorial.Id,
                               CompletionState = ConstantStatic.TutorialCompletionStateCompleted
                           };
            if (tutorial.Type == TutorialLevelType.Powerup)
            {
                TutorialPowerupLevel powerup = (TutorialPowerupLevel)tutorial;
                args.PowerUpId = DomainTypeConverter.GetPowerUpIdByType(powerup.PowerUpType);
                args.PowerUpCount = _appInject.PowerUpModel.GetDiffAmountWithMax(powerup.PowerUpType);
            }

            _appInject.OfflineService.TutorialRecord(args);

            if (onCompleted != null)
            {
                onCompleted();
            }
        }

        /// <summary>
        /// Claims a pending reward by id. When connected, the server grants it, the local pending
        /// entry is removed if present, and the returned resources and power-ups are applied. A
        /// server failure carries no code and leaves the pending entry in place.
        /// </summary>
        public void TutorialReceiveReward(int rewardId, System.Action onCompleted, Action onFail)
        {
            if (_appInject.ConnectionModel.IsConnected)
            {
                _appInject.NetworkService.TutorialReward(_userId, rewardId,
                    delegate(TutorialResponse response)
                    {
                        var rewardRemove = _appInject.RewardModel.GetPlayerRewardById(rewardId);
                        if (rewardRemove != null)
                        {
                            _appInject.RewardModel.RemovePlayerReward(rewardRemove);
                        }
                        _appInject.PlayerCommands.SetGameResources(response.timestamp, response.user_model);
                        _appInject.PlayerCommands.SetPowerUps(response.user_powerup);

                        if (onCompleted != null)
                        {
                            onCompleted();
                        }
                    },
                    delegate
                    {
                        if (onFail != null)
                        {
                            onFail();
                        }
                    });
            }
            else
            {
                // Offline, the reward is granted from the local pending list and taken off it. An
                // unknown id fails.
                var reward = _appInject.RewardModel.GetPlayerRewardById(rewardId);
                if (reward != null)
                {
                    _appInject.PlayerCommands.AddVirtualResource(reward.Resource);
                    _appInject.RewardModel.RemovePlayerReward(reward);
                    if (onCompleted != null)
                    {
                        onCompleted();
                    }
                }
                else if (onFail != null)
                {
                    onFail();
                }
            }
        }

        #endregion

        #region PingServer

        public void PingServer(Action<long> onCompleted, Action<int> onFail)
        {
            // When no user id is stored, -1 is sent instead of 0. The network service's result
            // goes straight to `onCompleted`.
            var userId = _userId == 0 ? -1 : _userId;
            _appInject.NetworkService.Ping(userId, onCompleted,
                delegate(int errorCode)
                    {
                        if (onFail != null)
                        {
                            onFail(errorCode);
                        }
                    });
        }

        #endregion

        #region Synchronization

        /// <summary>
        /// Merges the server's friend items into local friends matched by Viber id, and returns the
        /// ids of local friends still without a server id. It first recomputes the gift and invite
        /// cooldown lengths into `ConstantStatic`, which `SocialFriendsUpdateFriendState` also
        /// reads, even when `friends` is null. Server entries with no local friend are skipped.
        /// </summary>
        private string[] SynchonizationServerViberId(long timeFromServer, FriendItem[] friends)
        {
            timeFromServer = _appInject.TimeLifeController.UnixTimeStampConvert(timeFromServer);

            ConstantStatic.SocialGiftTimeStamp = _appInject.TimeLifeController.GetLongTime(ConstantStatic.SocialGiftCooldown);
            ConstantStatic.SocialInviteTimeStamp = _appInject.TimeLifeController.GetLongTime(ConstantStatic.SocialInviteCooldown);

            if (friends != null)
            {
                for (int i = 0; i < friends.Length; i++)
                {
                    var friendCheked = _appInject.FriendModel.GetFriend(friends[i].friend_viber_id);

                    if (friendCheked == null)
                        continue;

                    // These fields link the local friend to the server. `SocialInvite` and
                    // `SocialSendGift` need `FriendshipId`, and the friend-progress lookups use
                    // `UserId` as a string.
                    friendCheked.FriendshipId = friends[i].id;
                    friendCheked.UserId = friends[i].friend_user_id + string.Empty;
                    friendCheked.GiftCount = friends[i].gift_count;
                    friendCheked.GiftTimestamp = _appInject.TimeLifeController.UnixTimeStampConvert(friends[i].gift_timestamp);
                    friendCheked.InviteCount = friends[i].invite_count;
                    friendCheked.InviteTimestamp = _appInject.TimeLifeController.UnixTimeStampConvert(friends[i].invite_timestamp);

                    // Same cooldown rule as in `SocialFriendsUpdateFriendState`: any remaining
                    // server-side cooldown becomes an end time on the local clock, and 0 means
                    // none.
                    long diff = timeFromServer - friendCheked.GiftTimestamp;
                    if (ConstantStatic.SocialGiftTimeStamp - diff > 0)
                    {
                        friendCheked.GiftTimestampClient = _appInject.TimeLifeController.GetCurrentTime() + (ConstantStatic.SocialGiftTimeStamp - diff);
                    }
                    else
                    {
                        friendCheked.GiftTimestampClient = 0;
                    }

                    diff = timeFromServer - friendCheked.InviteTimestamp;
                    if (ConstantStatic.SocialInviteTimeStamp - diff > 0)
                    {
                        friendCheked.IntiteTimestampClient = _appInject.TimeLifeController.GetCurrentTime() + (ConstantStatic.SocialInviteTimeStamp - diff);
                    }
                    else
                    {
                        friendCheked.IntiteTimestampClient = 0;
                    }
                }
            }

            // `LoginAsViberRequest` passes this result to `RegisterSocialFriends`.
            return _appInject.FriendModel.GetFriendsIdWithouServerId();
        }
        #endregion

        #region WaitingPanel

        /// <summary>
        /// Arms the one-shot countdown. Calling it again while armed restarts it from the full
        /// value.
        /// </summary>
        public void StartTimeWait()
        {
            _timeForCheckState = MaxTimeForCheckState;
            _checkState = true;
        }

        /// <summary>
        /// Checks for expiry before subtracting, so the callback fires one call after the value
        /// reaches zero or below. Example with `delta` 0.4: 1.0 drops to 0.6, then 0.2, then -0.2.
        /// The fourth call sees -0.2, disarms and fires `CallbackWaitOut`.
        /// </summary>
        public void UpdateTimeWait(float delta)
        {
            if (_checkState)
            {
                if (_pauseCheckState)
                {
                    return;
                }

                if (_timeForCheckState <= 0 )
                {
                    DebugLog("Send Callback");
                    _checkState = false;
                    if (CallbackWaitOut != null)
                    {
                        CallbackWaitOut();
                    }
                }

                // The subtraction still runs on the call that fires. That has no effect, since the
                // countdown is already disarmed.
                _timeForCheckState -= delta;
            }
        }

        /// <summary>
        /// Disarms without firing the callback. The remaining time is left as it is, and
        /// `StartTimeWait` resets it.
        /// </summary>
        public void StopTimeWait()
        {
            DebugLog("Stop timer wait");
            _checkState = false;
        }
        #endregion
    }
}
