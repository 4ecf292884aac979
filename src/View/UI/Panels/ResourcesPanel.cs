/*
 * Displays the lives count, the next-life timer text, the coins count and the social points count,
 * and turns its four clickable parts into the four events. It keeps none of these values and only
 * writes what callers pass. SetupPanels chooses which of the three parts are visible, and only the
 * add-lives button can be disabled.
 */
using System;
using Modules.App.View.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Panels
{
    /// <summary>
    /// The resource bar: lives with the next-life timer, coins and social points, each part with
    /// its add button.
    /// </summary>
    public class ResourcesPanel : UIViewBase
    {
        #region EVENTS

        public event Action AddLifesButtonClicked;
        public event Action AddCoinsButtonClicked;
        public event Action AddSocialPointsButtonClicked;
        public event Action CoinsIconClicked;

        #endregion

        #region PRIVATE_VARS

        /// <summary>
        /// Each part is a RectTransform whose GameObject SetupPanels switches on or off, taking its
        /// texts and buttons with it.
        /// </summary>
        [SerializeField]
        private RectTransform _lifesPanel;
        [SerializeField]
        private Text _lifesCountText;
        [SerializeField]
        private Text _nextLifeRestoringTimeText;
        [SerializeField]
        private Button _addLifesButton;

        [SerializeField]
        private RectTransform _coinsPanel;
        [SerializeField]
        private Text _coinsCountText;

        [SerializeField]
        private RectTransform _socialPointsPanel;
        [SerializeField]
        private Text _socialPointsCountText;

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Shows the named parts and hides the others; with no arguments all three are shown.
        /// </summary>
        public void SetupPanels(bool coins = true, bool lifes = true, bool social = true)
        {
            // For example, SetupPanels(lifes: false) shows coins and social points and hides
            // lives, while SetupPanels(false) hides only coins.
            _coinsPanel.gameObject.SetActive(coins);
            _lifesPanel.gameObject.SetActive(lifes);
            _socialPointsPanel.gameObject.SetActive(social);
        }

        public void SetLifesCount(int lifesCount)
        {
            // Counts are printed with int.ToString, so a negative value shows its minus sign;
            // nothing is clamped here.
            _lifesCountText.text = lifesCount.ToString();
        }

        public void SetNextLifeRestoringTime(string time)
        {
            // Takes a finished string, so any formatting and counting down is left to the caller,
            // which must call this again to move the timer.
            _nextLifeRestoringTimeText.text = time;
        }

        public void SetAddLifesButtonEnable(bool isEnable)
        {
            // Only the add-lives button has an enable switch here; the coins and social points
            // buttons are left as they are in the scene.
            _addLifesButton.interactable = isEnable;
        }

        public void SetCoinsCount(int coinsCount)
        {
            _coinsCountText.text = coinsCount.ToString();
        }

        public void SetSocialPointsCount(int socialPointsCount)
        {
            _socialPointsCountText.text = socialPointsCount.ToString();
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnAddLifesButtonClicked()
        {
            OnAddLifesClicked();
        }

        public void OnAddCoinsButtonClicked()
        {
            OnAddCoinsClicked();
        }

        public void OnAddSocialPointsButtonClicked()
        {
            OnAddSocialPointsClicked();
        }

        /// <summary>
        /// The coins icon raises its own event, separate from AddCoinsButtonClicked, so listeners
        /// can treat the two clicks differently.
        /// </summary>
        public void OnCoinsIconClicked()
        {
            OnCoinsIconClick();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnAddLifesClicked()
        {
            if (AddLifesButtonClicked != null)
                AddLifesButtonClicked();
        }

        private void OnAddCoinsClicked()
        {
            if (AddCoinsButtonClicked != null)
                AddCoinsButtonClicked();
        }

        private void OnAddSocialPointsClicked()
        {
            if (AddSocialPointsButtonClicked != null)
                AddSocialPointsButtonClicked();
        }

        private void OnCoinsIconClick()
        {
            if (CoinsIconClicked != null)
                CoinsIconClicked();
        }

        #endregion
    }
}
