using Modules.App.Data.Powerups;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels;
using UnityEngine;

namespace Modules.App.View.UI.Windows
{
    /// <summary>
    /// The level screen's UI: the canvas over the game camera, the rect the game field is fitted
    /// into, the power-up buttons, the settings corner and the tutorial masker.
    /// </summary>
    public class InGameWindow : UIViewBase
    {
        #region PRIVATE_VARS

        [SerializeField]
        private Canvas _canvas;
        [SerializeField]
        private RectTransform _gameFieldRectTransform;
        [SerializeField]
        private PowerupPanel _powerupPanel;
        [SerializeField]
        private SettingsPanel _settingsPanel;

        [SerializeField]
        private RectTransform _masker;
        [SerializeField]
        private RectTransform _defaultMasker;
        [SerializeField]
        private RectTransform _highlightMasker;
        [SerializeField]
        private RectTransform _gameFieldMasker;

        #endregion

        #region GETTERS_SETTERS

        public Canvas Canvas
        {
            get { return _canvas; }
        }

        public RectTransform GameFieldRectTransform
        {
            get { return _gameFieldRectTransform; }
        }

        public PowerupPanel PowerupPanel
        {
            get { return _powerupPanel; }
        }

        public SettingsPanel SettingsPanel
        {
            get { return _settingsPanel; }
        }

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// The canvas is drawn by the game field's camera, so UI and field positions map through
        /// the same camera.
        /// </summary>
        public void SetGameCamera(Camera gameCamera)
        {
            _canvas.worldCamera = gameCamera;
        }

        public void ShowMasker(bool isShow)
        {
            _masker.gameObject.SetActive(isShow);
        }

        /// <summary>
        /// Exactly one of the masker's three forms is active after this call.
        /// </summary>
        public void SetMaskerType(MaskerType maskerType)
        {
            _defaultMasker.gameObject.SetActive(maskerType == MaskerType.Default);
            _highlightMasker.gameObject.SetActive(maskerType == MaskerType.Highlight);
            _gameFieldMasker.gameObject.SetActive(maskerType == MaskerType.GameField);
        }

        /// <summary>
        /// None removes the highlight.
        /// </summary>
        public void HighligthPowerupItem(PowerUpType powerUpType)
        {
            _powerupPanel.HighlightItem(powerUpType);
        }

        public void SetEnableRaycastForPowerups(bool isEnable)
        {
            _powerupPanel.SetEnableRaycast(isEnable);
        }

        public void SetPowerupItemEnableRaycast(PowerUpType powerUpType, bool isEnable)
        {
            _powerupPanel.SetItemEnableRaycast(powerUpType, isEnable);
        }

        #endregion

        #region UNITY_CALLBACKS

        /// <summary>
        /// The masker shows only during a tutorial, which turns it on.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            ShowMasker(false);
        }

        #endregion

        #region BUTTONS_METHODS

        /// <summary>
        /// Called once the game has restarted from the level target popup's retry; nothing in
        /// the window changes with it.
        /// </summary>
        public void OnReestartClicked()
        {
        }

        #endregion
    }
}
