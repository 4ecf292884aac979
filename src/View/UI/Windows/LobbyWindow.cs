/*
 * A window view that exposes its settings panel, switches the settings and social panels on or
 * off, writes the inbox message count, and raises InboxButtonClicked when OnInboxButtonClicked
 * runs. HideSettingsPanel hands off to the panel's own method. SetSettingsPanelActive instead
 * switches the panel's whole GameObject.
 */
using System;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Windows
{
    /// <summary>
    /// The map screen's UI: the settings corner and the social corner with the inbox's message
    /// count.
    /// </summary>
    public class LobbyWindow : UIViewBase
    {
        #region EVENTS

        public event Action InboxButtonClicked;

        #endregion

        #region PRIVATE_VARS

        [SerializeField]
        private SettingsPanel _settingsPanel;
        [SerializeField]
        private RectTransform _socialPanel;
        [SerializeField]
        private Text _messagesCountText;

        #endregion

        #region GETTERS_SETTERS

        public SettingsPanel SettingsPanel
        {
            get { return _settingsPanel; }
        }

        #endregion

        #region PUBLIC_METHODS

        public void SetMessagesCount(int messagesCount)
        {
            // Shown as the plain integer, e.g. 12 as "12". Zero shows "0", and no cap or hiding is
            // applied.
            _messagesCountText.text = messagesCount.ToString();
        }

        public void SetSettingsPanelActive(bool isActive)
        {
            _settingsPanel.gameObject.SetActive(isActive);
        }

        public void SetSocialPanelActive(bool isActive)
        {
            _socialPanel.gameObject.SetActive(isActive);
        }

        public void HideSettingsPanel()
        {
            _settingsPanel.HideSettingsPanel();
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnInboxButtonClicked()
        {
            OnInboxClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnInboxClicked()
        {
            // Raised only when something subscribes; otherwise the click is dropped.
            if (InboxButtonClicked != null)
                InboxButtonClicked();
        }

        #endregion
    }
}
