/*
 * Shows a one-button information popup with texts for the title, description and button label, and
 * reports the button press as OkayButtonClicked.
 */
using System;
using Modules.App.View.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Popups
{
    public class InformationPopup : UIPopupView
    {
        #region EVENTS

        public event Action OkayButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private Text _titleText;
        [SerializeField]
        private Text _descriptionText;
        [SerializeField]
        private Text _buttonText;

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Sets all three texts in one call; each one can also be changed alone through the setters
        /// below.
        /// </summary>
        public void Setup(string title, string description, string buttonText)
        {
            SetTitle(title);
            SetDescription(description);
            SetButtonText(buttonText);
        }

        public void SetTitle(string title)
        {
            _titleText.text = title;
        }

        public void SetDescription(string description)
        {
            _descriptionText.text = description;
        }

        public void SetButtonText(string buttonText)
        {
            _buttonText.text = buttonText;
        }
        
        #endregion

        #region BUTTONS_METHODS

        public void OnOkayButtonClicked()
        {
            OnOkayClicked();
        }
        
        #endregion

        #region EVENT_CALLBACKS

        /// <summary>
        /// Raised only when a listener is attached, because invoking a null delegate throws;
        /// nothing here closes the popup.
        /// </summary>
        private void OnOkayClicked()
        {
            if (OkayButtonClicked != null)
                OkayButtonClicked();
        }

        #endregion
    }
}
