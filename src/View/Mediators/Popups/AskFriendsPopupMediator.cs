/*
 * Shows the friends whose scores the player has just beaten and lets the player send each one a
 * brag message through Viber. Showing rebuilds the list from the in-game model. A successful send
 * removes that friend from both the model and the popup, and the popup closes when no friends
 * remain. A failed send re-enables that friend's button and shows an error dialog.
 */
using Modules.App.Data.Users;
using Modules.App.Services.Analytics;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;
using System.Collections.Generic;

namespace Modules.App.View.Mediators.Popups
{
	public class AskFriendsPopupMediator : PopupViewMediator
	{
		private AskFriendsPopup _askFriendsPopup;

		protected override void Activation()
		{
			_askFriendsPopup = (AskFriendsPopup)_view;
			_askFriendsPopup.Showing += AskFriendsPopup_Showing;
			_askFriendsPopup.Hiding += AskFriendsPopup_Hiding;
			_askFriendsPopup.AskButtonClicked += AskFriendsPopup_AskClicked;
			_askFriendsPopup.CloseButtonClicked += AskFriendsPopup_CloseClicked;
		}

		protected override void Deactivation()
		{
			_askFriendsPopup.Showing -= AskFriendsPopup_Showing;
			_askFriendsPopup.Hiding -= AskFriendsPopup_Hiding;
			_askFriendsPopup.AskButtonClicked -= AskFriendsPopup_AskClicked;
			_askFriendsPopup.CloseButtonClicked -= AskFriendsPopup_CloseClicked;
			_askFriendsPopup = null;
		}

		private void AskFriendsPopup_Showing()
		{
			_appInject.SoundService.PlayOpenPopupSfx();
			Setup();
		}

		private void AskFriendsPopup_Hiding()
		{
			_appInject.SoundService.PlayClosePopupSfx();
		}

		private void AskFriendsPopup_CloseClicked()
		{
			_appInject.SoundService.PlayCloseClickSfx();
			_appInject.UIService.Hide(_askFriendsPopup);
		}

		private void AskFriendsPopup_AskClicked(string userId)
		{
			_appInject.SoundService.PlayClickSfx();
			// The item button is disabled after one click to stop repeated requests; it is
			// re-enabled in the success handler below, or when the request fails.
			_askFriendsPopup.SetAskFriendsPanelItemButtonInteractable(userId, state: false);
			// The current level number is sent along with the target user ID.
			_appInject.ViberCommands.SendBragsBeatForUser(userId, _appInject.InGameModel.LevelNumber, Viber_SendBragsBeatForUserSuccess,
				errorCode =>
				{
					_askFriendsPopup.SetAskFriendsPanelItemButtonInteractable(userId, state: true);
					_appInject.UIService.ShowMessageErrorDialog();
				});
		}

		/// <summary>
		/// Clears old items first so that repeated openings do not stack duplicates.
		/// </summary>
		private void Setup()
		{
			_askFriendsPopup.ResetAllPanelItems();
			List<Friend> beatedFriends = _appInject.InGameModel.BeatedFriends;
			_askFriendsPopup.SetAskFriends(beatedFriends);
		}

		/// <summary>
		/// The friend must still be in the list: IndexOf would return -1 otherwise, and RemoveAt
		/// would throw. The list is mutated in place and then assigned back through the model's
		/// setter.
		/// </summary>
		private void Viber_SendBragsBeatForUserSuccess(Friend friend)
		{
			List<Friend> beatedFriends = _appInject.InGameModel.BeatedFriends;
			int index = beatedFriends.IndexOf(friend);
			beatedFriends.RemoveAt(index);
			_appInject.InGameModel.BeatedFriends = beatedFriends;
			_askFriendsPopup.SetAskFriendsPanelItemButtonInteractable(friend.Id, state: true);
			_askFriendsPopup.RemovePanelItem(friend.Id);
			_appInject.AnalyticsService.LogDDNAPostSent(PostObjectsTypes.Brag);
			// With two beaten friends, the first success leaves one friend and the popup stays
			// open; the second success leaves zero and the popup hides.
			if (beatedFriends.Count == 0)
			{
				_appInject.UIService.Hide(_askFriendsPopup);
			}
		}
	}
}
