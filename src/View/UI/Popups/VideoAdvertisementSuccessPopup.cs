/*
 * A popup view that writes a lives count into its text and raises CloseButtonClicked when
 * OnCloseButtonClicked runs, provided something subscribes.
 */
using System;
using Modules.App.View.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Tells how many lives watching the video ad has earned.
    /// </summary>
    public class VideoAdvertisementSuccessPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private Text _lifesAmountText;

        #endregion

        #region PUBLIC_METHODS

        public void SetLifesAmount(int amount)
        {
            // The count is formatted with the current culture's integer format, e.g. 3 as "3". A
            // negative amount keeps its minus sign, and nothing clamps it.
            _lifesAmountText.text = amount.ToString();
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        #endregion
    }
}
