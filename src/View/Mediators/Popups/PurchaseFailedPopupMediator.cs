/*
 * Mediates the purchase-failed popup. It plays the open and close sounds and hides when Okay is
 * tapped. On hiding it clears StoreModel.CurrentPurchase, so the next power-up popup restores its
 * purchase from the previous-purchases stack.
 */
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    public class PurchaseFailedPopupMediator : PopupViewMediator
    {
        private PurchaseFailedPopup _purchaseFailedPopup;

        protected override void Activation()
        {
            // The cast throws if this mediator is attached to any other view type.
            _purchaseFailedPopup = (PurchaseFailedPopup) _view;
            _purchaseFailedPopup.Showing += PurchaseFailedPopup_Showing;
            _purchaseFailedPopup.Hiding += PurchaseFailedPopup_Hiding;
            _purchaseFailedPopup.OkayButtonClicked += PurchaseFailedPopup_OkayClicked;
        }
        
        protected override void Deactivation()
        {
            _purchaseFailedPopup.Showing -= PurchaseFailedPopup_Showing;
            _purchaseFailedPopup.Hiding -= PurchaseFailedPopup_Hiding;
            _purchaseFailedPopup.OkayButtonClicked -= PurchaseFailedPopup_OkayClicked;
            _purchaseFailedPopup = null;
        }
        
        private void PurchaseFailedPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
        }

        private void PurchaseFailedPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
            // Cleared in the hide handler rather than on Okay, so closing the popup by any path
            // that raises Hiding drops the purchase.
            _appInject.StoreModel.CurrentPurchase = null;
        }
        
        private void PurchaseFailedPopup_OkayClicked()
        {
            _appInject.SoundService.PlayClickSfx();
            _appInject.UIService.Hide(_purchaseFailedPopup);
        }
    }
}
