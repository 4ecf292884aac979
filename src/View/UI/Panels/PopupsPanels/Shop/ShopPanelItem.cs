using System;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Panels.PopupsPanels.Shop
{
    /// <summary>
    /// One store product: icon, base amount, bonus amount and price, with a buy button that reports
    /// the product ID.
    /// </summary>
    public class ShopPanelItem : MonoBehaviour
    {
        #region EVENTS

        public event Action<string> BuyButtonClicked;

        #endregion

        #region PRIVATE_VARS

        [SerializeField]
        private Image _iconImage;
        [SerializeField]
        private Text _baseAmountText;
        [SerializeField]
        private Text _additionalAmountText;
        [SerializeField]
        private Text _priceText;

        private string _productId;

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// The bonus amount is shown only when there is one.
        /// </summary>
        public void Setup(string productId, Sprite icon, int baseAmount, int additionalAmount, string formattedPrice)
        {
            _productId = productId;
            _iconImage.sprite = icon;
            _baseAmountText.text = baseAmount.ToString();
            _additionalAmountText.text = "+" + additionalAmount;
            _additionalAmountText.gameObject.SetActive(additionalAmount > 0);
            _priceText.text = formattedPrice;
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnBuyButtonClicked()
        {
            OnBuyClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnBuyClicked()
        {
            if (BuyButtonClicked != null)
                BuyButtonClicked(_productId);
        }

        #endregion
    }
}
