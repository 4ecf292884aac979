/*
 * Fills the today's-prize labels from values given by its caller and reports claim taps as
 * ClaimPrizeButtonClicked. Setup sets only the amount and the name. The message, the button text
 * and the button state each have their own setter, and the icon method leaves the view unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Panels.PopupsPanels.DailyBonus
{
    /// <summary>
    /// Today's prize: what it is, how much, a message and the claim button.
    /// </summary>
    public class TodayPrizeInfoPanel : MonoBehaviour
    {
        #region EVENTS

        public event Action ClaimPrizeButtonClicked;

        #endregion

        #region PRIVATE_VARS

        [SerializeField]
        private Text _rewardItemAmountText;
        [SerializeField]
        private Text _rewardItemNameText;
        [SerializeField]
        private Text _messageText;
        [SerializeField]
        private Text _claimPrizeButtonText;
        [SerializeField]
        private Button _claimPrizeButton;

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Touches only the amount and name labels, so the message, button text and interactability
        /// keep their earlier values across calls.
        /// </summary>
        public void Setup(RewardTypes rewardType, int amount, string name)
        {
            SetRewaradItemAmount(amount);
            SetRewaradItemName(name);
        }

        /// <summary>
        /// The icon is art, which the port does not draw.
        /// </summary>
        public void SetRewardIcon(RewardTypes rewardType)
        {
        }

        public void SetRewaradItemAmount(int amount)
        {
            // Shown as the plain integer: 25 gives "25", and a negative amount keeps its minus
            // sign.
            _rewardItemAmountText.text = amount.ToString();
        }

        public void SetRewaradItemName(string name)
        {
            _rewardItemNameText.text = name;
        }

        public void SetMessage(string message)
        {
            _messageText.text = message;
        }

        public void SetClaimPrizeButtonText(string buttonText)
        {
            _claimPrizeButtonText.text = buttonText;
        }

        public void SetClaimPrizeButtonEnabled(bool isEnable)
        {
            // A non-interactable Button does not invoke its onClick, but a direct call to
            // OnClaimPrizeButtonClicked still raises the event.
            _claimPrizeButton.interactable = isEnable;
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnClaimPrizeButtonClicked()
        {
            OnClaimPrizeClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnClaimPrizeClicked()
        {
            // Checked for null because raising an event with no subscribers throws; a tap that
            // nobody listens to is dropped.
            if (ClaimPrizeButtonClicked != null)
                ClaimPrizeButtonClicked();
        }

        #endregion
    }
}
