/*
 * Gives the video-reward popup its open, close and click sounds and hides it on Close. Activation
 * casts the view and subscribes three handlers, and Deactivation removes those same three and then
 * drops the view, so the pairing must stay matched.
 */
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    /// <summary>
    /// Mediator for the popup that tells how many lives a watched video gave.
    /// </summary>
    public class VideoAdvertisementSuccessPopupMediator : PopupViewMediator
    {
        private VideoAdvertisementSuccessPopup _videoAdvertisementSuccessPopup;

        protected override void Activation()
        {
            // A view of any other type makes this cast throw InvalidCastException.
            _videoAdvertisementSuccessPopup = (VideoAdvertisementSuccessPopup)_view;
            _videoAdvertisementSuccessPopup.Showing += VideoAdvertisementSuccessPopup_Showing;
            _videoAdvertisementSuccessPopup.Hiding += VideoAdvertisementSuccessPopup_Hiding;
            _videoAdvertisementSuccessPopup.CloseButtonClicked += VideoAdvertisementSuccessPopup_CloseClicked;
        }

        protected override void Deactivation()
        {
            _videoAdvertisementSuccessPopup.Showing -= VideoAdvertisementSuccessPopup_Showing;
            _videoAdvertisementSuccessPopup.Hiding -= VideoAdvertisementSuccessPopup_Hiding;
            _videoAdvertisementSuccessPopup.CloseButtonClicked -= VideoAdvertisementSuccessPopup_CloseClicked;
            // Set to null only after the three removals, since each of them dereferences this
            // field.
            _videoAdvertisementSuccessPopup = null;
        }

        private void VideoAdvertisementSuccessPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
        }

        private void VideoAdvertisementSuccessPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
        }

        private void VideoAdvertisementSuccessPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();
            // Close is the only place where this mediator hides the popup; the click sound plays
            // first, and the popup's close sound belongs to the Hiding handler.
            _appInject.UIService.Hide(_videoAdvertisementSuccessPopup);
        }
    }
}
