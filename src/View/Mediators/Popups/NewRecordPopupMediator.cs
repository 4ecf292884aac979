using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    /// <summary>
    /// Mediator for the new-record popup: hides the popup on Close or Share; InGameState then shows
    /// the level result.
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
            _newRecordPopup = null;
        }

        private void NewRecordPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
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
            _appInject.UIService.Hide(_newRecordPopup);
        }
    }
}
