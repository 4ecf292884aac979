/*
 * Drives the shop popup: it fills the item list from the store model, turns a buy click into a
 * store purchase, and reacts to the purchase result. Activation subscribes to the popup's events
 * and to the app-wide list-loaded and connection signals, and Deactivation removes exactly those.
 * Purchase success and failure listeners exist only between Showing and Hiding, so a result that
 * arrives while the popup is hidden is not handled here. The _purchaseClicked flag is set by an
 * accepted buy click and cleared by a failed connection check or a purchase result, which stops a
 * second purchase from starting while one is pending.
 */
using System.Collections;
using System.Collections.Generic;
using Modules.App.Data.Purchases;
using Modules.App.Services.Store;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;
using UnityEngine;

namespace Modules.App.View.Mediators.Popups
{
    public class ShopPopupMediator : PopupViewMediator
    {
        private ShopPopup _shopPopup;
        /// <summary>
        /// True from an accepted buy click until the purchase ends; reset to false each time the
        /// popup is shown.
        /// </summary>
        private bool _purchaseClicked;

        /// <summary>
        /// Looked up through _appInject on each access, so no reference to the model is kept in
        /// this mediator.
        /// </summary>
        private Models.StoreModel _storeModel{get{return _appInject.StoreModel;}}
        protected override void Activation()
        {
            _shopPopup = (ShopPopup) _view;
            _shopPopup.Showing += ShopPopup_Showing;
            _shopPopup.Hiding += ShopPopup_Hiding;
            _shopPopup.CloseButtonClicked += ShopPopup_CloseClicked;
            _shopPopup.BuyItemButtonClicked += ShopPopup_BuyItemClicked;
            
            
            _appInject.ExternalPurchasesListLoaded.AddListener(StoreService_PurchaseLoaded);
            _appInject.ConnectionStateChangedSignal.AddListener(ConnectionService_ChangedConnection);
        }

        protected override void Deactivation()
        {
            
            _shopPopup.Showing -= ShopPopup_Showing;
            _shopPopup.Hiding -= ShopPopup_Hiding;
            _shopPopup.CloseButtonClicked -= ShopPopup_CloseClicked;
            _shopPopup.BuyItemButtonClicked -= ShopPopup_BuyItemClicked;
            // Cleared only after every handler is detached, since the unsubscribe lines need the
            // instance.
            _shopPopup = null;
           
            
            _appInject.ExternalPurchasesListLoaded.RemoveListener(StoreService_PurchaseLoaded);
            _appInject.ConnectionStateChangedSignal.RemoveListener(ConnectionService_ChangedConnection);
        }

        private void ShopPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
            
            _appInject.PurchaseSuccessSignal.AddListener(App_PurchaseSuccess);
            _appInject.PurchaseFailedSignal.AddListener(App_PurchaseFailed);
            _purchaseClicked = false;
            CreatePurchaseList();
        }

        private void ShopPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
            _appInject.PurchaseSuccessSignal.RemoveListener(App_PurchaseSuccess);
            _appInject.PurchaseFailedSignal.RemoveListener(App_PurchaseFailed);
        }

        //=== GUI =====
        private void CreatePurchaseList()
        {
            // Rebuilds from scratch on each call, so running again on Showing and again when the
            // list loads does not duplicate items. With no list yet the popup is put in the
            // Loading state, and StoreService_PurchaseLoaded calls this again later to switch it
            // to Ready.
            _shopPopup.ResetAllItems();
            if (_storeModel.AccessExternalPurchase)
            {
                List<Purchase> purchases = _storeModel.ExternalPurchasesList;

                for (int i = 0; i < purchases.Count; i++)
                {
                    Purchase purchase = purchases[i];
                    PurchaseProduct product = purchase.Product;
                    PurchasePrice price = purchase.Price;
                    Sprite sprite = _appInject.SpriteProvider.Get(product.Tag);
                    // Amounts are narrowed to int for display, and the price text is passed
                    // already formatted.
                    _shopPopup.AddShopItem(product.Id, sprite, (int) product.BaseAmount, (int) product.AdditionalAmount, price.FormattedPrice);    
                }
                _shopPopup.SetType(ShopPopupType.Ready);
            }
            else
            {
                _shopPopup.SetType(ShopPopupType.Loading);
            }
            // Setup runs in both branches, after the items and the type have been set.
            _shopPopup.Setup();
        }

        private void ShopPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();
            _appInject.UIService.Hide(_shopPopup);
        }

        private void ShopPopup_BuyItemClicked(string productId)
        {
            _appInject.SoundService.PlayClickSfx();
            // The click sound plays even when the click is ignored because a purchase is already
            // pending.
            if(_purchaseClicked) return;
            _purchaseClicked = true;

            // The first callback runs when the connection check passes, the second when it fails;
            // only the failure path clears the flag here, while the success path leaves that to
            // the purchase result callbacks.
            _appInject.ConnectionService.CheckConnection(() =>
            {
                Purchase purchase = _storeModel.GetPurchaseByID(productId);
                
                // The chosen purchase is kept in the model so DelayedPurchase can read it back
                // after its wait.
                _storeModel.CurrentPurchase = purchase;

                _appInject.UIService.ShowLoadingPopup();
                StartCoroutine(DelayedPurchase());
            }, () =>
            {
                _purchaseClicked = false;
                _appInject.UIService.ShowNoInternetConnectionPopup();
            });
        }

        private IEnumerator DelayedPurchase()
        {
            // Waits for five end-of-frame points, so the loading popup shown just before has
            // frames to render before the store call starts.
            for (int i = 0; i < 5; i++)
            {
                yield return new WaitForEndOfFrame();
            }
            
            Purchase purchase = _storeModel.CurrentPurchase;
            _appInject.StoreService.PurchaseItem(purchase);
        }
            
            

        //===== Callbacks =====
        private void App_PurchaseSuccess(Purchase purchase)
        {
            _appInject.UIService.HideLoadingPopup();
            _appInject.UIService.ShowPurchaseSuccessPopup();
            _purchaseClicked = false;
            _appInject.UIService.Hide(_shopPopup);
        }

        private void App_PurchaseFailed(Purchase purchase, PurchaseFailTypes failType)
        {
            _appInject.UIService.HideLoadingPopup();
            _purchaseClicked = false;
            // A user cancellation only clears the current purchase and leaves the shop open; every
            // other failure type shows the failed popup and closes the shop.
            if (failType == PurchaseFailTypes.PurchaseCancelled)
            {
                _appInject.StoreModel.CurrentPurchase = null;
            }
            else
            {
                _appInject.UIService.ShowPurchaseFailedPopup();
                _appInject.UIService.Hide(_shopPopup);
            }
        }

        private void StoreService_PurchaseLoaded()
        {
            // The signal is ignored while this component is inactive; the list is rebuilt on the
            // next Showing instead.
            if (!isActiveAndEnabled) return;
            
            CreatePurchaseList();
        }

        private void ConnectionService_ChangedConnection(bool state)
        {
            // Only a lost connection (state false) while active shows the popup; regaining the
            // connection does nothing here.
            if (isActiveAndEnabled && !state) _appInject.UIService.ShowNoInternetConnectionPopup();
        }
    }
}
