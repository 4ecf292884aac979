/*
 * Wraps the Viber connect flow and the Viber HTTP endpoints for a Unity app. Inititalize must run
 * first, since every request reads the Viber and server configurations it stores. Connection opens
 * the Viber authorization URL, and EventScheme parses a result URI; when that URI carries a long
 * enough token, the token goes into a static field that every later request body and message
 * sends. Each HTTP call is a JSON POST run through the SendRequest coroutine, which reports every
 * failure as one integer code, and replies are deserialized and passed to the caller's callbacks.
 * A repeating coroutine can poll the playing status every ten minutes.
 */
using HTTP;
using Modules.App.Context;
using Modules.App.Context.Inject;
using Modules.App.Data.Settings.Configuration.Social;
using Modules.App.Data.Settings.Configuration.Server;
using Modules.App.Data.Users;
using Modules.App.Models;
using Modules.App.Services.Const;
using Modules.App.Services.Network;
using Modules.App.Services.Network.Data;
using Modules.App.Services.Viber;
using Modules.App.Services.Viber.Request;
using Modules.App.Services.Viber.Response;
using Modules.App.Services.Viber.Type;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.App.Services.Viber
{
    public class ViberService : MonoBehaviour
    {
        //=======================================================
        //Global Const
        //=======================================================
        private static string _accessToken = string.Empty;
        /// <summary>
        /// EventScheme discards decoded tokens shorter than this many characters and reports them
        /// as a canceled connection.
        /// </summary>
        private const int TokenSizeLimit = 30;
        /// <summary>
        /// Prefix of each message tag; the Send methods append the sequence number, so seq 5 gives
        /// the tag ViberHeroes#5.
        /// </summary>
        private const string ViberTag = "ViberHeroes#";

        //=======================================================
        //Global
        //=======================================================
        private ViberConfiguration _viberConfiguration;
        private ServerConfiguration _serverConfiguration;
        /// <summary>
        /// Resolved through the AppContext singleton on every access rather than cached.
        /// </summary>
        private AppContextInject _appInject { get { return Modules.App.Context.AppContext.Instance.AppContextInject; } }

        public string AccessToken { get { return _accessToken; } set { _accessToken = value; } }

        //=======================================================
        //Events
        //=======================================================
        public static Action OnConnectionComplete;
        public static Action OnConnectionCanceled;
        public static Action OnConnectionFailed;

        /// <summary>
        /// Masks the current token in log text before writing it, so the request bodies logged
        /// below show *** in its place. The replace is skipped for an empty token because
        /// String.Replace throws on an empty search string, and a null value is passed on
        /// unchanged.
        /// </summary>
        void DebugLog(string value)
        {
            if (!string.IsNullOrEmpty(_accessToken) && value != null)
            {
                value = value.Replace(_accessToken, "***");
            }
            Common.Utils.DebugUtils.Log(value, Common.Utils.DebugGroup.Viber);
        }

        //=======================================================
        //Global Functions
        //=======================================================
        public void Inititalize(Data.Settings.Environment.BuildEnvironment buildEnvironment)
        {
            // Must run before any other call here: the request methods dereference these
            // configurations and throw NullReferenceException while they are null.
            _viberConfiguration = buildEnvironment.ViberConfiguration;
            _serverConfiguration = buildEnvironment.ServerConfiguration;
        }

        /// <summary>
        /// Android only: passes Unity's current activity to the static hasClientViber method of the
        /// Java class and returns its answer.
        /// </summary>
        public bool HasViberApplication()
        {
            AndroidJavaClass javaUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaClass javaMainActivity = new AndroidJavaClass("com.viber.vbconnect.MainActivity");
            AndroidJavaObject activity = javaUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            return javaMainActivity.CallStatic<bool>("hasClientViber", activity);
        }

        /// <summary>
        /// Fills the ViberConnect template with the app id, the requested permissions and the
        /// Android key, then opens the result with the OS. Nothing is returned here; EventScheme is
        /// the method that handles a URI carrying an auth result.
        /// </summary>
        public void Connection()
        {
            string key = string.Empty;

            key = _viberConfiguration.AndroidKey;
            string url = string.Format(ViberRequest.ViberConnect, _viberConfiguration.AppId, _viberConfiguration.RequestPermissions, key);
            DebugLog(url);
            // The server wait timer starts before the app hands control to the external URL.
            _appInject.ServerCommands.StartTimeWait();
            Application.OpenURL(url);
        }

        public void EventScheme(string uri)
        {
            Dictionary<string, string> dict = getParameters(uri);
            DebugLog("Get Token\n");
            // Only the part before '?' is logged here, so the query string does not appear in this
            // line.
            DebugLog(uri.Split('?')[0] + "\n\n");
            if (dict.ContainsKey("auth-result") && dict.ContainsKey("token"))
            {
                _accessToken = ReplaceASCIICodes(dict["token"]);

                if (_accessToken.Length < TokenSizeLimit)
                {
                    _accessToken = string.Empty;
                }

                if (!string.IsNullOrEmpty(_accessToken))
                {
                    if (OnConnectionComplete != null)
                    {
                        OnConnectionComplete();
                    }
                }
                else
                {
                    if (OnConnectionCanceled != null)
                    {
                        OnConnectionCanceled();
                    }
                }
            }
        }

        /// <summary>
        /// Posts the token, user id and app id to the playing-status endpoint. The reply is
        /// deserialized as StatusResponse without checking its status field, so a body-level error
        /// still reaches onComplete; only no-network, send and HTTP failures reach onFail.
        /// </summary>
        public void CheckPlayingStatus(string userId, Action<StatusResponse> onComplete, Action<int> onFail = null)
        {
            string url = _viberConfiguration.RequestURL + ViberRequest.CurrentlyPlayingStatus;
            HTTP.Request request = new HTTP.Request("POST", url);
            ActiveUserRequest requestData = new ActiveUserRequest();
            requestData.token = _accessToken;
            requestData.user_id = userId;
            requestData.app_id = _viberConfiguration.AppId;
            request.Text = JsonConvert.SerializeObject(requestData);
            DebugLog(url + "\n---\nrequest\n");
            DebugLog(JsonConvert.SerializeObject(requestData) + "\n\n\nresponse\n----\n");
            StartCoroutine(SendRequest(request,
                response =>
                {
                    DebugLog(response.Text + "\n\n\n\n");

                    if (onComplete != null)
                    {
                        onComplete(JsonConvert.DeserializeObject<StatusResponse>(response.Text));
                    }
                },
                errorCode =>
                {
                    DebugLog(string.Format("CheckPlayingStatus result: fail\nerror: {0}", ViberResponseStatus.GetErrorNameByCode(errorCode)));
                    if (onFail != null)
                    {
                        onFail(errorCode);
                    }
                }
            ));
        }

        /// <summary>
        /// Sets the ConnectToViber loading status and dispatches the change signal before the
        /// request, so listeners see it even if the request then fails. After HTTP 200 the body's
        /// status picks the branch: 0 goes to onSuccess, and any other value goes to onFail, in the
        /// same integer space as the -1, -2 and HTTP codes from SendRequest.
        /// </summary>
        public void GetUserProfile(Action<ProfileResponse> onSuccess, Action<int> onFail = null)
        {
            _appInject.LoadingStatusModel.CurrentLoadingStatus = LoadingStatusType.ConnectToViber;
            _appInject.LoadingStatusChangedSignal.Dispatch();

            string url = _viberConfiguration.RequestURL + ViberRequest.GetUserProfile;
            HTTP.Request request = new HTTP.Request("POST", url);
            // Serializes to a JSON object whose only property is token.
            var requestTest = new { token = _accessToken };
            request.Text = JsonConvert.SerializeObject(requestTest);
            DebugLog("GetUserProfile " + DateTime.Now + " : " + url + "\n\n");
            DebugLog("GetUserProfile : request");
            DebugLog("GetUserProfile : " + JsonConvert.SerializeObject(requestTest) + "\n\n");

            StartCoroutine(SendRequest(request,
                response =>
                {
                    DebugLog("GetUserProfile " + DateTime.Now + " : response");
                    DebugLog("GetUserProfile : " + response.Text + "\n\n");

                    // Deserialized even when both callbacks are null; Id and Photo are decoded
                    // before the status check, and a missing field stays null.
                    ProfileResponse responceData = JsonConvert.DeserializeObject<ProfileResponse>(response.Text);
                    responceData.Id = ReplaceASCIICodes(responceData.Id);
                    responceData.Photo = ReplaceASCIICodes(responceData.Photo);
                    if (responceData.status == 0)
                    {
                        if (onSuccess != null)
                        {
                            onSuccess(responceData);
                        }
                    }
                    else
                    {
                        if (onFail != null)
                        {
                            onFail(responceData.status);
                        }
                    }
                    return;
                },
                error =>
                {
                    DebugLog(string.Format("GetUserProfile result: fail\nerror: {0}", ViberResponseStatus.GetErrorNameByCode(error)));
                    if (onFail != null)
                    {
                        onFail(error);
                    }

                    return;
                }
            ));
        }

        /// <summary>
        /// Stopping any running poll first keeps at most one polling loop per component.
        /// </summary>
        public void StartCheckingPlayerStatus(string userID)
        {
            StopCheckingPlayerStatus();
            _checkStatusCoroutine = StartCoroutine(CoroutineCheckingPlayerStatus(userID));
        }

        public void StopCheckingPlayerStatus()
        {
            if (_checkStatusCoroutine != null)
            {
                StopCoroutine(_checkStatusCoroutine);
                _checkStatusCoroutine = null;
            }
        }

        /// <summary>
        /// Handle of the polling coroutine; it is null when none runs, and StopCheckingPlayerStatus
        /// then does nothing.
        /// </summary>
        Coroutine _checkStatusCoroutine;
        /// <summary>
        /// Checks at once, then every 600 seconds (10 * 60) until stopped; the callbacks are null,
        /// so results and errors only reach the log.
        /// </summary>
        IEnumerator CoroutineCheckingPlayerStatus(string userID)
        {
            while (true)
            {
                CheckPlayingStatus(userID, null, null);
                yield return new WaitForSeconds(10 * 60);
            }
        }

        /// <summary>
        /// Unlike GetUserProfile, the body's status is not checked, and the reply is deserialized
        /// and its friends decoded only when onSuccess is given.
        /// </summary>
        public void GetFriendsList(Action<FriendListResponse> onSuccess, Action<int> onFail = null)
        {
            string url = _viberConfiguration.RequestURL + ViberRequest.GetFriendList;
            HTTP.Request request = new HTTP.Request("POST", url);
            var requestTest = new { token = _accessToken };
            request.Text = JsonConvert.SerializeObject(requestTest);
            DebugLog("GetFriendsList " + DateTime.Now + " : " + url + "\n---\n\nrequest\n\n");
            DebugLog("GetFriendsList + " + JsonConvert.SerializeObject(requestTest) + "\n\n\nwait response\n----\n");
            StartCoroutine(SendRequest(request,
                response =>
                {
                    DebugLog("GetFriendsList " + DateTime.Now + " : " + "respose : " + response.Text + "\n\n\n");
                    if (onSuccess != null)
                    {
                        FriendListResponse responceData = JsonConvert.DeserializeObject<FriendListResponse>(response.Text);
                        responceData.ReplaceASCIICodesInFriends();
                        onSuccess(responceData);
                    }
                },
                error =>
                {
                    DebugLog(string.Format("GetFriendsList result: fail\nerror: {0}", ViberResponseStatus.GetErrorNameByCode(error)));
                    if (onFail != null)
                    {
                        onFail(error);
                    }
                }
            ));
        }

        /// <summary>
        /// Sends an invitation to one friend, with no action link. The caller owns the sequence
        /// counter: seq is incremented, used for both the tag and the seq field, and returned at
        /// once, before any reply. Passing 4 sends seq 5 with tag ViberHeroes#5 and returns 5,
        /// which the caller passes in next time to keep tags distinct.
        /// </summary>
        public int SendInviteForUser(int seq, Friend friend, Action<Friend> onSuccess, Action<int> onFail)
        {
            seq++;
            MessageRequest viberMessage = new MessageRequest();
            viberMessage.token = _accessToken;
            viberMessage.dest = friend.Id;
            viberMessage.tag = ViberTag + seq;
            viberMessage.seq = seq;
            viberMessage.type = MessageType.Invitation;

            viberMessage.AddTextMessage(_appInject.LocalizationService.Get(AppTexts.ViberMessage_SendInvite_Desccription));
            viberMessage.AddImageMessage(_serverConfiguration.RequestURL + ConstantStatic.ViberMsgImageINVITE);
            viberMessage.AddCaptionMessage(_appInject.LocalizationService.Get(AppTexts.ViberMessage_SendInvite_Button));

            // A reply with status 0 goes to onSuccess with the same friend; a nonzero status goes
            // to onFail, and with a null onFail it is neither reported nor logged.
            SendViberMessage(viberMessage,
                response =>
                {
                    if (response.status == 0 && onSuccess != null)
                    {
                        onSuccess(friend);
                    }
                    else if (response.status != 0 && onFail != null)
                    {
                        DebugLog(string.Format("SendInviteForUser result: fail\nerror: {0}", ViberResponseStatus.GetErrorNameByCode(response.status)));
                        onFail(response.status);
                    }
                },
                errorCode =>
                {
                    DebugLog(string.Format("SendInviteForUser result: fail\nerror: {0}", ViberResponseStatus.GetErrorNameByCode(errorCode)));
                    if (onFail != null)
                    {
                        onFail(errorCode);
                    }
                }
            );
            return seq;
        }

        public int SendGiftForUser(int seq, Friend friend, Action<Friend> onSuccess, Action<int> onFail)
        {
            seq++;
            MessageRequest viberMessage = new MessageRequest();
            viberMessage.token = _accessToken;
            viberMessage.dest = friend.Id;
            viberMessage.tag = ViberTag + seq;
            viberMessage.seq = seq;
            viberMessage.type = MessageType.Help;

            viberMessage.AddTextMessage(_appInject.LocalizationService.Get(AppTexts.ViberMessage_SendGift_Description));
            viberMessage.AddImageMessage(_serverConfiguration.RequestURL + ConstantStatic.ViberMsgImageGIFT);
            viberMessage.AddCaptionMessage(_appInject.LocalizationService.Get(AppTexts.ViberMessage_SendGift_Button));
            viberMessage.AddActionMessage("vb" + _viberConfiguration.AppId + "://");

            SendViberMessage(viberMessage,
                response =>
                {
                    if (response.status == 0 && onSuccess != null)
                    {
                        onSuccess(friend);
                    }
                    else if (response.status != 0 && onFail != null)
                    {
                        DebugLog(string.Format("SendGiftForUser result: fail\nerror: {0}", ViberResponseStatus.GetErrorNameByCode(response.status)));
                        onFail(response.status);
                    }
                },
                errorCode =>
                {
                    DebugLog(string.Format("SendGiftForUser result: fail\nerror: {0}", ViberResponseStatus.GetErrorNameByCode(errorCode)));
                    if (onFail != null)
                    {
                        onFail(errorCode);
                    }
                }
            );
            return seq;
        }

        /// <summary>
        /// The text joins the first localized part, the level number and the second part with
        /// single spaces, so level 12 puts 12 between the two parts. Sequence and reply handling
        /// match the other Send methods.
        /// </summary>
        public int SendBragsBeatMeForUser(int seq, int levelNumber, Friend friend, Action<Friend> onSuccess, Action<int> onFail)
        {
            seq++;
            string beatMe = _appInject.LocalizationService.Get(AppTexts.ViberMessage_SendBrag_Desccription1);
            string proveMe = _appInject.LocalizationService.Get(AppTexts.ViberMessage_SendBrag_Desccription2);

            MessageRequest viberMessage = new MessageRequest();
            viberMessage.token = _accessToken;
            viberMessage.dest = friend.Id;
            viberMessage.tag = ViberTag + seq;
            viberMessage.seq = seq;
            viberMessage.type = MessageType.BragsBeatMe;

            viberMessage.AddTextMessage(string.Format("{0} {1} {2}", beatMe, levelNumber, proveMe));
            viberMessage.AddImageMessage(_serverConfiguration.RequestURL + ConstantStatic.ViberMsgImageTEASE);
            viberMessage.AddCaptionMessage(_appInject.LocalizationService.Get(AppTexts.ViberMessage_SendBrag_Button));
            viberMessage.AddActionMessage("vb" + _viberConfiguration.AppId + "://");

            SendViberMessage(viberMessage,
                response =>
                {
                    if (response.status == 0 && onSuccess != null)
                    {
                        onSuccess(friend);
                    }
                    else if (response.status != 0 && onFail != null)
                    {
                        DebugLog(string.Format("SendBragsBeatMeForUser result: fail\nerror: {0}", ViberResponseStatus.GetErrorNameByCode(response.status)));
                        onFail(response.status);
                    }
                },
                errorCode =>
                {
                    DebugLog(string.Format("SendBragsBeatMeForUser result: fail\nerror: {0}", ViberResponseStatus.GetErrorNameByCode(errorCode)));
                    if (onFail != null)
                    {
                        onFail(errorCode);
                    }
                }
            );
            return seq;
        }

        /// <summary>
        /// Addressed to dest "0" rather than to a friend, with fixed English text and caption and
        /// the gift image. onSuccess takes no argument because there is no friend to hand back.
        /// </summary>
        public int SendRewardForUser(int seq, Action onSuccess, Action<int> onFail)
        {
            seq++;
            MessageRequest viberMessage = new MessageRequest();
            viberMessage.token = _accessToken;
            viberMessage.dest = "0";
            viberMessage.tag = ViberTag + seq;
            viberMessage.seq = seq;
            viberMessage.type = MessageType.Reward;

            viberMessage.AddTextMessage("Reward");
            viberMessage.AddImageMessage(_serverConfiguration.RequestURL + ConstantStatic.ViberMsgImageGIFT);
            viberMessage.AddCaptionMessage("Click To Play");
            viberMessage.AddActionMessage("vb" + _viberConfiguration.AppId + "://");

            SendViberMessage(viberMessage,
                response =>
                {
                    if (response.status == 0 && onSuccess != null)
                    {
                        onSuccess();
                    }
                    else if (response.status != 0 && onFail != null)
                    {
                        DebugLog(string.Format("SendRewardForUser result: fail\nerror: {0}", ViberResponseStatus.GetErrorNameByCode(response.status)));
                        onFail(response.status);
                    }
                },
                errorCode =>
                {
                    DebugLog(string.Format("SendRewardForUser result: fail\nerror: {0}", ViberResponseStatus.GetErrorNameByCode(errorCode)));
                    if (onFail != null)
                    {
                        onFail(errorCode);
                    }
                }
            );
            return seq;
        }

        /// <summary>
        /// Posts any MessageRequest as JSON to the sending endpoint and passes the deserialized
        /// MessageResponse to onSuccess without checking its status; the Send methods above do that
        /// check.
        /// </summary>
        public void SendViberMessage(MessageRequest message, Action<MessageResponse> onSuccess, Action<int> onFail = null)
        {
            string url = _viberConfiguration.RequestURL + ViberRequest.SendingMessages;
            HTTP.Request request = new HTTP.Request("POST", url);

            String jsonc = JsonConvert.SerializeObject(message);
            DebugLog(url + "\n\nrequest\n\n---\nType Message : " + message.type);
            DebugLog(JsonConvert.SerializeObject(message) + "\n\nresponse\n\n---");
            request.Text = jsonc;
            StartCoroutine(SendRequest(request,
                response =>
                {
                    DebugLog(response.Text + "\n\n\n");
                    if (onSuccess != null)
                    {
                        onSuccess(JsonConvert.DeserializeObject<MessageResponse>(response.Text));
                    }
                },
                errorCode =>
                {
                    DebugLog(string.Format("SendViberMessage result: fail\nerror: {0}", ViberResponseStatus.GetErrorNameByCode(errorCode)));
                    if (onFail != null)
                    {
                        onFail(errorCode);
                    }
                }
            ));
        }

        /// <summary>
        /// Puts photoId into the share host's photo URL template with string.Format and downloads
        /// it; the callback gets the texture, or null on an empty id or a download error.
        /// </summary>
        public void DownloadPhoto(string photoId, Action<Texture2D> onComplete)
        {
            // An empty id reports null to the caller, and no download is attempted.
            if (string.IsNullOrEmpty(photoId) && onComplete != null)
            {
                onComplete(null);
                return;
            }
            string tmpURL = _viberConfiguration.ShareURL + ViberRequest.ShareHostDownloadPhoto;
            string url = string.Format(tmpURL, photoId);

            DebugLog("Begin Download photo " + photoId + "\n\n" + url + "\n");
            StartCoroutine(DownloadPhotoProcess(url, onComplete));
        }

        /// <summary>
        /// Uses Unity's WWW; any non-null error gives the callback null instead of a texture.
        /// </summary>
        IEnumerator DownloadPhotoProcess(string url, Action<Texture2D> OnComplete)
        {
            WWW www = new WWW(url);

            yield return www;

            if (www.error != null)
            {
                DebugLog("Download Photo error : " + www.error);
                if (OnComplete != null)
                {
                    OnComplete(null);
                }
                yield break;
            }
            if (OnComplete != null)
            {
                DebugLog("Download Photo : Done");
                OnComplete(www.texture);
            }
        }

        /// <summary>
        /// Shared transport for every request, with one onFail code for all failures: -1 means no
        /// network and nothing is sent, -2 means the send threw, and any other code is the HTTP
        /// status. Only status 200 reaches onSuccess, so a 404 reply calls onFail(404) and never
        /// onSuccess.
        /// </summary>
        IEnumerator SendRequest(HTTP.Request request, Action<HTTP.Response> onSuccess, Action<int> onFail)
        {
            if (!NetworkService.IsConnect())
            {
                if (onFail != null)
                {
                    onFail(-1);
                }
                yield break;
            }

            yield return request.Send();

            if (request.exception != null)
            {
                DebugLog("exception : " + request.exception + string.Empty);

                if (onFail != null)
                {
                    onFail(-2);
                }

                yield break;
            }

            HTTP.Response response = request.response;
            if (response.status != 200)
            {
                DebugLog("ERROR : " + response.status + " " + ViberResponseStatus.GetErrorNameByCode(response.status));

                if (onFail != null)
                {
                    onFail(response.status);
                }

                yield break;
            }

            if (onSuccess != null)
            {
                onSuccess(response);
            }
        }

        private Dictionary<string, string> getParameters(string uri)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            string[] urlParts = uri.Split('?');
            string[] keyValPairs = urlParts[1].Split('&');
            string key = urlParts[0].Substring(urlParts[0].LastIndexOf('/') + 1);
            dict.Add(key, string.Empty);
            DebugLog(urlParts[0]);
            DebugLog(key);

            foreach (string pair in keyValPairs)
            {
                int idx = pair.IndexOf('=');
                dict.Add(pair.Substring(0, idx), pair.Substring(idx + 1));
            }

            return dict;
        }

        /// <summary>
        /// Decodes only %2B to + and %2F to /, case-sensitively; other percent codes stay as they
        /// are. Example: a%2Fb%2Bc becomes a/b+c.
        /// </summary>
        private string ReplaceASCIICodes(string str)
        {
            // A reply without the field, as an error status is, has nothing to decode.
            if (str == null)
            {
                return null;
            }
            str = str.Replace("%2B", "+");
            str = str.Replace("%2F", "/");

            return str;
        }
    }
}
