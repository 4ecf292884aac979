/*
 * Runs the refill-lives popup: it shows the next-life timer and the refill price, and buys a
 * refill with coins. Signal listeners and the timer callback are attached in Showing and detached
 * in Hiding, so they are active only while the popup is visible, whereas view events last from
 * Activation to Deactivation. A refill passes through a connection check, a full-lives check and a
 * coin check before StoreService.PurchaseItem is called. The outcome arrives through the purchase
 * success or failed signals, which clear the _purchaseClicked guard and hide the popup.
 */
using System;

using Modules.App.Data.Purchases;
using Modules.App.Data.Resources;
using Modules.App.Extensions;
using Modules.App.Models;
using Modules.App.Services.Const;
using Modules.App.Services.State.Types;
using Modules.App.Services.Store;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    public class GetLivesPopupMediator : PopupViewMediator
    {
        #region Private properties

        private GetLivesPopup _getLivesPopup;

        /// <summary>
        /// Lives-refill purchase looked up on each show; its price is displayed and reused by the
        /// refill click. It is null after hiding.
        /// </summary>
        private Purchase _purchase;

        /// <summary>
        /// Blocks repeated refill taps while a purchase is in flight.
        /// </summary>
        private bool _purchaseClicked;

        #endregion

        #region Private methods

        /// <summary>
        /// Read on every access, so it always reflects whatever StoreModel _appInject currently
        /// holds.
        /// </summary>
        private StoreModel _storeModel
        {
            get { return _appInject.StoreModel; }
        }

        #endregion

        #region Methods

        protected override void Activation()
        {
            _getLivesPopup = (GetLivesPopup)_view;

            _getLivesPopup.Showing += GetLivesPopup_Showing;
            _getLivesPopup.Hiding += GetLivesPopup_Hiding;
            _getLivesPopup.CloseButtonClicked += GetLivesPopup_CloseClicked;
            _getLivesPopup.RefillButtonClicked += GetLivesPopup_RefillClicked;
            _getLivesPopup.GetFreeButtonClicked += GetLivesPopup_GetFreeClicked;
        }

        protected override void Deactivation()
        {
            _getLivesPopup.Showing -= GetLivesPopup_Showing;
            _getLivesPopup.Hiding -= GetLivesPopup_Hiding;
            _getLivesPopup.CloseButtonClicked -= GetLivesPopup_CloseClicked;
            _getLivesPopup.RefillButtonClicked -= GetLivesPopup_RefillClicked;
            _getLivesPopup.GetFreeButtonClicked -= GetLivesPopup_GetFreeClicked;

            _getLivesPopup = null;
        }

        #region Event methods

        private void GetLivesPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();

            _purchaseClicked = false;

            // The resources panel accompanies this popup only in the in-game state; Hiding makes
            // the same check before hiding it.
            if (_appInject.StateManager.CurrentState.StateType == StateType.InGame)
            {
                _appInject.UIService.Show(_appInject.UIService.ResourcesPanel);
            }

            _appInject.PurchaseSuccessSignal.AddListener(App_PurchaseSuccess);
            _appInject.PurchaseFailedSignal.AddListener(App_PurchaseFailed);

            _appInject.PlayerLifesChangedSignal.AddListener(Player_LifesChanged);

            _appInject.ClientService.UpdateTimerOfLifes += UpdateTimerOfLife;

            // The price is cast to int for display, so for example a price of 12.0 shows as 12,
            // and any fractional part is dropped.
            _purchase = _storeModel.GetPurchaseByType(VirtualResourceType.LifesRefill);

            PurchasePrice price = _purchase.Price;

            int value = (int)price.Price;

            // Formats the DateTime returned by UpdateTimerProgress; when lives are full, a
            // localized label is shown instead of the time.
            string timeStr = GetTimerText(_appInject.ClientService.UpdateTimerProgress());

            _getLivesPopup.Setup(timeStr, value, GetLivesPopupTypes.Simple);

            bool hasLifes = _appInject.ClientService.HasLifes();

            // Refill is enabled only when HasLifes is false, that is, when the player is out of
            // lives; Player_LifesChanged keeps this in sync.
            _getLivesPopup.SetRefillButtonInteractable(!hasLifes);
        }

        private void GetLivesPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();

            if (_appInject.StateManager.CurrentState.StateType == StateType.InGame)
            {
                _appInject.UIService.Hide(_appInject.UIService.ResourcesPanel);
            }

            _appInject.PurchaseSuccessSignal.RemoveListener(App_PurchaseSuccess);
            _appInject.PurchaseFailedSignal.RemoveListener(App_PurchaseFailed);

            _appInject.PlayerLifesChangedSignal.RemoveListener(Player_LifesChanged);

            _appInject.ClientService.UpdateTimerOfLifes -= UpdateTimerOfLife;

            // Dropped on hide; Showing looks it up again.
            _purchase = null;
        }

        private void GetLivesPopup_RefillClicked()
        {
            _appInject.SoundService.PlayClickSfx();

            // Prevents a second purchase until success, failure, a connection error or the shop
            // opening clears the flag.
            if (_purchaseClicked)
            {
                return;
            }

            _purchaseClicked = true;

            _appInject.ConnectionService.CheckConnection(() =>
            {
                // If lives became full while the check ran, nothing is bought and _purchaseClicked
                // stays set until the next show or a purchase signal.
                if (_appInject.ClientService.HasFullLifes())
                {
                    return;
                }

                int price = (int)_purchase.Price.Price;

                // For example, with a price of 12 and 10 coins, the shop popup opens instead of a
                // purchase starting.
                bool hasCoins = _appInject.CoinsCommands.HasCoinsFor(price);

                if (!hasCoins)
                {
                    // shows shop popup; refill can be tapped again once the player is back
                    _purchaseClicked = false;
                    _appInject.UIService.ShowShopPopup();

                    return;
                }

                // Stored on the model before PurchaseItem is called with that same model value.
                _storeModel.CurrentPurchase = _purchase;

                _appInject.StoreService.PurchaseItem(_storeModel.CurrentPurchase);
            }, () =>
            {
                _purchaseClicked = false;

                _appInject.UIService.ShowNoInternetConnectionPopup();
            });
        }

        private void GetLivesPopup_GetFreeClicked()
        {
            _appInject.SoundService.PlayClickSfx();
        }

        private void GetLivesPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();

            // Removes this refill purchase from PreviousInternalPurchases when the popup is closed
            // by its button.
            _storeModel.PreviousInternalPurchases.RemoveObject(_purchase);

            _appInject.UIService.Hide(_getLivesPopup);
        }

        /// <summary>
        /// Receives each timer tick from ClientService while the popup is shown.
        /// </summary>
        private void UpdateTimerOfLife(DateTime timer)
        {
            _getLivesPopup.SetNextLifeTimer(GetTimerText(timer));
        }

        private string GetTimerText(DateTime timer)
        {
            bool hasLifes = _appInject.ClientService.HasFullLifes();

            // The custom format prints minutes and seconds, so 4 minutes 5 seconds gives "04 : 05"
            // in a culture whose time separator is a colon.
            string timeStr = !hasLifes
              ? string.Format("{0:mm : ss}", timer)
              : _appInject.LocalizationService.Get(AppTexts.ResourceLife_LabelFull);

            return timeStr;
        }

        private void App_PurchaseSuccess(Purchase purchase)
        {
            // Both purchase outcomes clear the guard, show a result popup and hide this one.
            _purchaseClicked = false;

            _appInject.UIService.ShowPurchaseSuccessPopup();
            _appInject.UIService.Hide(_getLivesPopup);
        }

        private void App_PurchaseFailed(Purchase purchase, PurchaseFailTypes failType)
        {
            _purchaseClicked = false;

            _appInject.UIService.ShowPurchaseFailedPopup();
            _appInject.UIService.Hide(_getLivesPopup);
        }

        private void Player_LifesChanged(int lifesCount)
        {
            // Re-reads the state from ClientService so that refill stays enabled only at zero
            // lives.
            bool hasLifes = _appInject.ClientService.HasLifes();

            _getLivesPopup.SetRefillButtonInteractable(!hasLifes);
        }

        #endregion

        #endregion
    }
}
