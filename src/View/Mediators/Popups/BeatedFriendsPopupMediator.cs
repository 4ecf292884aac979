/*
 * Drives the popup that lists friends the player has beaten on the current level and lets the
 * player send a brag to one friend or to all of them. Activation casts the shared view and
 * subscribes to its events, and Deactivation removes them and drops the reference, so every
 * handler runs between those two calls. Each show rebuilds the list from
 * InGameModel.BeatedFriends. A successful single send removes that friend from both the model list
 * and the panel, and the popup closes once the list is empty. Share-all fires one send per friend
 * without callbacks and closes the popup at once.
 */
using System.Collections.Generic;

using Modules.App.Data.Users;
using Modules.App.Extensions;
using Modules.App.Services.Analytics;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    public class BeatedFriendsPopupMediator : PopupViewMediator
    {
        #region Private properties

        /// <summary>
        /// Typed view cast from _view in Activation; it is null after Deactivation.
        /// </summary>
        private BeatedFriendsPopup _beatedFriendsPopup;

        /// <summary>
        /// Guards share-all against repeated taps; because it is cleared on each show, it lasts for
        /// one opening of the popup.
        /// </summary>
        private bool _shareAllClicked;

        #endregion

        #region Methods

        protected override void Activation()
        {
            _beatedFriendsPopup = (BeatedFriendsPopup)_view;

            _beatedFriendsPopup.Showing += BeatedFriendsPopup_Showing;
            _beatedFriendsPopup.Hiding += BeatedFriendsPopup_Hiding;
            _beatedFriendsPopup.ShareButtonClicked += BeatedFriendsPopup_ShareClicked;
            _beatedFriendsPopup.ShareAllButtonClicked += BeatedFriendsPopup_ShareAllClicked;
            _beatedFriendsPopup.CloseButtonClicked += BeatedFriendsPopup_CloseClicked;
        }

        protected override void Deactivation()
        {
            _beatedFriendsPopup.Showing -= BeatedFriendsPopup_Showing;
            _beatedFriendsPopup.Hiding -= BeatedFriendsPopup_Hiding;
            _beatedFriendsPopup.ShareButtonClicked -= BeatedFriendsPopup_ShareClicked;
            _beatedFriendsPopup.ShareAllButtonClicked -= BeatedFriendsPopup_ShareAllClicked;
            _beatedFriendsPopup.CloseButtonClicked -= BeatedFriendsPopup_CloseClicked;

            _beatedFriendsPopup = null;
        }

        #region Event methods

        private void BeatedFriendsPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();

            // Reset on show rather than in Activation, so a popup shown again after a share-all
            // accepts the button again.
            _shareAllClicked = false;

            Setup();
        }

        private void BeatedFriendsPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
        }

        private void BeatedFriendsPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();

            _appInject.UIService.Hide(_beatedFriendsPopup);
        }

        private void BeatedFriendsPopup_ShareClicked(string userId)
        {
            _appInject.SoundService.PlayClickSfx();

            // Disables only this friend's button while the request is pending. The error callback
            // re-enables it, and the success callback re-enables it just before removing the item.
            _beatedFriendsPopup.SetBeatedFriendsPanelItemShareButtonInteractable(userId, false);

            _appInject.ViberCommands.SendBragsBeatForUser(userId, _appInject.InGameModel.LevelNumber
              , Viber_SendBragsBeatForUserSuccess
              , (errorCode) =>
              {
                  _beatedFriendsPopup.SetBeatedFriendsPanelItemShareButtonInteractable(userId, true);

                  _appInject.UIService.ShowMessageErrorDialog();
              });
        }

        private void BeatedFriendsPopup_ShareAllClicked()
        {
            _appInject.SoundService.PlayClickSfx();

            // The click sound has already played, even when the tap is ignored.
            if (_shareAllClicked)
            {
                return;
            }

            _shareAllClicked = true;

            List<Friend> beatedFriends = _appInject.InGameModel.BeatedFriends;
            int levelNumber = _appInject.InGameModel.LevelNumber;

            foreach (Friend friend in beatedFriends)
            {
                // No callbacks are passed, so the model list and panel items are not trimmed per
                // friend; instead the popup is hidden right after the loop, and a single analytics
                // event is logged for the whole batch.
                _appInject.ViberCommands.SendBragsBeatForUser(friend.Id, levelNumber, null, null);
            }

            _appInject.AnalyticsService.LogDDNAPostSent(PostObjectsTypes.Brag);

            _appInject.UIService.Hide(_beatedFriendsPopup);
        }

        #endregion

        #region Other methods

        private void Setup()
        {
            // Clears items from an earlier showing before the current list is applied.
            _beatedFriendsPopup.ResetAllBeatedFriendsPanelItems();

            List<Friend> beatedFriends = _appInject.InGameModel.BeatedFriends;

            _beatedFriendsPopup.SetBeatedFriends(beatedFriends);
        }

        private void Viber_SendBragsBeatForUserSuccess(Friend friend)
        {
            List<Friend> beatedFriends = _appInject.InGameModel.BeatedFriends;

            // The friend passed to the success callback is located in the model list by IndexOf,
            // which uses Friend's equality.
            int index = beatedFriends.IndexOf(friend);
            beatedFriends.RemoveAt(index);

            // Writes the shortened list back through the model property.
            _appInject.InGameModel.BeatedFriends = beatedFriends;

            _beatedFriendsPopup.SetBeatedFriendsPanelItemShareButtonInteractable(friend.Id, true);
            _beatedFriendsPopup.RemoveBeatedFriendsPanelItem(friend.Id);

            _appInject.AnalyticsService.LogDDNAPostSent(PostObjectsTypes.Brag);

            // For example, with two beaten friends, the second successful send brings Count to 0
            // and closes the popup.
            if (beatedFriends.Count == 0)
            {
                _appInject.UIService.Hide(_beatedFriendsPopup);
            }
        }

        #endregion

        #endregion
    }
}
