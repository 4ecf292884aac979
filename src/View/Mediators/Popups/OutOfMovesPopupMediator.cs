using Modules.App.Data.Purchases;
using Modules.App.Data.Resources;
using Modules.App.Services.Audio.Const;
using Modules.App.Services.Store;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    /// <summary>
    /// Mediator for the out-of-moves popup: Buy pays coins for the store's Moves purchase, whose
    /// moves let the level go on; Close hides the popup and InGameState counts the level as lost.
    /// </summary>
    public class OutOfMovesPopupMediator : PopupViewMediator
    {
        private OutOfMovesPopup _outOfMovesPopup;
        private Purchase _purchase;
        /// <summary>
        /// Set by an accepted Buy until its purchase succeeds or fails, so double taps buy once.
        /// </summary>
        private bool _purchaseClicked;

        protected override void Activation()
        {
            _outOfMovesPopup = (OutOfMovesPopup)_view;
            _outOfMovesPopup.Showing += OutOfMovesPopup_Showing;
            _outOfMovesPopup.Hiding += OutOfMovesPopup_Hiding;
            _outOfMovesPopup.BuyButtonClicked += OutOfMovesPopup_BuyClicked;
            _outOfMovesPopup.CloseButtonClicked += OutOfMovesPopup_CloseClicked;
        }

        protected override void Deactivation()
        {
            _outOfMovesPopup.Showing -= OutOfMovesPopup_Showing;
            _outOfMovesPopup.Hiding -= OutOfMovesPopup_Hiding;
            _outOfMovesPopup.BuyButtonClicked -= OutOfMovesPopup_BuyClicked;
            _outOfMovesPopup.CloseButtonClicked -= OutOfMovesPopup_CloseClicked;
            _outOfMovesPopup = null;
        }

        private void OutOfMovesPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();

            _purchaseClicked = false;
            _appInject.PurchaseSuccessSignal.AddListener(App_PurchaseSuccess);
            _appInject.PurchaseFailedSignal.AddListener(App_PurchaseFailed);

            _purchase = _appInject.StoreModel.GetPurchaseByType(VirtualResourceType.Moves);
            _outOfMovesPopup.Setup((int)_purchase.Product.Amount, (int)_purchase.Price.Price);
        }

        private void OutOfMovesPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();

            _appInject.PurchaseSuccessSignal.RemoveListener(App_PurchaseSuccess);
            _appInject.PurchaseFailedSignal.RemoveListener(App_PurchaseFailed);
            _purchase = null;
        }

        private void OutOfMovesPopup_BuyClicked()
        {
            _appInject.SoundService.PlayClickSfx();

            if (_purchaseClicked)
            {
                return;
            }

            _purchaseClicked = true;

            _appInject.ConnectionService.CheckConnection(() =>
            {
                // Without enough coins the shop opens over the popup; once coins are bought there,
                // Buy works again.
                if (!_appInject.CoinsCommands.HasCoinsFor((int)_purchase.Price.Price))
                {
                    _purchaseClicked = false;
                    _appInject.UIService.ShowShopPopup();
                    return;
                }

                _appInject.StoreModel.CurrentPurchase = _purchase;
                _appInject.StoreService.PurchaseItem(_purchase);
            }, () =>
            {
                _purchaseClicked = false;
                _appInject.UIService.ShowNoInternetConnectionPopup();
            });
        }

        private void OutOfMovesPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();
            _appInject.UIService.Hide(_outOfMovesPopup);
        }

        /// <summary>
        /// The purchase has already given the moves to the game, which goes on. Purchases made in
        /// the shop opened over the popup are the shop's.
        /// </summary>
        private void App_PurchaseSuccess(Purchase purchase)
        {
            if (purchase != _purchase)
            {
                return;
            }

            _purchaseClicked = false;
            _appInject.SoundService.PlaySfx(AppSounds.BuyMoves);
            _appInject.UIService.Hide(_outOfMovesPopup);
        }

        /// <summary>
        /// The popup stays open, so the player can still buy or close.
        /// </summary>
        private void App_PurchaseFailed(Purchase purchase, PurchaseFailTypes failType)
        {
            if (purchase != _purchase)
            {
                return;
            }

            _purchaseClicked = false;
            _appInject.UIService.ShowPurchaseFailedPopup();
        }
    }
}
