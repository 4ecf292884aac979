/*
 * Connects the current player to Viber and reports the outcome through ViberConnectSuccessSignal.
 * It also keeps the player's session, profile, friends and avatars in step with the service.
 * Initialize sets the service's connection callbacks. On completion the access token is copied to
 * the player, and LoadViberProfile fetches the profile and then the friends list, resetting toward
 * a guest state on failure. Invite, gift, brag and reward sends pass the player's MessageSeq
 * through the service, store the returned value and save the player locally. Friend photos
 * download one at a time, through a recursive chain that advances only when the previous download
 * calls back.
 */
using System;
using Common.Utils;
using Modules.App.Controller.Commands.Base;
using Modules.App.Data.Users;
using Modules.App.Services.Const;
using Modules.App.Services.Error;
using Modules.App.Services.Localization;
using Modules.App.Services.Network;
using Modules.App.Services.Resource.Sprites.Const;
using Modules.App.Services.Viber;
using Modules.App.Services.Viber.Type;
using Modules.App.Services.Viber.Response;
using UnityEngine;

namespace Modules.App.Controller.Commands
{
	public class ViberCommands : CommandsBase
	{
		private const int NumberAttemptsFroPhotos = 3;

		public ViberCommands() : base()
		{

		}

		/// <summary>
		/// The connection callbacks are assigned, not added, so a later assignment replaces these
		/// handlers; Release sets them back to null.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			ViberService.OnConnectionComplete = ConnectionAsViberCompleted;
			ViberService.OnConnectionCanceled = ConnectionAsViberCanceled;
		}

		/// <summary>
		/// Clears OnConnectionComplete and OnConnectionCanceled, set in Initialize.
		/// </summary>
		public override void Release()
		{
			ViberService.OnConnectionComplete = null;
			ViberService.OnConnectionCanceled = null;

			base.Release();
		}

		private void DebugLog(string log)
		{
			DebugUtils.Log(log, DebugGroup.Viber);
		}

		public bool HasInternet()
		{
			return NetworkService.IsConnect();
		}

		public bool HasViberApplication()
		{
			return _appInject.ViberService.HasViberApplication();
		}

		/// <summary>
		/// The only test is a non-empty token on the current player; the token is not checked
		/// against the service here.
		/// </summary>
		public bool HasViberAuth()
		{
			Player currentPlayer = _appInject.PlayerModel.CurrentPlayer;
			return !string.IsNullOrEmpty(currentPlayer.Token);
		}

		/// <summary>
		/// Starts a connection only when the app is installed; otherwise the player's answer in the
		/// no-app dialog decides which result is dispatched.
		/// </summary>
		public void CheckAndConnectionToViber()
		{
			if (HasViberApplication() == true)
			{
				Debug.Log("Viber is installed.");
				_appInject.ViberService.Connection();
			}
			else
			{
				_appInject.UIService.ShowNoViberDialog(MobileDialog_NoViberDialogResult);
			}
		}

		/// <summary>
		/// YES opens the redirect URL and dispatches Wait instead of starting a connection, NO
		/// dispatches Nope, and any other result dispatches nothing.
		/// </summary>
		private void MobileDialog_NoViberDialogResult(MNDialogResult result)
		{
			switch (result)
			{
				case MNDialogResult.YES:
					_appInject.AnalyticsService.OpenAdjustRedirectURL();
					_appInject.ViberConnectSuccessSignal.Dispatch(ResultConnection.Wait);
					break;
				case MNDialogResult.NO:
					_appInject.ViberConnectSuccessSignal.Dispatch(ResultConnection.Nope);
					break;
			}
		}

		public void ConnectionToViber()
		{
			_appInject.ViberService.Connection();
		}

		/// <summary>
		/// Does nothing while offline; otherwise the service checks status for the current player's
		/// UserId.
		/// </summary>
		public void StartCheckingPlayerStatus()
		{
			if (HasInternet() == false)
				return;

			Player currentPlayer = _appInject.PlayerModel.CurrentPlayer;

			_appInject.ViberService.StartCheckingPlayerStatus(currentPlayer.UserId);
		}

		public void StopCheckingPlayerStatus()
		{
			_appInject.ViberService.StopCheckingPlayerStatus();
		}

		/// <summary>
		/// Fails with ViberInvalidData when the id is not in FriendModel. The service returns the
		/// next message sequence number, which is written back to the player before the event is
		/// logged and the player saved, so the next send starts from the updated value. Service
		/// error codes are mapped to AppErrorStatus before they reach onFail.
		/// </summary>
		public void SendInviteForUser(string userId, Action<Friend> onSuccess, Action<AppErrorStatus> onFail)
		{
			Friend sender = _appInject.FriendModel.GetFriend(userId);
			if (sender == null)
			{
				if (onFail != null)
				{
					onFail.Invoke(AppErrorStatus.ViberInvalidData);
				}

				return;
			}

			Player currentPlayer = _appInject.PlayerModel.CurrentPlayer;

			int messageSeq = currentPlayer.MessageSeq;
			messageSeq = _appInject.ViberService.SendInviteForUser(messageSeq, sender, onSuccess, (errorCode) =>
			{
				if (onFail != null)
				{
					onFail.Invoke(AppError.GetViberErrorStatus(errorCode));
				}
			});
			currentPlayer.MessageSeq = messageSeq;

			_appInject.AnalyticsService.LogAdjustEvent("InviteSent");

			_appInject.PlayerCommands.SaveLocalPlayer(true);
		}

		/// <summary>
		/// Handles the sequence number as SendInviteForUser does, but an unknown friend reports -1,
		/// service error codes reach onFail unmapped, and no analytics event is logged.
		/// </summary>
		public void SendGiftForUser(string userId, Action<Friend> onSuccess, Action<int> onFail)
		{
			Friend sender = _appInject.FriendModel.GetFriend(userId);
			if (sender == null)
			{
				if (onFail != null)
				{
					onFail.Invoke(-1);
				}

				return;
			}

			Player currentPlayer = _appInject.PlayerModel.CurrentPlayer;

			int messageSeq = currentPlayer.MessageSeq;
			messageSeq = _appInject.ViberService.SendGiftForUser(messageSeq, sender, onSuccess, onFail);
			currentPlayer.MessageSeq = messageSeq;

			_appInject.PlayerCommands.SaveLocalPlayer(true);
		}

		#region Friend Tournament

		/// <summary>
		/// Uses the same sequence and save steps, also passing levelNumber; an unknown friend
		/// reports -1.
		/// </summary>
		public void SendBragsBeatForUser(string userId, int levelNumber, Action<Friend> onSuccess, Action<int> onFail)
		{
			Friend sender = _appInject.FriendModel.GetFriend(userId);
			if (sender == null)
			{
				if (onFail != null)
				{
					onFail.Invoke(-1);
				}

				return;
			}

			Player currentPlayer = _appInject.PlayerModel.CurrentPlayer;

			int messageSeq = currentPlayer.MessageSeq;
			messageSeq = _appInject.ViberService.SendBragsBeatMeForUser(messageSeq, levelNumber, sender, onSuccess, onFail);
			currentPlayer.MessageSeq = messageSeq;

			_appInject.PlayerCommands.SaveLocalPlayer(true);
		}

		/// <summary>
		/// Needs no friend lookup; it only advances the sequence number through the service and
		/// saves the player.
		/// </summary>
		public void SendRewardForCurrent(Action onSuccess, Action<int> onFail)
		{
			Player currentPlayer = _appInject.PlayerModel.CurrentPlayer;

			int messageSeq = currentPlayer.MessageSeq;
			messageSeq = _appInject.ViberService.SendRewardForUser(messageSeq, onSuccess, onFail);
			currentPlayer.MessageSeq = messageSeq;

			_appInject.PlayerCommands.SaveLocalPlayer(true);
		}

		#endregion   // Friend Tournament

		/// <summary>
		/// Stops the server wait, copies the service token to the player and counts the connection
		/// even when the token is empty. An empty token dispatches Nope without loading the
		/// profile; otherwise the result of the profile load is dispatched.
		/// </summary>
		private void ConnectionAsViberCompleted()
		{
			_appInject.ServerCommands.StopTimeWait();

			Player currentPlayer = _appInject.PlayerModel.CurrentPlayer;

			currentPlayer.Token = _appInject.ViberService.AccessToken;
			currentPlayer.NumberConnectViber++;

			if (String.IsNullOrEmpty(currentPlayer.Token) == true)
			{
				_appInject.ViberConnectSuccessSignal.Dispatch(ResultConnection.Nope);
				return;
			}

			LoadViberProfile((value) => {
				_appInject.ViberConnectSuccessSignal.Dispatch(value);
			});
		}

		private void ConnectionAsViberCanceled()
		{
			_appInject.ViberConnectSuccessSignal.Dispatch(ResultConnection.Nope);
		}

		/// <summary>
		/// Switches to a guest session by marking the session type as asked and clearing name,
		/// photo and token. UserId is cleared only when a token was present, so a player who was
		/// already a guest keeps their id. The service token is cleared too before the save.
		/// </summary>
		public void ConnectionAsGuestCompleted()
		{
			Player currentPlayer = _appInject.PlayerModel.CurrentPlayer;

			currentPlayer.IsAskedTypeSession = true;
			currentPlayer.Photo = string.Empty;
			currentPlayer.Name = string.Empty;

			if (string.IsNullOrEmpty(currentPlayer.Token) == false)
			{
				currentPlayer.UserId = string.Empty;
			}
			currentPlayer.Token = string.Empty;

			currentPlayer.NumberConnectGuest++;

			_appInject.ViberService.AccessToken = string.Empty;

			_appInject.PlayerCommands.SaveLocalPlayer(true);
		}

		/// <summary>
		/// Derives the type from two fields: not asked gives None, asked with an empty token gives
		/// Guest, and asked with a token gives Viber.
		/// </summary>
		public TypeSession GetTypeSession()
		{
			Player currentPlayer = _appInject.PlayerModel.CurrentPlayer;

			if (currentPlayer.IsAskedTypeSession == false)
			{
				return TypeSession.None;
			}

			if (currentPlayer.IsAskedTypeSession == true && string.IsNullOrEmpty(currentPlayer.Token) == true)
			{
				return TypeSession.Guest;
			}

			return TypeSession.Viber;
		}

		/// <summary>
		/// Rejects statuses 1 to 6 and 10; every other value, including 7 and 9, is accepted.
		/// </summary>
		private bool IsValidStatus(int status)
		{
			switch (status)
			{
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 10:
					return false;

				case 7:
				case 9:
				default:
					return true;
			}
		}

		/// <summary>
		/// Runs asynchronously, so the End line is logged when the request is issued, not when it
		/// finishes. Each callback path calls OnComplete when it is set: Exception for a rejected
		/// status or a profile failure, Error for a friends-list failure, and Success after all
		/// friends are added.
		/// </summary>
		public void LoadViberProfile(Action<ResultConnection> OnComplete = null)
		{
			DebugLog("LoadViberProfile : Begin ~ " + System.DateTime.Now);

			Player currentPlayer = _appInject.PlayerModel.CurrentPlayer;

			_appInject.ViberService.GetUserProfile(
				(ProfileResponse profile) => {
					if (!IsValidStatus(profile.status)) {
						ResetToGuestSession();

						if (OnComplete != null) {
							OnComplete(ResultConnection.Exception);
						}
						return;
					}

					// The profile overwrites the player's fields, and the avatar starts as the
					// default player sprite with IsSilhouette set, so the photo chain will fetch
					// it later.
					currentPlayer.IsAskedTypeSession = true;
					currentPlayer.UserId = profile.Id;
					currentPlayer.Name = profile.Name;
					currentPlayer.Photo = profile.Photo;
					currentPlayer.IsSilhouette = true;
					currentPlayer.Avatar = GetDefaultAvatar();

					// RTL is detected on the raw name before reversal; an empty result falls back
					// to a localized placeholder marked with isFakeName.
					currentPlayer.IsRTL = LocalizationService.IsRTLName(currentPlayer.Name);
					currentPlayer.Name = LocalizationService.ReverseName(currentPlayer.Name, currentPlayer.IsRTL);
					if (string.IsNullOrEmpty(currentPlayer.Name)) {
						currentPlayer.Name = _appInject.LocalizationService.Get(AppTexts.PlayerName_You_Placeholder_LevelTarget);
						currentPlayer.isFakeName = true;
					} else {
						currentPlayer.isFakeName = false;
					}

					_appInject.ViberService.GetFriendsList((friends) => {
						// The entry whose key equals the player's own UserId is skipped, so the
						// player is never added as their own friend.
						foreach (var idToFriend in friends.AppAddressBook)
						{
							if (idToFriend.Key.Equals(currentPlayer.UserId))
							{
								continue;
							}

							Friend friend = new Friend();
							friend.Id = idToFriend.Key;
							friend.IsSilhouette = true;
							friend.Photo = idToFriend.Value.Photo;
							friend.HasGame = idToFriend.Value.Has;
							friend.Avatar = GetDefaultAvatar(true);

							friend.IsRTL = LocalizationService.IsRTLName(idToFriend.Value.Name);
							friend.Name = LocalizationService.ReverseName(idToFriend.Value.Name, friend.IsRTL);
							if (string.IsNullOrEmpty(friend.Name))
							{
								friend.Name = _appInject.LocalizationService.Get(AppTexts.FriendName_Placeholder);
								friend.isFakeName = true;
							}
							else
							{
								friend.isFakeName = false;
							}

							_appInject.FriendModel.AddFriend(friend);
						}

						if (OnComplete != null)
						{
							OnComplete(ResultConnection.Success);
						}

					}, (errorCode) => {
						ResetToGuestSession();

						if (OnComplete != null) {
							OnComplete(ResultConnection.Error);
						}
					});
				},

				(errorCode) => {
					ResetToGuestSession();

					if (OnComplete != null) {
						OnComplete(ResultConnection.Exception);
					}
				}
			);

			DebugLog("LoadViberProfile : End ~ " + System.DateTime.Now);
		}

		/// <summary>
		/// Clears the service token, then checks the stored player record rather than the in-memory
		/// one. A stored token triggers a full game-data reset; otherwise the local player is
		/// reloaded with argument 0.
		/// </summary>
		private void ResetToGuestSession()
		{
			_appInject.ViberService.AccessToken = string.Empty;
			Player player = _appInject.PlayerCommands.GetPlayerFromDB();
			if (!string.IsNullOrEmpty(player.Token)) {
				_appInject.PlayerCommands.ResetAllGameData();
			} else {
				_appInject.PlayerCommands.LoadLocalPlayer(0);
			}
		}

		public Sprite GetDefaultAvatar(bool friend = false)
		{
			if (friend == true)
			{
				return _appInject.SpriteProvider.Get(AppSprites.AvatarDefaultFriends);
			}
			else
			{
				return _appInject.SpriteProvider.Get(AppSprites.AvatarDefaultPlayer);
			}
		}

		/// <summary>
		/// Starts the sequential download chain at index 0 of the given ids.
		/// </summary>
		public void DownloadFriendsPhoto(string[] friendsIds)
		{
			DownloadFriendsPhotoProcess(0, friendsIds);
		}

		/// <summary>
		/// Puts the current player first and then each FriendModel key, so the array length is the
		/// friend count plus one.
		/// </summary>
		public void DownloadFriendsPhoto()
		{
			string[] playerFriendsId = new string[_appInject.FriendModel.Friends.Count + 1];

			playerFriendsId[0] = _appInject.PlayerModel.CurrentPlayer.UserId;

			int idx = 1;
			foreach (var friend in _appInject.FriendModel.Friends)
			{
				playerFriendsId[idx] = friend.Key;
				++idx;
			}

			DownloadFriendsPhotoProcess(0, playerFriendsId);
		}

		/// <summary>
		/// Processes one index per step and stops at the end of keys or when the connection model
		/// reports disconnected, leaving the remaining ids for a later call. An id not in
		/// FriendModel may match the current player. Missing users, users whose avatar is no longer
		/// a silhouette, and users without a photo id are skipped at once. Otherwise the next step
		/// waits for DownloadPhoto's callback, so only one download runs at a time.
		/// </summary>
		private void DownloadFriendsPhotoProcess(int idx, string[] keys)
		{
			if (idx > keys.Length - 1)
				return;

			if (_appInject.ConnectionModel.IsConnected == false)
				return;

			User friend = _appInject.FriendModel.GetFriend(keys[idx]);
			if (friend == null && _appInject.PlayerModel.CurrentPlayer.UserId.Equals(keys[idx]))
			{
				friend = _appInject.PlayerModel.CurrentPlayer;
			}

			if (friend == null || !friend.IsSilhouette)
			{
				DownloadFriendsPhotoProcess(++idx, keys);
				return;
			}

			if (string.IsNullOrEmpty(friend.Photo))
			{
				DownloadFriendsPhotoProcess(++idx, keys);
			}
			else
			{
				DownloadPhoto(friend, () => {
					DownloadFriendsPhotoProcess(idx + 1, keys);
				});
			}
		}

		/// <summary>
		/// Calls onComplete on every path, including an empty photo id and a null texture, which
		/// the chain in DownloadFriendsPhotoProcess needs in order to advance. A null texture
		/// restores the friend default avatar. Success builds a sprite pivoted at its centre,
		/// clears IsSilhouette and dispatches FriendAvatarUpdateSignal.
		/// </summary>
		public void DownloadPhoto(User user, Action onComplete)
		{
			if (String.IsNullOrEmpty(user.Photo))
			{
				if (onComplete != null)
				{
					onComplete();
				}

				return;
			}

			_appInject.ViberService.DownloadPhoto(user.Photo,
				(Texture2D texture) =>
				{
					if (texture == null)
					{
						user.IsSilhouette = true;
						user.Avatar = GetDefaultAvatar(true);

						if (onComplete != null)
						{
							onComplete();
						}

						return;
					}

					user.Avatar = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
					user.IsSilhouette = false;

					_appInject.FriendAvatarUpdateSignal.Dispatch(user);

					if (onComplete != null)
					{
						onComplete();
					}
				});
		}

		/// <summary>
		/// Returns the sprite through the callback instead of storing it on a user; null is passed
		/// for an empty id or a null texture, and no signal is dispatched.
		/// </summary>
		public void DownloadPhoto(string photoId, Action<Sprite> onCoplete)
		{
			if (String.IsNullOrEmpty(photoId))
			{
				if (onCoplete != null)
				{
					onCoplete(null);
				}

				return;
			}

			_appInject.ViberService.DownloadPhoto(photoId,
				(Texture2D texture) =>
				{
					if (texture == null)
					{
						if (onCoplete != null)
						{
							onCoplete(null);
						}

						return;
					}

					if (onCoplete != null)
					{
						onCoplete(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
					}
				});
		}
	}
}
