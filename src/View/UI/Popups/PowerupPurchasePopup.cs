/*
 * Fills a power-up offer from the caller's data and reports the close and purchase buttons through
 * CloseButtonClicked and PurchaseButtonClicked. Two Setup overloads lead to the same labels: the
 * int one turns the price into text and calls the string one. The purchase button's RectTransform
 * is exposed so other code can find where that button sits.
 */
using System;
using Modules.App.View.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Offers one power-up pack: its icon, amount, name, description and price.
    /// </summary>
    public class PowerupPurchasePopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action PurchaseButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private Image _iconImage;
        [SerializeField]
        private Text _amountText;
        [SerializeField]
        private Text _priceText;
        [SerializeField]
        private Text _nameText;
        [SerializeField]
        private Text _descriptionText;
        [SerializeField]
        private RectTransform _purchaseButtonRect;

        #endregion

        #region GETTERS_SETTERS

        public RectTransform PurchaseButtonRect
        {
            get { return _purchaseButtonRect; }
        }

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// The price is shown as given, e.g. a "free" label for a granted pack.
        /// </summary>
        public void Setup(string id, Sprite icon, int amount, string priceText, string name, string description)
        {
            _iconImage.sprite = icon;
            // The amount is shown as a bare number: an amount of 3 shows "3", with no sign or
            // unit.
            _amountText.text = amount.ToString();
            _priceText.text = priceText;
            _nameText.text = name;
            _descriptionText.text = description;
        }

        /// <summary>
        /// The price in coins.
        /// </summary>
        public void Setup(string id, Sprite icon, int amount, int price, string name, string description)
        {
            // The int price becomes plain digits, so 300 shows "300". Any other form, such as a
            // word instead of a number, needs the string overload.
            Setup(id, icon, amount, price.ToString(), name, description);
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        public void OnPurchaseButtonClicked()
        {
            OnPurchaseClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        /// <summary>
        /// Raises PurchaseButtonClicked only when subscribed; the popup neither checks the price
        /// nor buys anything.
        /// </summary>
        private void OnPurchaseClicked()
        {
            if (PurchaseButtonClicked != null)
                PurchaseButtonClicked();
        }

        #endregion
    }
}
