/*
 * Handles a popup whose only wired button opens a store link through Unity's Application.OpenURL.
 * The link is copied from a constant into _redirectUrl when the popup shows, so the update button
 * depends on Showing having run first. No close event is wired, so this mediator never hides the
 * popup itself.
 */
using UnityEngine;

using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;
using Modules.App.Services.Network.Data;

namespace Modules.App.View.Mediators.Popups
{
    public class ForceToUpdatePopupMediator : PopupViewMediator
    {
        #region Private properties

        private ForceToUpdatePopup _forceToUpdatePopup;

        /// <summary>
        /// Set on each show and null before the first show; the update click passes it to OpenURL.
        /// </summary>
        private string _redirectUrl;

        #endregion

        #region Methods

        protected override void Activation()
        {
            _forceToUpdatePopup = (ForceToUpdatePopup)_view;

            _forceToUpdatePopup.Showing += ForceToUpdatePopup_Showing;
            _forceToUpdatePopup.Hiding += ForceToUpdatePopup_Hiding;
            _forceToUpdatePopup.UpdateButtonClicked += ForceToUpdatePopup_UpdateClicked;
        }

        protected override void Deactivation()
        {
            _forceToUpdatePopup.Showing -= ForceToUpdatePopup_Showing;
            _forceToUpdatePopup.Hiding -= ForceToUpdatePopup_Hiding;
            _forceToUpdatePopup.UpdateButtonClicked -= ForceToUpdatePopup_UpdateClicked;

            _forceToUpdatePopup = null;
        }

        #region Event methods

        private void ForceToUpdatePopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();

            _redirectUrl = ConstantStatic.GoogleStoreLink;
        }

        private void ForceToUpdatePopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
        }

        private void ForceToUpdatePopup_UpdateClicked()
        {
            _appInject.SoundService.PlayClickSfx();

            // Hands the URL to the operating system; the popup stays visible afterwards.
            Application.OpenURL(_redirectUrl);
        }

        #endregion

        #endregion
    }
}
