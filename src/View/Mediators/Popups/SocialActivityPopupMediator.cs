/*
 * Mediates the social popup and its two tabs, gift and invite: it splits friends by whether they
 * have the game, sends gifts and invites through the server commands, and keeps each friend's
 * buttons and countdowns current. Each invite goes through the shared invite confirm popup, whose
 * events this mediator also handles, and that popup's UserID carries the friend between the two.
 * Buttons are disabled as soon as a request starts and re-enabled on connection or server failure.
 * A once-a-minute timer driven from Update refreshes friend timers from FriendModel, and server
 * time arriving by signal feeds the same model.
 */
using System;
using System.Collections.Generic;
using Modules.App.Data;
using Modules.App.Data.Gifts;
using Modules.App.Data.Rewards;
using Modules.App.Data.Users;
using Modules.App.Services;
using Modules.App.Services.Analytics;
using Modules.App.Services.Const;
using Modules.App.Services.Error;
using Modules.App.Services.Network.Data;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;
using UnityEngine;

namespace Modules.App.View.Mediators.Popups
{
    public class SocialActivityPopupMediator : PopupViewMediator
    {
        /// <summary>
        /// Period in seconds between friend-state refreshes after the first, aligned tick.
        /// </summary>
        private const int SecondsForUpdate = 60;
        
        /// <summary>
        /// Seconds until the next refresh; decremented each frame in Update.
        /// </summary>
        private float _timeLeft;
        
        private SocialActivityPopup _socialActivityPopup;
        private InviteConfirmPopup _inviteConfirmPopup;
        private InformationPopup _informationPopup;

        private Player _currentPlayer{get{return _appInject.PlayerModel.CurrentPlayer;}}
        
        protected override void Activation()
        {
            _socialActivityPopup = (SocialActivityPopup) _view;
            // The confirm and information popups are taken from UIService rather than from this
            // view, so their handlers have to be detached in Deactivation as well.
            _inviteConfirmPopup = _appInject.UIService.InviteConfirmPopup;
            
            _informationPopup = _appInject.UIService.InformationPopup;

            _socialActivityPopup.Showing += SocialActivityPopup_Showing;
            _socialActivityPopup.Hiding += SocialActivityPopup_Hiding;
            _socialActivityPopup.InviteButtonClicked += SocialActivityPopup_InviteClicked;
            _socialActivityPopup.SendGiftButtonClicked += SocialActivityPopup_SendGiftClicked;
            _socialActivityPopup.SwitchPopupTypeButtonClicked += SocialActivityPopup_SwitchPopupTypeClicked;
            _socialActivityPopup.CloseButtonClicked += SocialActivityPopup_CloseClicked;
            
            _inviteConfirmPopup.ConfirmInviteButtonClicked += InviteConfirmPopup_ConfirmInviteClicked;
            _inviteConfirmPopup.CloseButtonClicked += InviteConfirmPopup_CloseInviteClicked;
            
            _appInject.FriendAvatarUpdateSignal.AddListener(SocialActivity_UpdateFriendAvatars);
			_appInject.PlayerSocialPointsChangedSignal.AddListener(SocialActivity_ChangeSocialPoint);
            _appInject.ViberDownloadDataCompletedSignal.AddListener(SocialActivity_ViberDownloadDataCompleted);
            _appInject.CurrentTTimeFromServerSignal.AddListener(AppContext_CurretTimeOfServer);
        }

        protected override void Deactivation()
        {
            _socialActivityPopup.Showing -= SocialActivityPopup_Showing;
            _socialActivityPopup.Hiding -= SocialActivityPopup_Hiding;
            _socialActivityPopup.InviteButtonClicked -= SocialActivityPopup_InviteClicked;
            _socialActivityPopup.SendGiftButtonClicked -= SocialActivityPopup_SendGiftClicked;
            _socialActivityPopup.SwitchPopupTypeButtonClicked -= SocialActivityPopup_SwitchPopupTypeClicked;
            _socialActivityPopup.CloseButtonClicked -= SocialActivityPopup_CloseClicked;
            
            _inviteConfirmPopup.ConfirmInviteButtonClicked -= InviteConfirmPopup_ConfirmInviteClicked;
            _inviteConfirmPopup.CloseButtonClicked -= InviteConfirmPopup_CloseInviteClicked;
            
            _appInject.FriendAvatarUpdateSignal.RemoveListener(SocialActivity_UpdateFriendAvatars);
	        _appInject.PlayerSocialPointsChangedSignal.RemoveListener(SocialActivity_ChangeSocialPoint);
            _appInject.ViberDownloadDataCompletedSignal.RemoveListener(SocialActivity_ViberDownloadDataCompleted);
            _appInject.CurrentTTimeFromServerSignal.RemoveListener(AppContext_CurretTimeOfServer);
            
            // Panel items are cleared on deactivation, so a later activation starts with empty
            // panels.
            _socialActivityPopup.ResetAllGiftPanelItems();
            _socialActivityPopup.ResetAllInvitePanelItems();
            _socialActivityPopup = null;
        }

        private void SocialActivityPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();

            // The information popup is marked modal only while this popup is open; Hiding sets it
            // back to false.
            _informationPopup.IsModalPopup = true;
            
            _socialActivityPopup.Setup();

            // Any type other than GiftPopup gets the invite text, which matches the value chosen
            // by GetSocialPoint.
            _socialActivityPopup.SetMessageText(_socialActivityPopup.SocialActivityPopupType != SocialActivityPopupType.GiftPopup
                ? _appInject.LocalizationService.Get(AppTexts.SocialActivity_InviteTabMessage)
                :  _appInject.LocalizationService.Get(AppTexts.SocialActivity_GiftTabMessage));

            _socialActivityPopup.SetMessageValue(GetSocialPoint());
            
            // The level array from SocialCommands and the player's current points together drive
            // the progress bar; the same pair is recomputed whenever the points change.
            int[] socialLevelArray = _appInject.SocialCommands.GetSocialLevel(_currentPlayer.SocialLevel);
            _socialActivityPopup.SetupSocialPointsProgressBarPanel(socialLevelArray, _currentPlayer.SocialPoints);
            
            SetupFriends();
            
            //Счетчик для обновления френдлиста.
            SocialPopupMediator_TimerTick();
            // Aligns the next tick to the start of the next wall-clock minute: shown at 45 seconds
            // past the minute, the first refresh comes after 60 - 45 = 15 seconds, and then every
            // 60 seconds from Update.
            _timeLeft = SecondsForUpdate - DateTime.Now.Second;
        }

        private int GetSocialPoint()
        {
            // Starts from the gift value and switches to the invite value for any tab type other
            // than GiftPopup.
            int socialPoint = ConstantStatic.SocialGiftExp;
            if (_socialActivityPopup.SocialActivityPopupType != SocialActivityPopupType.GiftPopup)
            {
                socialPoint = ConstantStatic.SocialInviteExp;
            }
            return socialPoint;
        }

        private void SocialActivityPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
            _informationPopup.IsModalPopup = false;
        }

        private void SocialActivityPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();
            _appInject.UIService.Hide(_socialActivityPopup);
        }
        
        private void SocialActivityPopup_InviteClicked(string userID)
        {
            _appInject.SoundService.PlayClickSfx();
            // The button is disabled before the connection check, so repeat clicks cannot open the
            // confirm popup twice; the failure branch turns it back on.
            _socialActivityPopup.SetInvitePanelItemButtonEnable(userID, false);
            _appInject.ConnectionService.CheckConnection(() =>
            {
                // The id is stored in the confirm popup and read back later by its close and
                // confirm handlers.
                _inviteConfirmPopup.SetUserID(userID);
                _appInject.UIService.Show(_inviteConfirmPopup);
            }, () =>
            {
                _socialActivityPopup.SetInvitePanelItemButtonEnable(userID, true);
                _appInject.UIService.ShowNoInternetConnectionPopup();
            });
        }
        
        private void SocialActivityPopup_SendGiftClicked(string userID)
        {
            _appInject.SoundService.PlayClickSfx();
            // Kept disabled while the send is in flight, and re-enabled on no connection, on a
            // server error, or after success.
            _socialActivityPopup.SetItemSendGiftButtonEnable(userID, false);
            _appInject.ConnectionService.CheckConnection(() =>
            {
                Debug.Log("SocialActivityPopup_SendGiftClicked "+userID);
                // The error callback re-enables the button before the error code is turned into a
                // message.
                _appInject.ServerCommands.SocialSendGift(userID, ViberService_SendGiftForUser_OnSuccess, (errorCode) =>
                {
                    _socialActivityPopup.SetItemSendGiftButtonEnable(userID, true);
                    ViberService_SendGiftForUser_OnFail(errorCode);
                });
            }, () =>
            {
                _socialActivityPopup.SetItemSendGiftButtonEnable(userID, true);
                _appInject.UIService.ShowNoInternetConnectionPopup();
            });
        }
        
        private void SocialActivityPopup_SwitchPopupTypeClicked(SocialActivityPopupType socialActivityPopupType)
        {
            _appInject.SoundService.PlayClickSfx();
            // SwitchPanels runs first, because the text and value below are chosen from the
            // popup's type after the switch.
            _socialActivityPopup.SwitchPanels(socialActivityPopupType);

            _socialActivityPopup.SetMessageText(_socialActivityPopup.SocialActivityPopupType != SocialActivityPopupType.GiftPopup
                ? _appInject.LocalizationService.Get(AppTexts.SocialActivity_InviteTabMessage)
                : _appInject.LocalizationService.Get(AppTexts.SocialActivity_GiftTabMessage));

            _socialActivityPopup.SetMessageValue(GetSocialPoint());
        }
        
        private void SocialActivity_ChangeSocialPoint(int value)
        {
            // The level-up check runs before SocialLevel is read, so the bar uses the level as it
            // stands after any promotion.
            _appInject.SocialCommands.CheckSocialLevelUp();
            int[] socialLevelArray = _appInject.SocialCommands.GetSocialLevel(_currentPlayer.SocialLevel);
            _socialActivityPopup.SetupSocialPointsProgressBarPanel(socialLevelArray, _currentPlayer.SocialPoints);
        }

        private void SocialActivity_UpdateFriendAvatars(User friend)
        {
            // Signals for users who are not in FriendModel are ignored; the rest are cast to
            // Friend, and HasGame decides whether the gift item or the invite item gets the
            // avatar.
            if (!_appInject.FriendModel.HasFriend(friend.Id)) return;
            if(((Friend)friend).HasGame) _socialActivityPopup.SetGiftPanelItemAvatar(friend.Id, friend.Avatar);
            else _socialActivityPopup.SetInvitePanelItemAvatar(friend.Id, friend.Avatar);
        }

        private void SetupFriends()
        {
            // Without a player token the panels are left as they are, neither cleared nor filled.
            if(string.IsNullOrEmpty(_currentPlayer.Token)) return;

            // Both panels are cleared before refilling, so a repeat call after a data download
            // does not leave stale entries.
            _socialActivityPopup.ResetAllInvitePanelItems();
            _socialActivityPopup.ResetAllGiftPanelItems();
            List<Friend> friendsWithGame = _appInject.ClientService.GetFriendsByGame(true);
            List<Friend> friendsWithoutGame = _appInject.ClientService.GetFriendsByGame(false);
            
            _socialActivityPopup.SetGiftFriends(friendsWithGame);
            _socialActivityPopup.SetInviteFriends(friendsWithoutGame);
        }

        private void SocialActivity_ViberDownloadDataCompleted()
        {
            // Refreshes only while active; Showing rebuilds the friend lists anyway.
            if (!isActiveAndEnabled) return;
            SetupFriends();
        }
        
        private void InviteConfirmPopup_CloseInviteClicked()
        {
            // Closing the confirm dialog without sending re-enables the invite button that
            // SocialActivityPopup_InviteClicked disabled.
            _socialActivityPopup.SetInvitePanelItemButtonEnable(_inviteConfirmPopup.UserID, true);
        }

        private void InviteConfirmPopup_ConfirmInviteClicked(string userID)
        {
            _appInject.ConnectionService.CheckConnection(() =>
            {
                // The server error code picks one of three localized text sets: the invite limit,
                // the app-blocked case, or a generic message error for every other code.
                _appInject.ServerCommands.SocialInvite(userID, ViberService_SendInviteForUser_OnSuccess, (error) =>
                {
                    _socialActivityPopup.SetInvitePanelItemButtonEnable(userID, true);
                    string title;
                    string message;
                    string ok;
                    if (error == AppErrorStatus.ServerCantSendMoreInvites)
                    {
                        title = _appInject.LocalizationService.Get(AppTexts.FriendInviteError_Title);
                        message = _appInject.LocalizationService.Get(AppTexts.FriendInviteError_Desc);
                        ok = _appInject.LocalizationService.Get(AppTexts.FriendInviteError_Button);

                    }
                    else if (error == AppErrorStatus.ViberAppsApiAppBlocked)
                    {
                        title = _appInject.LocalizationService.Get(AppTexts.FriendInviteBlockError_Title);
                        message = _appInject.LocalizationService.Get(AppTexts.FriendInviteBlockError_Desc);
                        ok = _appInject.LocalizationService.Get(AppTexts.FriendInviteBlockError_Button);
                    }
                    else
                    {
                        title = _appInject.LocalizationService.Get(AppTexts.FriendMessageError_Title);
                        message = _appInject.LocalizationService.Get(AppTexts.FriendMessageError_Desc);
                        ok = _appInject.LocalizationService.Get(AppTexts.FriendMessageError_Button);
                    }
                    _appInject.UIService.ShowInformationPopup(title, message, ok);
                });
                // The confirm popup closes right after the request is sent, before any reply from
                // the server.
                _appInject.UIService.Hide(_inviteConfirmPopup);
            }, () =>
            {
                _appInject.UIService.ShowNoInternetConnectionPopup();
            });
        }

        private void ViberService_SendInviteForUser_OnSuccess(Friend friend, Reward reward)
        {
            // A successful invite leaves the button disabled.
            _socialActivityPopup.SetInvitePanelItemButtonEnable(friend.Id, false);
            
            if (reward != null)
            {
                // The reward is held in RewardModel only for the ShowRewardPopup call and cleared
                // straight after; no failure callback is given for the claim.
                _appInject.ServerCommands.SocialRewardClaim(reward.Id, list =>
                {
                    _appInject.RewardModel.CurrentReward = reward;
                    _appInject.UIService.ShowRewardPopup(RewardPopupTypes.Notification);
                    _appInject.RewardModel.CurrentReward = null;
                }, null);
            }

            _appInject.AnalyticsService.LogDDNAInviteSent(friend);
            _appInject.AnalyticsService.LogDDNAPostSent(PostObjectsTypes.Invite);
        }
        
        private void ViberService_SendGiftForUser_OnSuccess(Friend friend, Reward socialReward)
        {
            // Friend state is refreshed from the returned Friend before the send button is
            // re-enabled.
            SocialPopupMediator_UpdateFriendState(friend);
            _socialActivityPopup.SetItemSendGiftButtonEnable(friend.Id, true);
            
            if (socialReward != null)
            {
                _appInject.ServerCommands.SocialRewardClaim(socialReward.Id, (list) =>
                {                   
                    _appInject.RewardModel.CurrentReward = socialReward;
                    _appInject.UIService.ShowRewardPopup(RewardPopupTypes.Notification);
                    _appInject.RewardModel.CurrentReward = null;
                }, null);
            }

            // The logged Gift always carries a Reward with a Resource: the model's GiftFromFriend
            // reward if there is one, otherwise an empty placeholder.
            Reward reward = _appInject.RewardModel.GetRewardByActionType(RewardForActionType.GiftFromFriend);
            if (reward == null)
            {
                reward = new Reward();
                reward.Resource = new Data.Resources.VirtualResource();
            }
            Gift gift = new Gift()
            {
                Friend = friend,
                Reward = reward, 
            };
            
            _appInject.AnalyticsService.LogDDNAGiftsEvent("giftSent", gift);
            _appInject.AnalyticsService.LogDDNAPostSent(PostObjectsTypes.Gift);
        }
        
        private void ViberService_SendGiftForUser_OnFail(int errorCode)
        {
            // Only this error code produces a popup; for any other code the user sees only the
            // re-enabled button.
            if (errorCode == 12)
            {
                string title = _appInject.LocalizationService.Get(AppTexts.FriendMessageError_Title);
                string message = _appInject.LocalizationService.Get(AppTexts.FriendMessageError_Desc);
                string ok = _appInject.LocalizationService.Get(AppTexts.FriendMessageError_Button);
                _appInject.UIService.ShowInformationPopup(title, message, ok);
            }
        }

        private void AppContext_CurretTimeOfServer(long timeFromServer)
        {
            // The server time is converted by UnixTimeStampConvert first, then passed to
            // FriendModel together with the client's current time.
            timeFromServer = _appInject.TimeLifeController.UnixTimeStampConvert(timeFromServer);
            long timeMs = _appInject.TimeLifeController.GetCurrentTime();
            _appInject.FriendModel.UpdateTimeForFriends(timeMs, timeFromServer);
        }

        public void Update()
        {
            // Time.deltaTime is subtracted each frame; once the counter drops below zero the
            // friends are refreshed and the counter restarts at 60, so any overshoot past zero is
            // dropped rather than carried over.
            _timeLeft -= Time.deltaTime;
            if (_timeLeft < 0)
            {
                SocialPopupMediator_TimerTick();
                _timeLeft = SecondsForUpdate;
            }
        }

        private void SocialPopupMediator_TimerTick()
        {
            // Friend timers are moved to the client's current time before each friend's panel item
            // is updated.
            _appInject.FriendModel.UpdateTimeForFriends(_appInject.TimeLifeController.GetCurrentTime());
            foreach (KeyValuePair<string, Friend> item in _appInject.FriendModel.Friends)
            {
                SocialPopupMediator_UpdateFriendState(item.Value);
            }
        }

        private void SocialPopupMediator_UpdateFriendState(Friend friend)
        {
            if (friend.HasGame)
            {
                // A positive GiftTimestampClient disables sending and shows the remaining time as
                // a DateTime counted from the zero date; a timestamp 90000 ms past the current
                // time, for example, gives 00:01:30.
                if (friend.GiftTimestampClient > 0)
                {
                    DateTime newTime = new DateTime();
                    DateTime sampleTime = new DateTime();
                    newTime = sampleTime.AddMilliseconds(friend.GiftTimestampClient - _appInject.TimeLifeController.GetCurrentTime());
                    _socialActivityPopup.SwitchGiftPanelItemSendGiftEnabled(friend.Id, false, newTime);
                }
                else _socialActivityPopup.SwitchGiftPanelItemSendGiftEnabled(friend.Id, true);
            }
            else
            {
                // Above the invite limit the button stays disabled; otherwise it is enabled only
                // while IntiteTimestampClient is zero or below.
                if (friend.InviteCount > ConstantStatic.SocialInviteLimit)
                {
                    _socialActivityPopup.SetInvitePanelItemButtonEnable(friend.Id, false);
                }
                else _socialActivityPopup.SetInvitePanelItemButtonEnable(friend.Id, friend.IntiteTimestampClient <= 0);
            }
        }
    }
}
