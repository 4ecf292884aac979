using System;
using Modules.App.View.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Windows
{
    /// <summary>
    /// The start screen: a loading bar while the app starts, or the connection menu for choosing
    /// how to sign in.
    /// </summary>
    public class MenuWindow : UIViewBase
    {
        #region EVENTS

        public event Action ConnectToViberButtonClicked;
        public event Action ConnectAsGuestButtonClicked;

        #endregion

        #region PRIVATE_VARS

        [SerializeField]
        private RectTransform _loadingPanel;
        [SerializeField]
        private Text _progressBarValueText;
        [SerializeField]
        private RectTransform _connectionMenuPanel;

        private MenuWindowType _windowType;

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// The value runs from 0 to 1 and is shown in percent, e.g. 0.5 as "50%".
        /// </summary>
        public void SetProgressBarValue(float value)
        {
            _progressBarValueText.text = string.Format("{0:0}%", value * 100f);
        }

        /// <summary>
        /// Shows the part of the window that the type names and hides the other.
        /// </summary>
        public void SetWindowType(MenuWindowType windowType)
        {
            _windowType = windowType;

            _loadingPanel.gameObject.SetActive(_windowType == MenuWindowType.Loading);
            _connectionMenuPanel.gameObject.SetActive(_windowType == MenuWindowType.ConnectionMenu);
        }

        #endregion

        #region UNITY_CALLBACKS

        /// <summary>
        /// The window starts with its loading bar.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            SetWindowType(MenuWindowType.Loading);
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnConnectToViberButtonClicked()
        {
            OnConnectToViberClicked();
        }

        public void OnConnectAsGuestButtonClicked()
        {
            OnConnectAsGuestClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnConnectToViberClicked()
        {
            if (ConnectToViberButtonClicked != null)
                ConnectToViberButtonClicked();
        }

        private void OnConnectAsGuestClicked()
        {
            if (ConnectAsGuestButtonClicked != null)
                ConnectAsGuestButtonClicked();
        }

        #endregion
    }
}
