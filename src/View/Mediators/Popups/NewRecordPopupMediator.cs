/*
 * Links the new-record popup's events to sounds, text and navigation. Activation casts the view
 * and subscribes four handlers, and Deactivation removes the same four before dropping the view,
 * so the popup reaches this mediator only between those two calls.
 */
using Modules.App.Services.Const;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    /// <summary>
    /// Mediator for the new-record popup: shows the record and the friends it beat; Close hides the
    /// popup and InGameState then shows the level result, Share opens the beaten-friends popup.
    /// </summary>
    public class NewRecordPopupMediator : PopupViewMediator
    {
        private NewRecordPopup _newRecordPopup;

        protected override void Activation()
        {
            _newRecordPopup = (NewRecordPopup)_view;
            _newRecordPopup.Showing += NewRecordPopup_Showing;
            _newRecordPopup.Hiding += NewRecordPopup_Hiding;
            _newRecordPopup.CloseButtonClicked += NewRecordPopup_CloseClicked;
            _newRecordPopup.ShareButtonClicked += NewRecordPopup_ShareClicked;
        }

        protected override void Deactivation()
        {
            _newRecordPopup.Showing -= NewRecordPopup_Showing;
            _newRecordPopup.Hiding -= NewRecordPopup_Hiding;
            _newRecordPopup.CloseButtonClicked -= NewRecordPopup_CloseClicked;
            _newRecordPopup.ShareButtonClicked -= NewRecordPopup_ShareClicked;
            // Cleared only after the four removals, which still need the reference; Activation
            // takes it again from _view.
            _newRecordPopup = null;
        }

        private void NewRecordPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
            // The beaten friends' names are joined with ", " into one line: two friends named A
            // and B give "A, B", and an empty list gives an empty line.
            _newRecordPopup.Setup(_appInject.InGameModel.PlayerScore,
                _appInject.LocalizationService.Get(AppTexts.BeatedFriends_You_Beated),
                string.Join(", ", _appInject.InGameModel.BeatedFriends.ConvertAll(friend => friend.Name)),
                _appInject.LocalizationService.Get(AppTexts.BeatedFriends_Top_Friends));
        }

        private void NewRecordPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
        }

        private void NewRecordPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();
            _appInject.UIService.Hide(_newRecordPopup);
        }

        private void NewRecordPopup_ShareClicked()
        {
            _appInject.SoundService.PlayClickSfx();
            // The new-record popup is hidden before the beaten-friends popup is shown, so a Share
            // tap swaps one popup for the other.
            _appInject.UIService.Hide(_newRecordPopup);
            _appInject.UIService.Show(_appInject.UIService.BeatedFriendsPopup);
        }
    }
}
