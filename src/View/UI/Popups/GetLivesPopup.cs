/*
 * Offers ways to get more lives: a countdown to the next life, a paid refill with its price and
 * button, and optionally a free route through a video ad. Setup stores the popup type, which
 * callers can read back through GetLivesPopupType and which decides whether the video ad
 * components are visible. It then fills in the timer and the price. Four parameterless events
 * report close, fader, refill and get-free clicks.
 */
using System;
using Common.UI;
using Modules.App.View.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Popups
{
    public class GetLivesPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action FaderButtonClicked;
        public event Action RefillButtonClicked;
        public event Action GetFreeButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private Text _nextLifeTimerText;
        [SerializeField]
        private Text _refillLifesPriceText;
        [SerializeField]
        private Button _refillLifesButton;
        [SerializeField]
        private RectTransform _videoAdComponents;

        /// <summary>
        /// Read by SetupVideoAdComponents; before the first Setup it holds the enum's default
        /// value.
        /// </summary>
        private GetLivesPopupTypes _getLivesPopupType;
        #endregion
        #region GETTERS_SETTERS

        public GetLivesPopupTypes GetLivesPopupType
        {
            get { return _getLivesPopupType; }
        }

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// The type must be stored before SetupVideoAdComponents runs, because that method reads
        /// the field rather than taking a parameter. Moving the assignment later would show or hide
        /// the components for the previous type.
        /// </summary>
        public void Setup(float minutes, int price, GetLivesPopupTypes getLivesPopupType)
        {
            _getLivesPopupType = getLivesPopupType;
            SetNextLifeTimer(minutes);
            SetRefillLifesPrice(price);
            SetupVideoAdComponents();
        }

        /// <summary>
        /// Works like the float overload but shows the given timer string as is instead of
        /// converting minutes.
        /// </summary>
        public void Setup(string timer, int price, GetLivesPopupTypes getLivesPopupType)
        {
            _getLivesPopupType = getLivesPopupType;
            SetNextLifeTimer(timer);
            SetRefillLifesPrice(price);
            SetupVideoAdComponents();
        }

        public void SetRefillLifesPrice(int price)
        {
            // Negative prices display as zero: -5 shows "0", and 120 shows "120".
            _refillLifesPriceText.text = (price < 0 ? 0 : price).ToString();
        }

        public void SetNextLifeTimer(string value)
        {
            _nextLifeTimerText.text = value;
        }

        public void SetNextLifeTimer(float minutes)
        {
            _nextLifeTimerText.text = CustomConverters.MinutesToTimeString(minutes);
        }

        public void SetupVideoAdComponents()
        {
            // Visible only for GetLivesPopupTypes.UseVideoAd; every other type hides them.
            _videoAdComponents.gameObject.SetActive(_getLivesPopupType == GetLivesPopupTypes.UseVideoAd);
        }

        public void SetRefillButtonInteractable(bool isInteractable)
        {
            _refillLifesButton.interactable = isInteractable;
        }
        
        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        public void OnRefillOnButtonClicked()
        {
            OnRefillClicked();
        }

        public void OnGetFreeButtonClicked()
        {
            OnGetFreeClicked();
        }

        public void OnFaderButtonClicked()
        {
            OnFaderClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        private void OnRefillClicked()
        {
            if (RefillButtonClicked != null)
                RefillButtonClicked();
        }

        private void OnGetFreeClicked()
        {
            if (GetFreeButtonClicked != null)
                GetFreeButtonClicked();
        }

        private void OnFaderClicked()
        {
            if (FaderButtonClicked != null)
                FaderButtonClicked();
        }

        #endregion
    }
}
