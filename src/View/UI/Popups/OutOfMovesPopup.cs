/*
 * Shows how many extra moves can be bought and their price, and reports the close and buy buttons
 * through CloseButtonClicked and BuyButtonClicked. Nothing is bought here; a subscriber acts on
 * the event.
 */
using System;
using Modules.App.View.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Shown when the level's moves run out before its target is reached; offers extra moves for coins.
    /// </summary>
    public class OutOfMovesPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action BuyButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private Text _movesAmountText;
        [SerializeField]
        private Text _priceText;

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// The moves get a plus sign before them and the price gets none: Setup(5, 900) shows "+5"
        /// and "900".
        /// </summary>
        public void Setup(int movesAmount, int price)
        {
            _movesAmountText.text = "+" + movesAmount;
            _priceText.text = price.ToString();
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        public void OnBuyButtonClicked()
        {
            OnBuyClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        /// <summary>
        /// Raises BuyButtonClicked only when it has subscribers; with none, the click does nothing.
        /// </summary>
        private void OnBuyClicked()
        {
            if (BuyButtonClicked != null)
                BuyButtonClicked();
        }

        #endregion
    }
}
