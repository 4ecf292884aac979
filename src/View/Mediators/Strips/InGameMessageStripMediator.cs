using Modules.App.Services.Const;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Strips;

namespace Modules.App.View.Mediators.Strips
{
    /// <summary>
    /// Mediator for the in-game message strip: fills in the message of its type and hides the strip
    /// when its fader is tapped, which InGameState also does for the player after a delay.
    /// </summary>
    public class InGameMessageStripMediator : PanelViewMediator
    {
        private InGameMessageStrip _inGameMessageStrip;

        protected override void Activation()
        {
            _inGameMessageStrip = (InGameMessageStrip)_view;
            _inGameMessageStrip.Showing += InGameMessageStrip_Showing;
            _inGameMessageStrip.FaderButtonClicked += InGameMessageStrip_FaderClicked;
        }

        protected override void Deactivation()
        {
            _inGameMessageStrip.Showing -= InGameMessageStrip_Showing;
            _inGameMessageStrip.FaderButtonClicked -= InGameMessageStrip_FaderClicked;
            _inGameMessageStrip = null;
        }

        private void InGameMessageStrip_Showing()
        {
            switch (_inGameMessageStrip.MessageStripType)
            {
                case InGameMessageStripType.NoPossibleMoves:
                    _inGameMessageStrip.SetTitle(_appInject.LocalizationService.Get(AppTexts.NoPossibleMoves_Title));
                    _inGameMessageStrip.SetMessage(_appInject.LocalizationService.Get(AppTexts.NoPossibleMoves_Message));
                    break;
            }
        }

        private void InGameMessageStrip_FaderClicked()
        {
            _appInject.UIService.Hide(_inGameMessageStrip);
        }
    }
}
