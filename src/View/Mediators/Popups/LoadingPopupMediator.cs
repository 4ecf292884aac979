using Modules.App.Services.Const;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    /// <summary>
    /// Mediator for the loading popup: each showing starts with the default text, which the states
    /// replace as the loading status changes.
    /// </summary>
    public class LoadingPopupMediator : PopupViewMediator
    {
        private LoadingPopup _loadingPopup;

        protected override void Activation()
        {
            _loadingPopup = (LoadingPopup)_view;
            _loadingPopup.Showing += LoadingPopup_Showing;
        }

        protected override void Deactivation()
        {
            _loadingPopup.Showing -= LoadingPopup_Showing;
            _loadingPopup = null;
        }

        private void LoadingPopup_Showing()
        {
            _loadingPopup.SetDescriptionText(_appInject.LocalizationService.Get(AppTexts.LoadingPopup_Desc_Default));
        }
    }
}
