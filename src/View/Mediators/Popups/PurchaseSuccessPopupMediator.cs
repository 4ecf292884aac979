/*
 * Mediates the purchase-success popup, which shows one item built from StoreModel.CurrentPurchase.
 * Each show reads whether the POWER_UP_BUY tutorial is pending and, if so, points the tutorial
 * arrow at the Continue button. Continue and hiding each dispatch UITutorialEndedSignal, but only
 * when that flag is set and the tutorial model still reports the UI tutorial as enabled. Hiding
 * also clears the current purchase.
 */
using Modules.App.Data.Resources;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Panels.PopupsPanels.Tutorial;
using Modules.App.View.UI.Popups;
using m3core.v3.type;

namespace Modules.App.View.Mediators.Popups
{
    public class PurchaseSuccessPopupMediator : PopupViewMediator
    {
        private PurchaseSuccessPopup _powerupPurchaseConfirmPopup;
        /// <summary>
        /// Read on each show. The hide and Continue handlers use the value from that show.
        /// </summary>
        private bool _isNeedUITutorial;

        protected override void Activation()
        {
            _powerupPurchaseConfirmPopup = (PurchaseSuccessPopup) _view;
            _powerupPurchaseConfirmPopup.Showing += PowerupPurchaseConfirmPopup_Showing;
            _powerupPurchaseConfirmPopup.Hiding += PowerupPurchaseConfirmPopup_Hiding;
            _powerupPurchaseConfirmPopup.ContinueButtonClicked += PowerupPurchaseConfirmPopup_ContinueClicked;
        }

        protected override void Deactivation()
        {
            _powerupPurchaseConfirmPopup.Showing -= PowerupPurchaseConfirmPopup_Showing;
            _powerupPurchaseConfirmPopup.Hiding -= PowerupPurchaseConfirmPopup_Hiding;
            _powerupPurchaseConfirmPopup.ContinueButtonClicked -= PowerupPurchaseConfirmPopup_ContinueClicked;
            _powerupPurchaseConfirmPopup = null;
        }

        private void PowerupPurchaseConfirmPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();

            _isNeedUITutorial = _appInject.TutorialModel.IsNeedTutorialByType(TypeTutorial.POWER_UP_BUY);
            Setup();

            if (_isNeedUITutorial)
            {
                // Dispatched with the popup's open-clip length and the Continue button's rect, the
                // same way the power-up popup does for its buy button.
                _appInject.UITutorialPositioningArrowSignal.Dispatch(
                    _powerupPurchaseConfirmPopup.GetOpenClipLength(),
                    ArrowPositioningType.OnTheBottom, _powerupPurchaseConfirmPopup.ContinueButtonRect, 25);
            }
        }

        private void PowerupPurchaseConfirmPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
            
            if (_isNeedUITutorial && _appInject.TutorialModel.IsUITutorialEnabled)
            {
                _appInject.UITutorialEndedSignal.Dispatch();
            }
            
            // Cleared after the tutorial check, so the next power-up popup falls back to its
            // previous-purchases stack.
            _appInject.StoreModel.CurrentPurchase = null;
        }

        private void PowerupPurchaseConfirmPopup_ContinueClicked()
        {
            _appInject.SoundService.PlayClickSfx();

            if (_isNeedUITutorial && _appInject.TutorialModel.IsUITutorialEnabled)
            {
                _appInject.UITutorialEndedSignal.Dispatch();
            }
            
            _appInject.UIService.Hide(_powerupPurchaseConfirmPopup);
        }

        private void Setup()
        {
            // CurrentPurchase must be set before this popup shows. The power-up mediator sets it
            // after a tutorial reward and does not clear it after a store purchase succeeds.
            var purchase = _appInject.StoreModel.CurrentPurchase;
            // Clears items left from an earlier showing before the single item is added.
            _powerupPurchaseConfirmPopup.ResetAllItems();
            _powerupPurchaseConfirmPopup.AddResourcePanelItem(purchase.Product.Id, _appInject.SpriteProvider.Get(purchase.Product.Tag), 0);
        }
    }
}
