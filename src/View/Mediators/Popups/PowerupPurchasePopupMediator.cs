/*
 * Drives the power-up purchase popup in one of two modes, chosen on each show. During the
 * POWER_UP_BUY tutorial it offers the current reward for free; otherwise it sells the store's
 * current purchase for coins. Showing subscribes to the purchase result signals and, in tutorial
 * mode only, to the reward and connection signals; hiding removes the same set, so
 * _isNeedUITutorial must keep its value between show and hide. A buy tap checks the connection
 * first, then either grants the reward or asks the store service to buy, and the result signals
 * show a success or failure popup. The _purchaseClicked flag blocks repeat taps until a result, a
 * coin shortfall or a connection failure clears it.
 */
using UnityEngine;
using m3core.v3.type;
using Modules.App.Data.Purchases;
using Modules.App.Data.Resources;
using Modules.App.Data.Rewards;
using Modules.App.Models;
using Modules.App.Services.Const;
using Modules.App.Services.Network;
using Modules.App.Services.Store;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Panels.PopupsPanels.Tutorial;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    public class PowerupPurchasePopupMediator : PopupViewMediator
    {
        /// <summary>
        /// Set from the view in Activation and cleared in Deactivation once every view handler is
        /// detached.
        /// </summary>
        private PowerupPurchasePopup _powerupPurchasePopup;
        /// <summary>
        /// Read once per show from the tutorial model. Setup, the buy and close handlers and the
        /// hide cleanup all branch on this value.
        /// </summary>
        private bool _isNeedUITutorial;
        /// <summary>
        /// True from a buy tap until its outcome arrives; while it is set, further taps only play
        /// the click sound.
        /// </summary>
        private bool _purchaseClicked;
        
        private StoreModel _storeModel
        {
            get { return _appInject.StoreModel; }
        }

        protected override void Activation()
        {
            // The cast throws InvalidCastException if this mediator is attached to any other view
            // type.
            _powerupPurchasePopup = (PowerupPurchasePopup) _view;
            _powerupPurchasePopup.Showing += PowerupPurchasePopup_Showing;
            _powerupPurchasePopup.Hiding += PowerupPurchasePopup_Hiding;
            _powerupPurchasePopup.PurchaseButtonClicked += PowerupPurchasePopup_PurchaseClicked;
            _powerupPurchasePopup.CloseButtonClicked += PowerupPurchasePopup_CloseClicked;
        }
        
        protected override void Deactivation()
        {
            _powerupPurchasePopup.Showing -= PowerupPurchasePopup_Showing;
            _powerupPurchasePopup.Hiding -= PowerupPurchasePopup_Hiding;
            _powerupPurchasePopup.PurchaseButtonClicked -= PowerupPurchasePopup_PurchaseClicked;
            _powerupPurchasePopup.CloseButtonClicked -= PowerupPurchasePopup_CloseClicked;
            _powerupPurchasePopup = null;
        }

        private void PowerupPurchasePopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();

            // Reset on every show, so a guard left set when the popup was hidden mid-purchase does
            // not block the next opening.
            _purchaseClicked = false;
            _appInject.PurchaseSuccessSignal.AddListener(App_PurchaseSuccess);
            _appInject.PurchaseFailedSignal.AddListener(App_PurchaseFailed);

            // Must be read before Setup, which picks either the reward or the purchase from this
            // flag.
            _isNeedUITutorial = _appInject.TutorialModel.IsNeedTutorialByType(TypeTutorial.POWER_UP_BUY);
            Setup();
            
            if (_isNeedUITutorial)
            {
                _appInject.RewardSuccessSignal.AddListener(App_RewardSuccess);
                _appInject.RewardFailedSignal.AddListener(App_RewardFailed);
                _appInject.ConnectionStateChangedSignal.AddListener(App_ConnectionStateChanged);
                // Dispatched with the popup's open-clip length and the buy button's rect, placing
                // the arrow on the bottom of the button.
                _appInject.UITutorialPositioningArrowSignal.Dispatch(_powerupPurchasePopup.GetOpenClipLength(),
                    ArrowPositioningType.OnTheBottom, _powerupPurchasePopup.PurchaseButtonRect, 25f);
            }
            else
            {
                // The resources panel is shown only outside the tutorial, though hiding hides it
                // in both modes.
                _appInject.UIService.Show(_appInject.UIService.ResourcesPanel);
            }
        }

        private void App_ConnectionStateChanged(bool isConnected)
        {
            // Shows the arrow again when the connection returns, because a failed connection check
            // on buy hides it.
            if (isConnected && _isNeedUITutorial)
            {
                _appInject.UITutorialPositioningArrowSignal.Dispatch(_powerupPurchasePopup.GetOpenClipLength(),
                    ArrowPositioningType.OnTheBottom, _powerupPurchasePopup.PurchaseButtonRect, 25f);
            }
        }

        private void PowerupPurchasePopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
            _appInject.UIService.Hide(_appInject.UIService.ResourcesPanel);

            _appInject.PurchaseSuccessSignal.RemoveListener(App_PurchaseSuccess);
            _appInject.PurchaseFailedSignal.RemoveListener(App_PurchaseFailed);

            if (_isNeedUITutorial)
            {
                _appInject.RewardSuccessSignal.RemoveListener(App_RewardSuccess);
                _appInject.RewardFailedSignal.RemoveListener(App_RewardFailed);
                _appInject.ConnectionStateChangedSignal.RemoveListener(App_ConnectionStateChanged);
            }
        }

        private void PowerupPurchasePopup_PurchaseClicked()
        {
            _appInject.SoundService.PlayClickSfx();

            // The click sound plays before this check, so ignored taps still give feedback.
            if (_purchaseClicked)
                return;

            _purchaseClicked = true;
            // The first callback runs when the connection check passes and the second when it
            // fails. The guard stays set until one of them or a result signal clears it.
            _appInject.ConnectionService.CheckConnection(
                () =>
                {
                    if (_isNeedUITutorial)
                    {
                        Reward reward = _appInject.RewardModel.CurrentReward;
                        // In the tutorial the reward is granted through the rewards commands, and
                        // its outcome comes back through App_RewardSuccess or App_RewardFailed.
                        _appInject.RewardsCommands.ReceiveTemporaryReward(reward);
                    }
                    else
                    {
                        Purchase purchase = _storeModel.CurrentPurchase;
                        // The cast drops any fractional part of the price before the coin check.
                        int coins = ((int)purchase.Price.Price);
                        // Without enough coins the shop opens; the flag is cleared, so buy can be
                        // tapped again once the player is back.
                        if (!_appInject.CoinsCommands.HasCoinsFor(coins))
                        {
                            _purchaseClicked = false;
                            _appInject.UIService.ShowShopPopup();
                            return;
                        }
                        // The guard stays set here; App_PurchaseSuccess or App_PurchaseFailed
                        // clears it when the store reports back.
                        _appInject.StoreService.PurchaseItem(purchase);
                    }
                },
                () =>
                {
                    if (_isNeedUITutorial)
                    {
                        // The arrow is hidden while the no-internet popup is up;
                        // App_ConnectionStateChanged shows it again once the connection comes
                        // back.
                        _appInject.UITutorialHideArrowSignal.Dispatch();
                    }
                    // Cleared so the player can tap buy again after reconnecting.
                    _purchaseClicked = false;
                    _appInject.UIService.ShowNoInternetConnectionPopup();
                });
        }

        private void PowerupPurchasePopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();

            // During the tutorial the close button only plays its sound, so the player has to take
            // the free reward.
            if (_isNeedUITutorial)
                return;

            // Clearing the purchase makes the next Setup fall back to the top of
            // PreviousInternalPurchases, if that stack has any entries.
            _storeModel.CurrentPurchase = null;
            _appInject.UIService.Hide(_powerupPurchasePopup);
        }

        private void Setup()
        {
            string powerupName, powerupDescription;
            if (_isNeedUITutorial)
            {
                Reward reward = _appInject.RewardModel.CurrentReward;
                GetPowerupTexts(reward.Resource.Type, out powerupName, out powerupDescription);
                
                // The tutorial variant passes the localized free label where the store variant
                // passes a coin price.
                _powerupPurchasePopup.Setup
                (
                    reward.Id.ToString(),
                    _appInject.SpriteProvider.Get(reward.Tag),
                    (int) reward.Resource.Amount,
                    _appInject.LocalizationService.Get(AppTexts.PowerupPurchase_Free),
                    powerupName,
                    powerupDescription
                );
            }
            else
            {
                // Restores the most recently stacked purchase when none is current; Pop also
                // removes it from the stack.
                if (_storeModel.CurrentPurchase == null && _storeModel.PreviousInternalPurchases.Count > 0)
                {
                    _storeModel.CurrentPurchase = _storeModel.PreviousInternalPurchases.Pop();
                }
                
                Purchase purchase = _storeModel.CurrentPurchase;
                PurchaseProduct product = purchase.Product;
                PurchasePrice price = purchase.Price;

                GetPowerupTexts(product.Type, out powerupName, out powerupDescription);

                _powerupPurchasePopup.Setup
                (
                    product.Id,
                    _appInject.SpriteProvider.Get(product.Tag),
                    (int) product.Amount,
                    (int) price.Price,
                    powerupName,
                    powerupDescription
                );
            }
        }

        /// <summary>
        /// Fills the localized name and description for the five power-up types handled below. Any
        /// other type leaves both as empty strings.
        /// </summary>
        private void GetPowerupTexts(VirtualResourceType type, out string powerupName, out string powerupDescription)
        {
            powerupName = powerupDescription = string.Empty;
            
            switch (type)
            {
                case VirtualResourceType.PowerupRemoveOne:
                    powerupName = _appInject.LocalizationService.Get(AppTexts.PowerupPurchase_Pick);
                    powerupDescription = _appInject.LocalizationService.Get(AppTexts.PowerupPurchase_PickDescription);
                    break;
                case VirtualResourceType.PowerupRemoveLine:
                    powerupName = _appInject.LocalizationService.Get(AppTexts.PowerupPurchase_Boer);
                    powerupDescription = _appInject.LocalizationService.Get(AppTexts.PowerupPurchase_BoerDescription);
                    break;
                case VirtualResourceType.PowerupSwapTwo:
                    powerupName = _appInject.LocalizationService.Get(AppTexts.PowerupPurchase_Paw);
                    powerupDescription = _appInject.LocalizationService.Get(AppTexts.PowerupPurchase_PawDescription);
                    break;
                case VirtualResourceType.PowerupRemove3Area3x3:
                    powerupName = _appInject.LocalizationService.Get(AppTexts.PowerupPurchase_TNT);
                    powerupDescription = _appInject.LocalizationService.Get(AppTexts.PowerupPurchase_TNTDescription);
                    break;
                case VirtualResourceType.PowerupShuffle:
                    powerupName = _appInject.LocalizationService.Get(AppTexts.PowerupPurchase_Bats);
                    powerupDescription = _appInject.LocalizationService.Get(AppTexts.PowerupPurchase_BatsDescription);
                    break;
            }
        }

        private void App_RewardSuccess(Reward reward)
        {
            // Points CurrentPurchase at the store purchase for the rewarded resource type, because
            // the success popup builds its item from CurrentPurchase.Product.
            _storeModel.CurrentPurchase = _storeModel.GetPurchaseByType(reward.Resource.Type);
            _purchaseClicked = false;
            // The success popup is requested before this popup hides.
            _appInject.UIService.ShowPurchaseSuccessPopup();
            _appInject.UIService.Hide(_powerupPurchasePopup);
        }

        /// <summary>
        /// A failed store purchase hides this popup, but a failed tutorial reward keeps it open
        /// with the guard cleared, so buy can be tapped again.
        /// </summary>
        private void App_RewardFailed(Reward reward)
        {
            _purchaseClicked = false;
            _storeModel.CurrentPurchase = _storeModel.GetPurchaseByType(reward.Resource.Type);
            _appInject.UIService.ShowPurchaseFailedPopup();
        }

        /// <summary>
        /// Runs only while this popup is shown, because the listener is added on show and removed
        /// on hide.
        /// </summary>
        private void App_PurchaseSuccess(Purchase purchase)
        {
            _purchaseClicked = false;
            _appInject.UIService.ShowPurchaseSuccessPopup();
            _appInject.UIService.Hide(_powerupPurchasePopup);
        }

        private void App_PurchaseFailed(Purchase purchase, PurchaseFailTypes failType)
        {
            _purchaseClicked = false;
            _appInject.UIService.ShowPurchaseFailedPopup();
            _appInject.UIService.Hide(_powerupPurchasePopup);
        }
    }
}
