/*
 * Handles the no-offers video advertisement popup: show and hide play the popup sounds, Close
 * plays its sound and hides the popup through UIService, and OK only plays a click sound.
 * Activation casts the view and subscribes four handlers, and Deactivation removes the same four
 * and then clears the reference.
 */
using Modules.App.Data.Users;
using Modules.App.Services;
using Modules.App.Services.Network.Data;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;
using UnityEngine;

namespace Modules.App.View.Mediators.Popups
{
    public class VideoAdvertisementNoOffersPopupMediator : PopupViewMediator
    {
        private VideoAdvertisementNoOffersPopup _videoAdvertisementNoOffersPopup;

        protected override void Activation()
        {
            _videoAdvertisementNoOffersPopup = (VideoAdvertisementNoOffersPopup) _view;
            _videoAdvertisementNoOffersPopup.Showing += VideoAdvertisementNoOffersPopup_Showing;
            _videoAdvertisementNoOffersPopup.Hiding += VideoAdvertisementNoOffersPopup_Hiding;
            _videoAdvertisementNoOffersPopup.CloseButtonClicked += VideoAdvertisementNoOffersPopup_CloseClicked;
            _videoAdvertisementNoOffersPopup.OkButtonClicked += VideoAdvertisementNoOffersPopup_OkClicked;
        }

        protected override void Deactivation()
        {
            _videoAdvertisementNoOffersPopup.Showing -= VideoAdvertisementNoOffersPopup_Showing;
            _videoAdvertisementNoOffersPopup.Hiding -= VideoAdvertisementNoOffersPopup_Hiding;
            _videoAdvertisementNoOffersPopup.CloseButtonClicked -= VideoAdvertisementNoOffersPopup_CloseClicked;
            _videoAdvertisementNoOffersPopup.OkButtonClicked -= VideoAdvertisementNoOffersPopup_OkClicked;
            // Nulled last, because the unsubscribe lines need the instance.
            _videoAdvertisementNoOffersPopup = null;
        }
        
        private void VideoAdvertisementNoOffersPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
        }

        private void VideoAdvertisementNoOffersPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
        }
        
        private void VideoAdvertisementNoOffersPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();
            _appInject.UIService.Hide(_videoAdvertisementNoOffersPopup);
        }

        private void VideoAdvertisementNoOffersPopup_OkClicked()
        {
            // OK does not hide the popup in this mediator; only the click sound plays.
            _appInject.SoundService.PlayClickSfx();
        }        
    }
}
