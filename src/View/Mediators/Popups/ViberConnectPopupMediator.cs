/*
 * Fills the connect popup with a localized title, message and button text chosen by the popup's
 * own type, and plays sounds for its events. The texts are set on every Showing, before the open
 * sound, so whatever type is set on the popup before it opens decides the wording. Close hides the
 * popup through UIService, and the connect button only plays a click sound in this mediator.
 */
using Modules.App.Services.Const;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

using UnityEngine;

namespace Modules.App.View.Mediators.Popups
{
    public class ViberConnectPopupMediator : PopupViewMediator
    {
        private ViberConnectPopup _viberConnectPopup;
        
        
        protected override void Activation()
        {
            _viberConnectPopup = (ViberConnectPopup) _view;

            _viberConnectPopup.Showing += ViberConnectPopup_Showing;
            _viberConnectPopup.Hiding += ViberConnectPopup_Hiding;
            _viberConnectPopup.CloseButtonClicked += ViberConnectPopup_CloseClicked;
            _viberConnectPopup.ConnectButtonClicked += ViberConnectPopup_ConnectClicked;
        }

        protected override void Deactivation()
        {
            _viberConnectPopup.Showing -= ViberConnectPopup_Showing;
            _viberConnectPopup.Hiding -= ViberConnectPopup_Hiding;
            _viberConnectPopup.CloseButtonClicked -= ViberConnectPopup_CloseClicked;
            _viberConnectPopup.ConnectButtonClicked -= ViberConnectPopup_ConnectClicked;
            _viberConnectPopup = null;
        }
        
        public void SetupViberConnectPopup()
        {
            // Each of the three types maps to its own title, message and button keys; any other
            // value leaves whatever text the popup already had.
            switch (_viberConnectPopup.ViberConnectPopupType)
            {
                case ViberConnectPopupType.NoViberConnection:
                    _viberConnectPopup.SetTitle(_appInject.LocalizationService.Get(AppTexts.NoViberConnection_Title));
                    _viberConnectPopup.SetMessage(_appInject.LocalizationService.Get(AppTexts.NoViberConnection_Message));
                    _viberConnectPopup.SetConnectButtonText(_appInject.LocalizationService.Get(AppTexts.NoViberConnection_Button));
                    break;
                case ViberConnectPopupType.ViberConnectionFailed:
                    _viberConnectPopup.SetTitle(_appInject.LocalizationService.Get(AppTexts.ViberConnectionFailed_Title));
                    _viberConnectPopup.SetMessage(_appInject.LocalizationService.Get(AppTexts.ViberConnectionFailed_Message));
                    _viberConnectPopup.SetConnectButtonText(_appInject.LocalizationService.Get(AppTexts.ViberConnectionFailed_Button));
                    break;
                case ViberConnectPopupType.ViberLogin:
                    _viberConnectPopup.SetTitle(_appInject.LocalizationService.Get(AppTexts.ViberLogin_Title));
                    _viberConnectPopup.SetMessage(_appInject.LocalizationService.Get(AppTexts.ViberLogin_Message));
                    _viberConnectPopup.SetConnectButtonText(_appInject.LocalizationService.Get(AppTexts.ViberLogin_Button));
                    break;
            }
        }
        
        private void ViberConnectPopup_Showing()
        {
            // Runs on every show, so a type changed between two showings is always reflected.
            SetupViberConnectPopup();
            _appInject.SoundService.PlayOpenPopupSfx();
        }

        private void ViberConnectPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
        }
        
        private void ViberConnectPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();
            // Hiding goes through UIService rather than the popup itself, which in turn raises
            // Hiding and its close sound.
            _appInject.UIService.Hide(_viberConnectPopup);
        }

        private void ViberConnectPopup_ConnectClicked(ViberConnectPopupType type)
        {
            // Only the click sound plays for this button here.
            _appInject.SoundService.PlayClickSfx();
        }
    }
}
