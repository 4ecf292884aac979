/*
 * Shows or hides the small settings menu, marks music and sound as off by showing an icon over
 * each toggle, and can disable the close button. Its four buttons only raise events. Pressing
 * settings does not open the menu, so a listener must call ShowSettingsPanel or HideSettingsPanel,
 * and can read IsSettingsPanelVisible to toggle it. The menu is hidden during Initialize.
 */
using System;
using Modules.App.View.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Panels
{
    /// <summary>
    /// A window's settings corner: the settings button opens a small menu with the music and
    /// sound toggles and the close button (in game, the close button quits the level).
    /// </summary>
    public class SettingsPanel : UIViewBase
    {
        #region EVENTS

        public event Action SettingsButtonClicked;
        public event Action MusicButtonClicked;
        public event Action SoundButtonClicked;
        public event Action CloseButtonClicked;

        #endregion

        #region PRIVATE_VARS

        [SerializeField]
        private RectTransform _settingsMenu;
        [SerializeField]
        private RectTransform _musicDisabledIcon;
        [SerializeField]
        private RectTransform _soundDisabledIcon;
        [SerializeField]
        private Button _closeButton;

        #endregion

        #region GETTERS_SETTERS

        public bool IsSettingsPanelVisible
        {
            // activeSelf reads the menu's own flag, so this is true after ShowSettingsPanel even
            // if a parent object is inactive.
            get { return _settingsMenu.gameObject.activeSelf; }
        }

        #endregion

        #region PUBLIC_METHODS

        public void ShowSettingsPanel()
        {
            _settingsMenu.gameObject.SetActive(true);
        }

        public void HideSettingsPanel()
        {
            _settingsMenu.gameObject.SetActive(false);
        }

        public void SetMusicEnabled(bool isEnabled)
        {
            // The icon marks the off state, so it shows when isEnabled is false; the music button
            // itself is not changed.
            _musicDisabledIcon.gameObject.SetActive(!isEnabled);
        }

        public void SetSoundEnabled(bool isEnabled)
        {
            _soundDisabledIcon.gameObject.SetActive(!isEnabled);
        }

        public void SetCloseButtonInteractale(bool isInteractable)
        {
            // Disabling stops only the close button's own clicks; calling OnCloseButtonClicked
            // directly still raises CloseButtonClicked.
            _closeButton.interactable = isInteractable;
        }

        #endregion

        #region UNITY_CALLBACKS

        /// <summary>
        /// The menu starts closed; the settings button opens it.
        /// </summary>
        protected override void Initialize()
        {
            // Base setup runs first, then the menu is hidden, so the menu is closed once
            // initialization ends.
            base.Initialize();

            HideSettingsPanel();
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnSettingsButtonClicked()
        {
            OnSettingsClicked();
        }

        public void OnMusicButtonClicked()
        {
            OnMusicClicked();
        }

        public void OnSoundButtonClicked()
        {
            OnSoundClicked();
        }

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnSettingsClicked()
        {
            if (SettingsButtonClicked != null)
                SettingsButtonClicked();
        }

        private void OnMusicClicked()
        {
            if (MusicButtonClicked != null)
                MusicButtonClicked();
        }

        private void OnSoundClicked()
        {
            if (SoundButtonClicked != null)
                SoundButtonClicked();
        }

        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        #endregion
    }
}
