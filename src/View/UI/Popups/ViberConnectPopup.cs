/*
 * A popup view that keeps a ViberConnectPopupType and writes caller-supplied strings into its
 * three Text fields. Its two public button methods each go through a private callback that raises
 * CloseButtonClicked or ConnectButtonClicked. Connect carries the stored type. If SetType is never
 * called, it reports NoViberConnection, the enum's default.
 */
using System;
using Modules.App.View.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Offers to connect to the messenger; the texts are set per type and Connect reports the type
    /// the popup was shown with.
    /// </summary>
    public class ViberConnectPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action<ViberConnectPopupType> ConnectButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private Text _titleText;
        [SerializeField]
        private Text _messageText;
        [SerializeField]
        private Text _connectButtonText;

        /// <summary>
        /// Holds the enum's first value, NoViberConnection, until SetType runs. The text setters
        /// never change it.
        /// </summary>
        private ViberConnectPopupType _viberConnectPopupType;

        #endregion

        #region GETTERS_SETTERS

        public ViberConnectPopupType ViberConnectPopupType
        {
            get { return _viberConnectPopupType; }
        }

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Stores the type only; the texts for it are set through the setters.
        /// </summary>
        public void SetType(ViberConnectPopupType viberConnectPopupType)
        {
            _viberConnectPopupType = viberConnectPopupType;
        }

        public void SetTitle(string title)
        {
            _titleText.text = title;
        }

        public void SetMessage(string message)
        {
            _messageText.text = message;
        }

        public void SetConnectButtonText(string buttonText)
        {
            _connectButtonText.text = buttonText;
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        public void OnConnectButtonClicked()
        {
            OnConnectClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnCloseClicked()
        {
            // Each event is raised only when it has a subscriber, so a click with no listener does
            // nothing.
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        private void OnConnectClicked()
        {
            // The type is read at click time, so a SetType call made after the popup is shown
            // changes what Connect reports.
            if (ConnectButtonClicked != null)
                ConnectButtonClicked(_viberConnectPopupType);
        }

        #endregion
    }
}
