/*
 * Shows the player's incoming gifts and lets them accept each gift or connect an account.
 * Activation caches the shared information popup and subscribes to view events and the
 * avatar-update signal for the mediator's lifetime, while the reward signals are subscribed only
 * while the popup is shown. Setup picks one of three panels: no connection without auth, the
 * message list when gifts exist, and otherwise the empty panel. Accepting a gift checks the
 * connection, refuses life gifts when lives are full, then calls the server. On success the gift
 * leaves the model and the panel, the lobby counter updates, a reward popup appears, and the empty
 * panel takes over after the last gift. The reward signal handlers act on GiftsModel.CurrentGift.
 */
using System.Collections.Generic;

using Modules.App.Data.Gifts;
using Modules.App.Data.Resources;
using Modules.App.Data.Rewards;
using Modules.App.Data.Users;
using Modules.App.Services.Const;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;
using Modules.App.View.UI.Panels.PopupsPanels.Inbox;

namespace Modules.App.View.Mediators.Popups
{
    public class InboxMessagesPopupMediator : PopupViewMediator
    {
        #region Private properties

        private InboxMessagesPopup _inboxMessagesPopup;

        /// <summary>
        /// Shared information popup; it is marked modal while the inbox is visible and unmarked
        /// when the inbox hides.
        /// </summary>
        private InformationPopup _informationPopup;

        #endregion

        #region Methods

        protected override void Activation()
        {
            _inboxMessagesPopup = (InboxMessagesPopup)_view;

            _informationPopup = _appInject.UIService.InformationPopup;

            _inboxMessagesPopup.Showing += InboxMessagesPopup_Showing;
            _inboxMessagesPopup.Hiding += InboxMessagesPopup_Hiding;
            _inboxMessagesPopup.AcceptButtonClicked += InboxMessagesPopup_AcceptClicked;
            _inboxMessagesPopup.ConnectButtonClicked += InboxMessagesPopup_ConnectClicked;
            _inboxMessagesPopup.CloseButtonClicked += InboxMessagesPopup_CloseClicked;

            // Avatar updates stay subscribed for the mediator's whole lifetime, unlike the reward
            // signals, which are tied to show and hide.
            _appInject.FriendAvatarUpdateSignal.AddListener(InboxMessagesPopup_UpdateFriendAvatars);
        }

        protected override void Deactivation()
        {
            _inboxMessagesPopup.Showing -= InboxMessagesPopup_Showing;
            _inboxMessagesPopup.Hiding -= InboxMessagesPopup_Hiding;
            _inboxMessagesPopup.AcceptButtonClicked -= InboxMessagesPopup_AcceptClicked;
            _inboxMessagesPopup.ConnectButtonClicked -= InboxMessagesPopup_ConnectClicked;
            _inboxMessagesPopup.CloseButtonClicked -= InboxMessagesPopup_CloseClicked;

            _inboxMessagesPopup = null;

            // Unsubscribed here so avatar updates stop reaching the view reference that was
            // cleared above.
            _appInject.FriendAvatarUpdateSignal.RemoveListener(InboxMessagesPopup_UpdateFriendAvatars);
        }

        #region Event methods

        private void InboxMessagesPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();

            // Keeps the information popup modal for as long as the inbox is showing, including the
            // full-lives notice raised from the accept path.
            _informationPopup.IsModalPopup = true;

            _appInject.RewardSuccessSignal.AddListener(App_RewardSuccess);
            _appInject.RewardFailedSignal.AddListener(App_RewardFailed);

            Setup();
        }

        private void InboxMessagesPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();

            _informationPopup.IsModalPopup = false;

            _appInject.RewardSuccessSignal.RemoveListener(App_RewardSuccess);
            _appInject.RewardFailedSignal.RemoveListener(App_RewardFailed);
        }

        private void InboxMessagesPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();

            _appInject.UIService.Hide(_inboxMessagesPopup);
        }

        private void InboxMessagesPopup_AcceptClicked(string giftID)
        {
            _appInject.SoundService.PlayClickSfx();

            _appInject.ConnectionService.CheckConnection(() =>
            {
                Gift gift = _appInject.GiftsModel.GetGiftById(giftID);

                // For an unknown id nothing happens, and the accept button stays enabled.
                if (gift == null)
                {
                    return;
                }

                VirtualResourceType resourceType = gift.Reward.Resource.Type;

                // Both plain life gifts and refill gifts are refused at full lives; the notice is
                // shown instead, and the button stays enabled.
                if (resourceType == VirtualResourceType.Lifes || resourceType == VirtualResourceType.LifesRefill)
                {
                    if (_appInject.PlayerModel.IsFullLifes())
                    {
                        string message = _appInject.LocalizationService.Get(AppTexts.InformationPopup_FullLives_Title);
                        string description = _appInject.LocalizationService.Get(AppTexts.InformationPopup_FullLives_Description);
                        string buttonText = _appInject.LocalizationService.Get(AppTexts.InformationPopup_FullLives_Button);

                        _appInject.UIService.ShowInformationPopup(message, description, buttonText);

                        return;
                    }
                }

                // Disabled before the server call to block a second accept; both server callbacks
                // re-enable it.
                _inboxMessagesPopup.SetItemAcceptButtonInteractable(giftID, false);

                // Without auth nothing is sent, and the button stays disabled.
                if (_appInject.ViberCommands.HasViberAuth())
                {
                    // The string id is parsed with int.Parse, which throws FormatException for a
                    // non-numeric id.
                    _appInject.ServerCommands.SocialAcceptGift(int.Parse(gift.Id), (Gift[] gifts) =>
                    {
                        _inboxMessagesPopup.SetItemAcceptButtonInteractable(giftID, true);

                        _inboxMessagesPopup.RemoveMessagesPanelItem(gift.Id);

                        // CurrentGift is set before removal so the reward signal handlers can tell
                        // which gift a reward belongs to.
                        _appInject.GiftsModel.CurrentGift = gift;
                        _appInject.GiftsModel.RemoveGift(gift);

                        _appInject.RewardModel.CurrentReward = gift.Reward;

                        _appInject.AnalyticsService.LogDDNAGiftsEvent("giftReceived", gift);

                        // The lobby badge is refreshed from the model count after the removal.
                        _appInject.UIService.LobbyWindow.SetMessagesCount(_appInject.GiftsModel.IncomingGiftsCount);

                        _appInject.UIService.ShowRewardPopup(RewardPopupTypes.Notification);

                        // For example, accepting the only remaining gift drops the count to 0 and
                        // switches the view to the empty panel.
                        if (_appInject.GiftsModel.IncomingGiftsCount == 0)
                        {
                            _inboxMessagesPopup.SetInboxContentPanelType(InboxPanelType.NoMessagesPanel);
                            _inboxMessagesPopup.SetupInboxContentPanel();
                        }
                    }, (errorCode) =>
                    {
                        _inboxMessagesPopup.SetItemAcceptButtonInteractable(gift.Id, true);
                    });
                }
            }, () =>
            {
                _appInject.UIService.ShowNoInternetConnectionPopup();
            });
        }

        private void App_RewardSuccess(Reward reward)
        {
            // Uses the gift stored by the accept path; the reward argument is not read.
            Gift gift = _appInject.GiftsModel.CurrentGift;

            _appInject.RewardModel.CurrentReward = gift.Reward;

            // Removes the gift from the model and the panel, then updates the empty state and the
            // lobby counter, as the server success path does.
            _appInject.GiftsModel.RemoveGift(gift);

            _inboxMessagesPopup.RemoveMessagesPanelItem(gift.Id);

            if (_appInject.GiftsModel.IncomingGiftsCount == 0)
            {
                _inboxMessagesPopup.SetInboxContentPanelType(InboxPanelType.NoMessagesPanel);
                _inboxMessagesPopup.SetupInboxContentPanel();
            }

            _appInject.UIService.LobbyWindow.SetMessagesCount(_appInject.GiftsModel.IncomingGiftsCount);
        }

        private void App_RewardFailed(Reward reward)
        {
            Gift gift = _appInject.GiftsModel.CurrentGift;

            // Re-enables the accept button of the gift stored as current.
            _inboxMessagesPopup.SetItemAcceptButtonInteractable(gift.Id, true);
        }

        private void InboxMessagesPopup_ConnectClicked()
        {
            _appInject.SoundService.PlayClickSfx();

            _appInject.ConnectionService.CheckConnection(() =>
            {
                // Only dispatches the signal; the inbox panel is rebuilt by Setup on its next
                // show.
                _appInject.ConnectToViberSignal.Dispatch();
            }, () =>
            {
                _appInject.UIService.ShowNoInternetConnectionPopup();
            });
        }

        private void InboxMessagesPopup_UpdateFriendAvatars(User friend)
        {
            foreach (Gift gift in _appInject.GiftsModel.IncomingGifts)
            {
                // Matches gifts by friend id, so a friend with several gifts gets the new avatar
                // on each item.
                if (gift.Friend.Id == friend.Id)
                {
                    _inboxMessagesPopup.SetMessagesPanelItemAvatar(gift.Id, friend.Avatar);
                }
            }
        }

        #endregion

        #region Other methods

        private void Setup()
        {
            // Clears items from an earlier showing before the panel type is chosen.
            _inboxMessagesPopup.ResetAllMessagesPanelItems();

            if (!_appInject.ViberCommands.HasViberAuth())
            {
                _inboxMessagesPopup.SetInboxContentPanelType(InboxPanelType.NoConnectionPanel);
            }
            else
            {
                if (_appInject.GiftsModel.IncomingGiftsCount > 0)
                {
                    _inboxMessagesPopup.SetInboxContentPanelType(InboxPanelType.MessagesPanel);

                    List<Gift> incommigGifts = _appInject.GiftsModel.IncomingGifts;

                    _inboxMessagesPopup.SetMessagesItems(incommigGifts);
                }
                else
                {
                    _inboxMessagesPopup.SetInboxContentPanelType(InboxPanelType.NoMessagesPanel);
                }
            }

            // Applies whichever panel type was chosen; this runs once after either branch.
            _inboxMessagesPopup.SetupInboxContentPanel();
        }

        #endregion

        #endregion
    }
}
