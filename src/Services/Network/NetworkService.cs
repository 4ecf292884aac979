/*
 * Sends commands to a game server as form posts and hands typed results back through callbacks.
 * Each public method builds a WWWForm whose cmd_id names a server command, adds either the
 * configured security_key or the session auth_key, and starts SendRequest as a coroutine.
 * SendRequest posts the form to RequestURL and waits frame by frame. It sends transport failures
 * and bodies with an error status to onFail, and passes any other body to the caller's lambda,
 * which deserializes the JSON with Newtonsoft and calls onCompleted. Initialize must run first,
 * and the login methods store the auth_key that the per-user commands send afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Common.Utils;
using Modules.App.Data.RateUs;
using Modules.App.Data.Resources;
using Modules.App.Data.Settings.Configuration.Server;
using Modules.App.Extensions;
using Modules.App.Helpers;
using Modules.App.Services.Network.Data;
using Modules.App.Services.Network.Response;
using Modules.App.Services.SQLite.Wrap;
using Newtonsoft.Json;
using UnityEngine;

namespace Modules.App.Services.Network
{
    /// <summary>
    /// Holds one server configuration and one session key, shared by every call made on this
    /// instance. Each call starts its own coroutine, so two requests issued in the same frame run
    /// side by side, and their callbacks fire in whatever order the responses finish.
    /// </summary>
    public class NetworkService : Base.MonoServiceBase
    {
        /// <summary>
        /// Sentinel used until a login response supplies a real key. HasAuthkey treats only this
        /// exact text as having no key, and any per-user command sent before a login posts this
        /// text as its auth_key.
        /// </summary>
        private const string DefaultAuthKey = "empty";
        /// <summary>
        /// Set only by Initialize(ServerConfiguration). Every request reads RequestURL from it, and
        /// the unauthenticated commands also read SecurityKey, so any call made before Initialize
        /// throws NullReferenceException.
        /// </summary>
        private ServerConfiguration _serverConfiguration;
        /// <summary>
        /// Session key posted as auth_key by the per-user commands. Initialize sets it to
        /// DefaultAuthKey, and each successful Login, LoginAndroid, LoginIos or LoginViber response
        /// overwrites it with that response's auth_key.
        /// </summary>
        private string _authKey;
        /// <summary>
        /// Cached local IPv4 address as text, filled lazily by CheckLocalIPAddress. The value
        /// "None" marks a finished lookup that found no address.
        /// </summary>
        private string _ipAddress;

        public NetworkService()
        {
        }

        /// <summary>
        /// Reads through to the configuration on every access, so it reflects the object Initialize
        /// last received and throws before Initialize has run.
        /// </summary>
        public string RequestURL => _serverConfiguration.RequestURL;

        private void DebugLog(string log)
        {
            DebugUtils.Log(log, DebugGroup.Server);
        }

        /// <summary>
        /// Must be called before any request. It also resets the session key to DefaultAuthKey, so
        /// re-initializing with another configuration discards a key stored by an earlier login.
        /// The parameterless Initialize runs only after both fields are set.
        /// </summary>
        public void Initialize(ServerConfiguration serverConfiguration)
        {
            _serverConfiguration = serverConfiguration;
            _authKey = DefaultAuthKey;

            Initialize();
        }

        /// <summary>
        /// Отправляет на сервер информацию о текущей версии статики приложения
        /// </summary>
        public void GreetingServer(SqlDescription desc, Action onCompleted, Action<int> onFail = null)
        {
            // A StaticVersion of 0 is rejected locally: onFail receives 103, no request is made,
            // and onCompleted never fires for that input. A null onFail makes this rejection
            // silent.
            if (desc.StaticVersion == 0)
            {
                if (onFail != null)
                    onFail(103);
                return;
            }

            // A new form is built for each call and handed to its own coroutine, so concurrent
            // greetings never share fields.
            var form = new WWWForm();

            // cmd_index, client_version and locale_version are always sent as the literal 1. Only
            // api_version and security_key from the configuration and static_version from the
            // description vary between calls.
            form.AddField("cmd_id", "hi");
            form.AddField("cmd_index", 1);
            form.AddField("client_version", 1);
            form.AddField("api_version", _serverConfiguration.ApiVersion);
            form.AddField("static_version", desc.StaticVersion);
            form.AddField("locale_version", 1);
            form.AddField("security_key", _serverConfiguration.SecurityKey);

            DebugLog("SEND : GreetingServer\n");
            // The response body is only logged, never parsed. Success therefore means only that
            // SendRequest saw no transport error and found no error status in the text.
            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("GreetingServer \n " + response);
                if (onCompleted != null)
                    onCompleted();
            }, errorCode =>
            {
                DebugLog($"{nameof(GreetingServer)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Загружает статические данные
        /// </summary>
        public void DownloadStatic(Action<NetworkStaticData> onCompleted, Action<int> onFail)
        {
            // DateTime ticks are 100-nanosecond units, so dividing by 10000 gives milliseconds
            // since 0001-01-01 in local time. For example, 637000000000000000 ticks becomes
            // 63700000000000. Appending this as current_timestamp gives each call a different URL
            // for the same file.
            var now = DateTime.Now.Ticks / 10000;
            var path = _serverConfiguration.RequestURL + "/bin/static.json?current_timestamp=" + now;

            DebugLog("Download Static " + path + "\n");
            // This uses the GET helper rather than SendRequest. A failure reports code 1 without
            // changing the connection state, and the body is not scanned for an error status
            // before it is deserialized into NetworkStaticData.
            StartCoroutine(DownloadStatisProcessing(path, config =>
            {
                DebugLog(config + "\n\n");
                // Deserialization runs inside the success callback. If the downloaded text is not
                // valid JSON for NetworkStaticData, the Newtonsoft exception escapes into the
                // coroutine, and neither onCompleted nor onFail is called.
                var configData = JsonConvert.DeserializeObject<NetworkStaticData>(config);
                if (onCompleted != null)
                    onCompleted(configData);
            }, errorCode =>
            {
                DebugLog($"{nameof(DownloadStatic)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Returns true once a login has replaced the sentinel. It calls Equals on the stored key,
        /// so it throws NullReferenceException before Initialize, and also if a login response
        /// stored a null key.
        /// </summary>
        public bool HasAuthkey()
        {
            return !_authKey.Equals(DefaultAuthKey);
        }

        /// <summary>
        /// Login user in the game system
        /// </summary>
        public void Login(bool is_admin, int userId, Action<Response.LoginResponse> onCompleted,
            Action<int> onFail = null)
        {
            // A userId of 0 fails locally with code 201, and nothing is sent. A null onFail makes
            // this silent.
            if (userId == 0)
            {
                if (onFail != null)
                    onFail(201);
                return;
            }

            var form = new WWWForm();

            // Login is keyed by the configured security_key rather than auth_key, because no
            // session key is needed to start a session.
            form.AddField("cmd_id", "login");
            form.AddField("security_key", _serverConfiguration.SecurityKey);
            form.AddField("user_id", userId);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("login \n" + response + "\n\n");
                var loginResponse = JsonConvert.DeserializeObject<Response.LoginResponse>(response);
                // The key is stored before onCompleted runs, so code inside that callback can
                // issue auth_key commands straight away. Every successful login replaces whatever
                // key was held before.
                _authKey = loginResponse.auth_key;
                if (onCompleted != null)
                    onCompleted(loginResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(Login)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Login user in the game system using android
        /// </summary>
        public void LoginAndroid(bool is_admin, int userId, string androidId, Action<Response.LoginResponse> onCompleted,
            Action onFail = null)
        {
            // Unlike Login, this failure callback takes no argument. Both the local rejection of
            // userId 0 and any server or transport error code reduce to a bare onFail call, so the
            // caller cannot tell them apart.
            if (userId == 0)
            {
                if (onFail != null)
                    onFail();
                return;
            }

            var form = new WWWForm();

            // The form is the same as Login's plus android_id, sent under the login_android
            // command.
            form.AddField("cmd_id", "login_android");
            form.AddField("security_key", _serverConfiguration.SecurityKey);
            form.AddField("android_id", androidId);
            form.AddField("user_id", userId);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("login android \n" + response + "\n\n");
                var loginResponse = JsonConvert.DeserializeObject<Response.LoginResponse>(response);
                // The session key is stored here exactly as in Login, so later per-user commands
                // work the same whichever login path was used.
                _authKey = loginResponse.auth_key;
                if (onCompleted != null)
                    onCompleted(loginResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(LoginAndroid)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail();
            }));
        }

        /// <summary>
        /// Login user in the game system using iOS
        /// </summary>
        public void LoginIos(bool is_admin, int userId, string gameCenterId, Action<Response.LoginResponse> onCompleted,
            Action onFail = null)
        {
            // Uses the same local userId 0 guard as LoginAndroid. The parameterless onFail hides
            // the server's error code here as well.
            if (userId == 0)
            {
                if (onFail != null)
                    onFail();
                return;
            }

            var form = new WWWForm();

            form.AddField("cmd_id", "login_ios");
            form.AddField("security_key", _serverConfiguration.SecurityKey);
            // The caller's gameCenterId is posted as game_center_id alongside user_id, in place of
            // Android's android_id.
            form.AddField("game_center_id", gameCenterId);
            form.AddField("user_id", userId);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("login ios \n" + response + "\n\n");
                var loginResponse =
                    JsonConvert.DeserializeObject<Response.LoginResponse>(response);
                _authKey = loginResponse.auth_key;
                if (onCompleted != null)
                    onCompleted(loginResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(LoginIos)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail();
            }));
        }

        /// <summary>
        /// Follows Login's error contract: code 201 for userId 0, and server codes passed through
        /// to onFail. It also posts the display name, so the name reaches the server in the same
        /// request that returns the session key.
        /// </summary>
        public void LoginViber(bool is_admin, int userId, string viberId,string userName, Action<Response.LoginResponse> onCompleted, Action<int> onFail = null)
        {
            if (userId == 0)
            {
                if (onFail != null)
                    onFail(201);
                return;
            }

            var form = new WWWForm();

            form.AddField("cmd_id", "login_viber");
            form.AddField("security_key", _serverConfiguration.SecurityKey);
            form.AddField("viber_id", viberId);
            form.AddField("user_id", userId);
            form.AddField("name", userName);


            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("login viber \n" + response + "\n\n");
                var loginResponse =
                    JsonConvert.DeserializeObject<Response.LoginResponse>(response);
                // Stores the session key just like the other login methods.
                _authKey = loginResponse.auth_key;
                if (onCompleted != null)
                    onCompleted(loginResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(LoginViber)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Registers a new user
        /// </summary>
        public void Register(string hwid, Action<Response.RegisterResponse> onCompleted, Action<int> onFail)
        {
            // No local validation is done, so the hwid is posted as given and the server's answer
            // alone decides the outcome. Unlike the login methods, nothing from the response is
            // stored, and _authKey keeps its current value.
            var form = new WWWForm();

            form.AddField("cmd_id", "register");
            form.AddField("security_key", _serverConfiguration.SecurityKey);
            form.AddField("hwid", hwid);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("register \n" + response + "\n\n");
                var registerResponse =
                    JsonConvert.DeserializeObject<Response.RegisterResponse>(response);
                if (onCompleted != null)
                    onCompleted(registerResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(Register)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Registers a new user with using android
        /// </summary>
        public void RegisterAndroid(int userId, string hwid, string androidId,
            Action<Response.RegisterResponse> onCompleted,
            Action onFail)
        {
            // Posts user_id together with hwid and android_id. Failures reach the caller through
            // the parameterless onFail, so the server's error code is lost.
            var form = new WWWForm();

            form.AddField("cmd_id", "register_android");
            form.AddField("android_id", androidId);
            form.AddField("security_key", _serverConfiguration.SecurityKey);
            form.AddField("hwid", hwid);
            form.AddField("user_id", userId);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("register android \n" + response + "\n\n");
                var registerResponse =
                    JsonConvert.DeserializeObject<Response.RegisterResponse>(response);
                if (onCompleted != null)
                    onCompleted(registerResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(RegisterAndroid)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail();
            }));
        }

        /// <summary>
        /// Registers a new user with using IOS
        /// </summary>
        public void RegisterIos(int userId, string hwid, string gameCenterId,
            Action<Response.RegisterResponse> onCompleted,
            Action onFail)
        {
            // The iOS counterpart of RegisterAndroid, with game_center_id in place of android_id
            // and the same parameterless failure callback.
            var form = new WWWForm();

            form.AddField("cmd_id", "register_ios");
            form.AddField("game_center_id", gameCenterId);
            form.AddField("security_key", _serverConfiguration.SecurityKey);
            form.AddField("hwid", hwid);
            form.AddField("user_id", userId);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("register ios \n" + response + "\n\n");
                var registerResponse =
                    JsonConvert.DeserializeObject<Response.RegisterResponse>(response);
                if (onCompleted != null)
                    onCompleted(registerResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(RegisterIos)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail();
            }));
        }

        /// <summary>
        /// Unlike the Android and iOS registrations, this one keeps the integer error code for
        /// onFail.
        /// </summary>
        public void RegisterViber(int userId, string hwid, string viberId, Action<RegisterResponse> onCompleted,
            Action<int> onFail)
        {
      
                // There is no userId guard here. The user id is logged before the coroutine
                // starts, so the log line appears even if the request later fails.
                var form = new WWWForm();
                form.AddField("cmd_id", "register_viber");
                form.AddField("viber_id", viberId);
                form.AddField("security_key", _serverConfiguration.SecurityKey);
                form.AddField("hwid", hwid);
                form.AddField("user_id", userId);
                DebugLog("RegisterViber " + userId);
                StartCoroutine(SendRequest(form, response =>
                {
                    DebugLog("register viber \n" + response + "\n\n");
                    var registerResponse =
                        JsonConvert.DeserializeObject<Response.RegisterResponse>(response);
                    if (onCompleted != null)
                        onCompleted(registerResponse);
                }, errorCode =>
                {
                    DebugLog($"{nameof(RegisterViber)} result: fail\nerrorCode: {errorCode}");
                    if (onFail != null)
                        onFail(errorCode);
                }));
            
           
        }

        /// <summary>
        /// Send request on android's inapp purchase
        /// </summary>
        public void InappAndroid(InAppArgs args, Action<InAppResponse> onCompleted, Action<int> onFail)
        {
            DebugLog("InappAndroid ");

            var form = new WWWForm();

            // Purchase commands identify the session with _authKey instead of security_key. Called
            // before any login, they post the DefaultAuthKey text.
            form.AddField("cmd_id", "inapp_android");
            form.AddField("user_id", args.userId);
            form.AddField("auth_key", _authKey);

            // signed_data and receipt are passed through unchanged from InAppArgs. The log lines
            // below print the same fields, except auth_key.
            form.AddField("signed_data", args.signedData);
            form.AddField("receipt", args.receipt);
            form.AddField("is_test_inapp", args.IsTestInApp);

            DebugLog("Request inapp_android\n");
            DebugLog("user_id " + args.userId + "\n");
            DebugLog("signed_data " + args.signedData + "\n");
            DebugLog("receipt " + args.receipt + "\n");
            DebugLog("is_test_inapp " + args.IsTestInApp + "\n");

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("InappAndroid : \n[" + response + "]");
                // The reply is parsed as InAppResponse only when SendRequest found no error status
                // in the body. Server-side rejections therefore arrive through onFail with the
                // server's id.
                var inAppResponse = JsonConvert.DeserializeObject<InAppResponse>(response);
                if (onCompleted != null)
                    onCompleted(inAppResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(InappAndroid)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Send request on IOS's inapp purchase
        /// </summary>
        public void InappIos(InAppArgs args, Action<InAppResponse> onCompleted, Action<int> onFail)
        {
            // Same shape as InappAndroid, but without signed_data: only the receipt and the test
            // flag accompany the user and session key.
            var form = new WWWForm();

            form.AddField("cmd_id", "inapp_ios");
            form.AddField("user_id", args.userId);
            form.AddField("auth_key", _authKey);

            form.AddField("receipt", args.receipt);
            form.AddField("is_test_inapp", args.IsTestInApp);

            DebugLog("Request inapp_ios\n");
            DebugLog("user_id " + args.userId + "\n");
            DebugLog("receipt " + args.receipt + "\n");
            DebugLog("is_test_inapp " + args.IsTestInApp + "\n");

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("InappIos : \n" + response);
                var inAppResponse =
                    JsonConvert.DeserializeObject<Response.InAppResponse>(response);
                if (onCompleted != null)
                    onCompleted(inAppResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(InappIos)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Records the player's completion of the tutorial
        /// </summary>
        public void TutorialRecord(TutorialArgs args, Action<TutorialResponse> onCompleted, Action<int> onFail)
        {
            var form = new WWWForm();

            // Posts the tutorial id and completion state together with a power-up id and count,
            // all read from TutorialArgs in one request.
            form.AddField("cmd_id", "tutorial_record");
            form.AddField("user_id", args.UserId);
            form.AddField("auth_key", _authKey);

            form.AddField("tutorial_id", args.TutorialId);
            form.AddField("completion_state", args.CompletionState);
            form.AddField("powerup_id", args.PowerUpId);
            form.AddField("powerup_count", args.PowerUpCount);

            DebugLog("Send : TutorialRecord");

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("Tutorial Record \n" + response + "\n\n");
                var tutorialResponse =
                    JsonConvert.DeserializeObject<TutorialResponse>(response);
                if (onCompleted != null)
                    onCompleted(tutorialResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(TutorialRecord)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Get reward for tutorial if you know that they have been previously recorded
        /// </summary>
        public void TutorialReward(int userId, int rewardId, Action<TutorialResponse> onCompleted,
            Action<int> onFail)
        {
            var form = new WWWForm();

            // Claims a reward by tutorial_reward_id alone. The reply is parsed into the same
            // TutorialResponse type that TutorialRecord uses.
            form.AddField("cmd_id", "tutorial_reward");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            form.AddField("tutorial_reward_id", rewardId);

            DebugLog("Send : TutorialReward " + rewardId);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("Tutorial Reward \n" + response + "\n\n");
                var tutorialResponse =
                    JsonConvert.DeserializeObject<TutorialResponse>(response);
                if (onCompleted != null)
                    onCompleted(tutorialResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(TutorialReward)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Records the level achieved by a player
        /// </summary>
        public void LevelRecord(LevelArgs args, Action<LevelRecordResponse> onCompleted,
            Action<int> onFail)
        {

            var form = new WWWForm();

            // Posts one level result with stars, score, moves and completion state, using the
            // names of the LevelArgs properties shown below.
            form.AddField("cmd_id", "level_record");
            form.AddField("user_id", args.UserId);
            form.AddField("auth_key", _authKey);

            form.AddField("level_id", args.Levelid);
            form.AddField("stars", args.Stars);
            form.AddField("score", args.Score);
            form.AddField("moves", args.Moves);
            form.AddField("completion_state", args.CompletionState);

            // Builds a readable copy of the form for the log, listing every field except auth_key.
            // Adding a field to the form does not add it to this text, so the two have to be
            // edited together.
            var str = string.Empty;

            str += "cmd_id level_record\n";
            str += "user_id " + args.UserId + "\n";
            str += "level_id " + args.Levelid + "\n";
            str += "stars " + args.Stars + "\n";
            str += "score " + args.Score + "\n";
            str += "moves " + args.Moves + "\n";
            str += "completion_state " + args.CompletionState + "\n";

            DebugLog("Send : LevelRecord \n " + str);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("Level Record \n" + response + "\n\n");
                var levelRecordResponse =
                    JsonConvert.DeserializeObject<LevelRecordResponse>(response);
                if (onCompleted != null)
                    onCompleted(levelRecordResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(LevelRecord)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Remove strikethrough on the amount of used power ups. Works if sent a correct level_id and power_up_id
        /// </summary>
        public void LevelConsumePowerUp(int userId, int powerUpId, int levelId,
            Action<PowerUpDataResponse> onCompleted,
            Action<int> onFail)
        {
            var form = new WWWForm();

            // Names both level_id and powerup_id. The reply is parsed as PowerUpDataResponse, the
            // same type that PurchasePowerUp and Cheat_SetPowerups return.
            form.AddField("cmd_id", "level_consume_powerup");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            form.AddField("level_id", levelId);
            form.AddField("powerup_id", powerUpId);

            DebugLog("Send : LevelConsumePowerUp");

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("LevelConsumePowerUp \n" + response + "\n\n");
                var levelConsumePowerUpResponse =
                    JsonConvert.DeserializeObject<PowerUpDataResponse>(response);
                if (onCompleted != null)
                    onCompleted(levelConsumePowerUpResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(LevelConsumePowerUp)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Get data per friends and game map
        /// </summary>
        public void SocialRatingProgress(int userId, Action<FriendsMapResponse> onCompleted, Action<int> onFail)
        {
            var form = new WWWForm();

            // Needs only the user and session key. SocialRatingLevel adds level_id to the same
            // kind of request and parses the same FriendsMapResponse.
            form.AddField("cmd_id", "social_rating_progress");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("SocialRatingProgress \n" + response + "\n\n");
                var socialRatingProgressResponse =
                    JsonConvert.DeserializeObject<FriendsMapResponse>(response);
                if (onCompleted != null)
                    onCompleted(socialRatingProgressResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(SocialRatingProgress)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Get data per friends and game map on certain game level
        /// </summary>
        public void SocialRatingLevel(int userId, int levelId, Action<FriendsMapResponse> onCompleted, Action<int> onFail)
        {
            var form = new WWWForm();

            form.AddField("cmd_id", "social_rating_level");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            // This is the only field that differs from SocialRatingProgress.
            form.AddField("level_id", levelId);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("SocialRatingLevel \n" + response + "\n\n");
                var socialRatingLevelResponse =
                    JsonConvert.DeserializeObject<FriendsMapResponse>(response);
                if (onCompleted != null)
                    onCompleted(socialRatingLevelResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(SocialRatingLevel)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Social invite
        /// </summary>
        public void SocialInvite(int userId, string friendServerId, Action<SocialCommonResponse> onCompleted, Action<int> onFail)
        {
            var form = new WWWForm();

            form.AddField("cmd_id", "social_invite");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            // The friend id is a string here, while SocialGiftSend takes an int. Both are posted
            // under user_friend_id.
            form.AddField("user_friend_id", friendServerId);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("SocialInvite \n" + response + "\n\n");
                var socialInviteResponse =
                    JsonConvert.DeserializeObject<SocialCommonResponse>(response);
                if (onCompleted != null)
                    onCompleted(socialInviteResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(SocialInvite)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Social give life
        /// </summary>
        public void SocialGiftSend(int userId, int friendServerId, Action<SocialCommonResponse> onCompleted, Action<int> onFail)
        {
            var form = new WWWForm();

            form.AddField("cmd_id", "social_gift_send");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            form.AddField("user_friend_id", friendServerId);

            // Log copy of the form without auth_key. The label reads userId, while the posted
            // field is user_id.
            var str = "cmd_id social_gift_send\n";
            str += "userId " + userId + "\n";
            str += "user_friend_id " + friendServerId + "\n";
            DebugLog(str);

            StartCoroutine(SendRequest(form, response =>
            {
                 DebugLog("SocialGiftSend \n" + response + "\n\n");
                var socialGiftSendResponse =
                    JsonConvert.DeserializeObject<SocialCommonResponse>(response);
                if (onCompleted != null)
                    onCompleted(socialGiftSendResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(SocialGiftSend)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Social give accept
        /// </summary>
        public void SocialGiftAccept(int userId, int giftId, Action<SocialCommonResponse> onCompleted,
            Action<int> onFail)
        {
            var form = new WWWForm();

            form.AddField("cmd_id", "social_gift_accept");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            // Accepts one gift identified by social_gift_id. The result uses SocialCommonResponse,
            // like the other social write commands.
            form.AddField("social_gift_id", giftId);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("SocialGiftAccept \n" + response + "\n\n");
                var socialGiftAcceptResponse =
                    JsonConvert.DeserializeObject<SocialCommonResponse>(response);
                if (onCompleted != null)
                    onCompleted(socialGiftAcceptResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(SocialGiftAccept)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Social reward claim
        /// </summary>
        public void SocialRewardClaim(int userId, int rewardId, Action<SocialCommonResponse> onCompleted,
            Action<int> onFail)
        {
            var form = new WWWForm();

            form.AddField("cmd_id", "social_reward_claim");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            // Claims one reward identified by social_reward_id, under the same user and session
            // key as the other social commands.
            form.AddField("social_reward_id", rewardId);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("SocialRewardClaim \n" + response + "\n\n");
                var socialRewardClaimResponse =
                    JsonConvert.DeserializeObject<SocialCommonResponse>(response);
                if (onCompleted != null)
                    onCompleted(socialRewardClaimResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(SocialRewardClaim)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Only user_id and auth_key are posted. The whole list comes back as a single
        /// SocialGiftsResponse.
        /// </summary>
        public void GetSocialGiftList(int userId, Action<SocialGiftsResponse> onCompleted, Action<int> onFail)
        {
            var form = new WWWForm();

            form.AddField("cmd_id", "social_gift_list");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("GetSocialGiftList \n" + response + "\n\n");
                var socialGiftListResponse = JsonConvert.DeserializeObject<SocialGiftsResponse>(response);
                if (onCompleted != null)
                    onCompleted(socialGiftListResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(GetSocialGiftList)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Sets the name of the user
        /// </summary>
        public void SetUserName(int userId, string userName, Action onCompleted, Action<int> onFail)
        {
            // As in GreetingServer, the response is only logged. onCompleted carries no data, so
            // the caller learns only that no error was reported.
            var form = new WWWForm();

            form.AddField("cmd_id", "user_set_name");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            form.AddField("name", userName);

            DebugLog("Send : SetUserName ~ " + userName);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("SetUserName \n" + response + "\n\n");
                if (onCompleted != null)
                    onCompleted();
            }, errorCode =>
            {
                DebugLog($"{nameof(SetUserName)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Registration friends
        /// </summary>
        public void RegisterSocialFriends(int userId, string[] friendsId,
            Action<Response.FriendsRegisterResponse> onCompleted, Action<int> onFail)
        {
            // Builds two strings from the same ids: str for the log, with one id per line, and
            // content, with the ids joined by '|'. A null array throws in the foreach before
            // anything is sent.
            var str = "friends \n";
            var content = string.Empty;
            foreach (var val in friendsId)
            {
                content += val + "|";
                str += val + "\n";
            }

            str += "\n";

            DebugLog(str);

            // Drops the trailing '|' left by the loop, so ids "12" and "34" give "12|34|" and then
            // "12|34". The length check covers an empty array, where Substring(0, -1) would throw
            // ArgumentOutOfRangeException; an empty array posts an empty friends field instead.
            if (content.Length > 0)
                content = content.Substring(0, content.Length - 1);
            DebugLog("{" + content + "}");

            var friends = content;

            DebugLog(friends);

            var form = new WWWForm();

            form.AddField("cmd_id", "social_friends_register");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            form.AddField("friends", friends);

            // str is reused for a second log block that describes the posted form, again without
            // auth_key.
            str = "cmd social_friends_register\n";
            str += "user_id " + userId + "\n";
            str += "friends " + friends + "\n";

            DebugLog(str);

            DebugLog("Send : RegisterSocialFriends");
            StartCoroutine(SendRequest(form,response =>
            {
                DebugLog("RegisterSocialFriends \n" + response + "\n\n");
                var socialFriendsRegisterResponse =
                    JsonConvert.DeserializeObject<Response.FriendsRegisterResponse>(response);
                if (onCompleted != null)
                    onCompleted(socialFriendsRegisterResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(RegisterSocialFriends)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Shop purchase
        /// </summary>
        public void PurchasePowerUp(int userId, int powerUpId, Action<PowerUpDataResponse> onCompleted,
            Action<int> onFail)
        {
            var form = new WWWForm();

            // Posts purchase_powerup for one power-up id and parses the reply as
            // PowerUpDataResponse. The failure log uses the literal text PurchasePowerUps rather
            // than nameof.
            form.AddField("cmd_id", "purchase_powerup");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            form.AddField("powerup_id", powerUpId);

            DebugLog("Send : PurchasePowerUp");

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("PurchasePowerUp \n" + response + "\n\n");
                var powerUpDataResponse = JsonConvert.DeserializeObject<PowerUpDataResponse>(response);
                if (onCompleted != null)
                    onCompleted(powerUpDataResponse);
            }, errorCode =>
            {
                DebugLog($"PurchasePowerUps result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Player's purchase of internal virtual currency (lifes, moves, coins)
        /// </summary>
        public void InternalPurchase(int userId, VirtualResourceType resourceType,
            Action<InternalPurchaseResponse> onCompleted, Action<int> onFail)
        {
            // The resource type picks the server command, instead of a fixed cmd_id. Only
            // LifesRefill and Moves map to a command.
            var cmdId = GetInternalPurchaseCmdID(resourceType);

            // Any other resource type yields an empty command id. The failure is logged, onFail
            // receives -1, and no request is made.
            if (string.IsNullOrEmpty(cmdId))
            {
                DebugLog($"{nameof(InternalPurchase)} - {resourceType}: incorrect resourse type (no such internal purchase)");

                if (onFail != null)
                    onFail(-1);

                return;
            }

            var form = new WWWForm();

            // No fields beyond the user and session key are posted, so the command name alone
            // carries which resource is bought.
            form.AddField("cmd_id", cmdId);
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            DebugLog("Send: InternalPurchase - " + resourceType);

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog($"InternalPurchase - {resourceType} (response):\n{response}\n\n");
                var internalPurchaseResponse = JsonConvert.DeserializeObject<InternalPurchaseResponse>(response);
                if (onCompleted != null)
                    onCompleted(internalPurchaseResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(InternalPurchase)} ({resourceType}) result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Posts the target coin amount as gold. Unlike Cheat_SetLifes, the success response is not
        /// logged before it is parsed.
        /// </summary>
        public void Cheat_SetCoins(int userId, int coinsAmount, Action<CheatResourceResponse> onCompleted,
            Action<int> onFail)
        {
            var form = new WWWForm();

            form.AddField("cmd_id", "cheat_gold");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);
            form.AddField("gold", coinsAmount);

            DebugLog("Send: Cheat_SetCoins: " + coinsAmount);

            StartCoroutine(SendRequest(form, response =>
            {
                var str = response;
                var resultResponse = JsonConvert.DeserializeObject<CheatResourceResponse>(str);
                if (onCompleted != null)
                    onCompleted(resultResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(Cheat_SetCoins)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Same shape as Cheat_SetCoins, with the amount posted as lives and the raw response
        /// logged before parsing.
        /// </summary>
        public void Cheat_SetLifes(int userId, int lifesAmount, Action<CheatResourceResponse> onCompleted,
            Action<int> onFail)
        {
            var form = new WWWForm();

            form.AddField("cmd_id", "cheat_lives");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);
            form.AddField("lives", lifesAmount);

            DebugLog("Send: Cheat_SetLifes: " + lifesAmount);

            StartCoroutine(SendRequest(form, response =>
            {
                var str = response;
                DebugLog(str);
                var resultResponse = JsonConvert.DeserializeObject<CheatResourceResponse>(str);
                if (onCompleted != null)
                    onCompleted(resultResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(Cheat_SetLifes)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        public void Cheat_SetSocialStats(int userId, int socialExp, int socialLevel, int socialSublevel,
            Action<CheatResourceResponse> onCompleted, Action<int> onFail)
        {
            var form = new WWWForm();

            // Experience, level and sublevel are posted as three separate fields in one request,
            // and all three are logged together beforehand.
            form.AddField("cmd_id", "cheat_social");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);
            form.AddField("social_exp", socialExp);
            form.AddField("social_level", socialLevel);
            form.AddField("social_sublevel", socialSublevel);

            DebugLog($"Send: Cheat_SetSocialStats:\nSocial exp: {socialExp}\nSocial level: {socialLevel}\nSocial sublevel: {socialSublevel}");

            StartCoroutine(SendRequest(form, response =>
            {
                var str = response;
                var resultResponse = JsonConvert.DeserializeObject<CheatResourceResponse>(str);
                if (onCompleted != null)
                    onCompleted(resultResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(Cheat_SetSocialStats)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Unlike the other cheat setters, the power-up list travels as one encoded field rather
        /// than one field per value.
        /// </summary>
        public void Cheat_SetPowerups(int userId, UserPowerUpItem[] powerUps,
            Action<PowerUpDataResponse> onCompleted, Action<int> onFail)
        {
            var content = string.Empty;

            // Writes each item as powerup_id:count followed by a comma. For example, items (3, 2)
            // and (5, 1) give "3:2,5:1," before trimming. A null array throws here before any
            // request.
            foreach (var item in powerUps)
            {
                content += $"{item.powerup_id}:{item.count},";
            }
            // TrimEnd removes the final separator. The text is then Base64-encoded from its UTF-8
            // bytes, so the whole list travels as one form value.
            content = content.TrimEnd(',');
            content = Base64Encode(content);

            var str = content;
            DebugLog(str);

            var form = new WWWForm();

            form.AddField("cmd_id", "cheat_powerup");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            form.AddField("powerups", str);

            DebugLog("Send: CheatPowerups");

            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog(response);
                var powerUpDataResponse =
                    JsonConvert.DeserializeObject<PowerUpDataResponse>(response);
                if (onCompleted != null)
                    onCompleted(powerUpDataResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(Cheat_SetPowerups)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Uses the same encode-then-post pattern as Cheat_SetPowerups, but with five values per
        /// level.
        /// </summary>
        public void Cheat_SetLevelsProgress(int userId, LevelItem[] levels, Action<LevelsProgressResponse> onCompleted,
            Action<int> onFail)
        {
            var content = string.Empty;

            foreach (var item in levels)
            {
                // Each level becomes five colon-separated values in a fixed order: id, stars,
                // score, moves, completion state. Level 4 with 3 stars, score 1200, 18 moves and
                // state 1 gives "4:3:1200:18:1", and levels are joined by commas.
                content += $"{item.level_id}:{item.stars}:{item.score}:{item.moves}:{item.completion_state},";
            }
            // Same trim-then-Base64 step as Cheat_SetPowerups. The encoded text is posted as the
            // levels field.
            content = content.TrimEnd(',');
            content = Base64Encode(content);

            var str = content;
            DebugLog(str);

            var form = new WWWForm();

            form.AddField("cmd_id", "cheat_level");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            form.AddField("levels", str);

            DebugLog("Send: CheatLevelsProgress");

            StartCoroutine(SendRequest(form, response =>
            {
                // Reuses the captured local str for the response body. The form value was already
                // added, so overwriting str here does not change what was sent.
                str = response;
                DebugLog("SET LEVEL PROGRESS RESPONSE:\n" + str);
                var levelsProgressResponse = JsonConvert.DeserializeObject<LevelsProgressResponse>(str);
                if (onCompleted != null)
                    onCompleted(levelsProgressResponse);
            }, errorCode =>
            {
                DebugLog($"Cheat_SetLevelProgress result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        public void Cheat_ResetProgress(int userId, Action<ResetProgressResponse> onCompleted, Action<int> onFail)
        {
            var form = new WWWForm();

            // Only user_id and auth_key are posted, and the reset is selected by cmd_id alone.
            form.AddField("cmd_id", "cheat_reset");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            DebugLog("Send: CheatResetProgress");

            StartCoroutine(SendRequest(form, response =>
            {
                var str = response;
                var resetProgressResponse = JsonConvert.DeserializeObject<ResetProgressResponse>(str);
                if (onCompleted != null)
                    onCompleted(resetProgressResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(Cheat_ResetProgress)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        public void SetRateUs(int userId, RateUsChoice rateUsChoice, Action<SetRateUsResponse> onComplete, Action<int> onFail)
        {
            var form = new WWWForm();

            form.AddField("cmd_id", "user_set_rate_accept");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            // DomainTypeConverter.GetRateUsChoiceCode turns the enum into the value posted as
            // rate_accept.
            form.AddField("rate_accept", DomainTypeConverter.GetRateUsChoiceCode(rateUsChoice));

            DebugLog("Send: SetRateUs");

            // Unlike most commands here, neither callback logs anything. Only SendRequest's own
            // error logging remains for this call.
            StartCoroutine(SendRequest(form, response =>
            {
                var responseObj = JsonConvert.DeserializeObject<SetRateUsResponse>(response);
                if (onComplete != null)
                    onComplete(responseObj);

            }, errorCode =>
            {
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        public void CheckLevel(int userId, int levelNumber, Action<LevelCheckResponse> onComplete, Action<int> onFail)
        {
            var form = new WWWForm();

            form.AddField("cmd_id", "level_check");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);
            // The caller's levelNumber is posted under the level_id field name.
            form.AddField("level_id", levelNumber);

            DebugLog("Send: CheckLevel");

            StartCoroutine(SendRequest(form, response =>
            {
                // Like SetRateUs, this call logs neither the reply nor the error code, and it
                // passes the parsed LevelCheckResponse straight through.
                var responseObj = JsonConvert.DeserializeObject<LevelCheckResponse>(response);
                if (onComplete != null)
                    onComplete(responseObj);

            }, errorCode =>
            {
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        public void RequestLog(string hwid, string logText, Action<LogResponse> onComplete,
            Action<int> onFail)
        {
            var form = new WWWForm();

            // Keyed by hwid and security_key rather than user_id and auth_key, so it does not
            // depend on a stored session key.
            form.AddField("cmd_id", "request_log");
            form.AddField("hwid", hwid);
            form.AddField("log_text", logText);
            form.AddField("security_key", _serverConfiguration.SecurityKey);

            DebugLog("Send: RequestLog");

            StartCoroutine(SendRequest(form, response =>
            {
                var responseObj = JsonConvert.DeserializeObject<LogResponse>(response);
                if (onComplete != null)
                    onComplete(responseObj);

            }, errorCode =>
            {
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        public void GetCountryCode(int userId, Action<GeoResponse> onCompleted, Action<int> onFail)
        {
            var form = new WWWForm();

            // Also uses security_key rather than auth_key, together with user_id, so it can be
            // called before a login has stored a key.
            form.AddField("cmd_id", "geo");
            form.AddField("user_id", userId);
            form.AddField("security_key", _serverConfiguration.SecurityKey);

            DebugLog("Send: GetCountryCode");

            StartCoroutine(SendRequest(form, response =>
            {
                var geoResponse = JsonConvert.DeserializeObject<GeoResponse>(response);
                if (onCompleted != null)
                    onCompleted(geoResponse);
            }, errorCode =>
            {
                DebugLog($"{nameof(GetCountryCode)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Ping to server response timestamp
        /// </summary>
        public void Ping(int userId, Action<long> onCompleted, Action<int> onFail)
        {
            DebugLog("Ping");
            var form = new WWWForm();

            form.AddField("cmd_id", "ping");
            form.AddField("user_id", userId);
            form.AddField("auth_key", _authKey);

            DebugLog("Send : Ping");
            StartCoroutine(SendRequest(form, response =>
            {
                DebugLog("Ping \n" + response + "\n\n");
                var responseObj = JsonConvert.DeserializeObject<PingResponse>(response);
                // Only the timestamp field reaches the caller; the rest of PingResponse is
                // discarded after parsing.
                if (onCompleted != null)
                    onCompleted(responseObj.timestamp);
            }, errorCode =>
            {
                DebugLog($"{nameof(Ping)} result: fail\nerrorCode: {errorCode}");
                if (onFail != null)
                    onFail(errorCode);
            }));
        }

        /// <summary>
        /// Return connection state
        /// </summary>
        public static bool IsConnect()
        {
            // Reads Unity's reachability flag without sending any request. It reports that a
            // network is available, not that RequestURL will answer.
            var connectState = Application.internetReachability;
            return connectState != NetworkReachability.NotReachable;
        }

        #region Private

        /// <summary>
        /// GET download used only by DownloadStatic. On any WWW error it logs the message and
        /// reports code 1; otherwise it passes the raw text on unchanged.
        /// </summary>
        private IEnumerator DownloadStatisProcessing(string url, Action<string> onCompleted, Action<int> onFail)
        {
            var www = new WWW(url);
            // Yields one frame before the first isDone check. The loop below then waits one frame
            // at a time until the download ends.
            yield return null;

            while (!www.isDone)
                yield return null;

            if (www.error != null)
            {
                DebugLog(www.error);
                if (onFail != null)
                    onFail(1);
                yield break;
            }

            if (onCompleted != null)
                onCompleted(www.text);
        }

        /// <summary>
        /// Shared transport for every form command: it posts the form to RequestURL, waits frame by
        /// frame, then picks one callback. A transport error gives code 1, a body with an error
        /// status gives the server's id, and anything else is handed over as raw text.
        /// </summary>
        private IEnumerator SendRequest(WWWForm form, Action<string> onCompleted, Action<int> onFail)
        {
            var www = new WWW(_serverConfiguration.RequestURL, form);
            yield return null;

            while (!www.isDone)
                yield return null;

            if (www.error != null)
            {
                DebugLog(" ERROR : " + www.error);
                // A transport error marks the app as disconnected through _appInject, but only
                // while the connection model still reports connected, so repeated failures set the
                // state once. Nothing in this method sets it back to connected.
                if (_appInject.ConnectionModel.IsConnected)
                    _appInject.ConnectionService.SetConnectionState(false);

                if (onFail != null)
                    onFail(1);
                yield break;
            }

            var responseText = www.text;

            // Detection is a plain substring search for the compact text "status":"error". A body
            // written with spaces, such as "status": "error", does not match and goes to
            // onCompleted.
            if (responseText.IndexOf("\"status\":\"error\"") != -1)
            {
                DebugLog("RESPONSE ERROR : " + responseText);
                // The error body is parsed as ErrorResponse, and its id becomes the failure code.
                // Server codes and the local code 1 therefore arrive through the same int
                // parameter.
                var error = JsonConvert.DeserializeObject<ErrorResponse>(responseText);
                if (onFail != null)
                    onFail(error.id);
                yield break;
            }

            // Reached only when neither failure branch ran. The caller's lambda receives the text
            // and does its own deserialization.
            if (onCompleted != null)
                onCompleted(responseText);
        }

        /// <summary>
        /// Resolves this machine's host name and keeps the first IPv4 (InterNetwork) address in the
        /// list, skipping IPv6 entries. If the network is unreachable or no IPv4 address exists, it
        /// stores "None". DNS exceptions are not caught and reach the caller.
        /// </summary>
        public void CheckLocalIPAddress()
        {
            if (IsConnect())
            {
                var host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (var ip in host.AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        _ipAddress = ip.ToString();
                        return;
                    }
                }
            }

            _ipAddress = "None";
        }

        /// <summary>
        /// Runs the lookup only while _ipAddress is null or empty. Because a failed lookup stores
        /// "None", that result stays cached and later reads do not retry; calling
        /// CheckLocalIPAddress directly refreshes it.
        /// </summary>
        public string LocalIPAdress
        {
            get
            {
                if (string.IsNullOrEmpty(_ipAddress))
                    CheckLocalIPAddress();
                return _ipAddress;
            }
        }

        /// <summary>
        /// Maps a resource type to its purchase command. Any type not listed falls through the
        /// switch and returns the empty string, which InternalPurchase treats as unsupported.
        /// </summary>
        private string GetInternalPurchaseCmdID(VirtualResourceType resourceType)
        {
            var cmdId = string.Empty;

            switch (resourceType)
            {
                case VirtualResourceType.LifesRefill:
                    cmdId = "purchase_live";
                    break;
                case VirtualResourceType.Moves:
                    cmdId = "purchase_moves";
                    break;
            }

            return cmdId;
        }

        /// <summary>
        /// Encodes the UTF-8 bytes of the text as standard Base64, using + and / with = padding, so
        /// multi-byte characters survive the trip as plain ASCII.
        /// </summary>
        private string Base64Encode(string text)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(plainTextBytes);
        }

        #endregion
    }
}
