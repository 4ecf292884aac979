/*
 * Maps each PowerUpType to one of five serialized buttons through GetPowerupButton, which the rect
 * lookup, the highlight and the per-item enable all use. Each button's public click method raises
 * PowerupButtonClicked with its fixed type. The highlight frame is a separate rect moved onto a
 * button's position. SetEnableRaycast and SetItemEnableRaycast both work by setting
 * Button.interactable.
 */
using System;
using Modules.App.Data.Powerups;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Panels
{
    /// <summary>
    /// The in-game row of power-up buttons, one per power-up, and the frame that highlights one of
    /// them for the tutorial.
    /// </summary>
    public class PowerupPanel : MonoBehaviour
    {
        #region EVENTS

        public event Action<PowerUpType> PowerupButtonClicked;

        #endregion

        #region PRIVATE_VARS

        [SerializeField]
        private Button _removeOneButton;
        [SerializeField]
        private Button _removeLineButton;
        [SerializeField]
        private Button _swapTwoButton;
        [SerializeField]
        private Button _remove3Area3x3Button;
        [SerializeField]
        private Button _shuffleButton;
        [SerializeField]
        private RectTransform _highlight;

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Precondition: a type the switch maps to a button. For None the lookup returns null, and
        /// reading its transform throws.
        /// </summary>
        public RectTransform GetPowerupItemRect(PowerUpType powerUpType)
        {
            return (RectTransform)GetPowerupButton(powerUpType).transform;
        }

        /// <summary>
        /// Puts the highlight frame on the power-up's button; None hides the frame.
        /// </summary>
        public void HighlightItem(PowerUpType powerUpType)
        {
            // The frame's active flag and the check below use the same test, so None hides the
            // frame and leaves its last position unchanged.
            _highlight.gameObject.SetActive(powerUpType != PowerUpType.None);
            if (powerUpType != PowerUpType.None)
            {
                // World positions are copied, so the frame lands on the button's pivot whatever
                // their parents are. For example, SwapTwo puts it on _swapTwoButton.
                _highlight.position = GetPowerupItemRect(powerUpType).position;
            }
        }

        /// <summary>
        /// Whether touches reach the power-up buttons at all.
        /// </summary>
        public void SetEnableRaycast(bool isEnable)
        {
            // Sets all five at once, so it overrides any earlier SetItemEnableRaycast. To leave
            // one button usable, call this with false, then call SetItemEnableRaycast with true
            // for that type.
            _removeOneButton.interactable = isEnable;
            _removeLineButton.interactable = isEnable;
            _swapTwoButton.interactable = isEnable;
            _remove3Area3x3Button.interactable = isEnable;
            _shuffleButton.interactable = isEnable;
        }

        public void SetItemEnableRaycast(PowerUpType powerUpType, bool isEnable)
        {
            // Same precondition as GetPowerupItemRect: None gives a null button here.
            GetPowerupButton(powerUpType).interactable = isEnable;
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnRemoveOneButtonClicked()
        {
            OnPowerupClicked(PowerUpType.RemoveOne);
        }

        public void OnRemoveLineButtonClicked()
        {
            OnPowerupClicked(PowerUpType.RemoveLine);
        }

        public void OnSwapTwoButtonClicked()
        {
            OnPowerupClicked(PowerUpType.SwapTwo);
        }

        public void OnRemove3Area3x3ButtonClicked()
        {
            OnPowerupClicked(PowerUpType.Remove3Area3x3);
        }

        public void OnShuffleButtonClicked()
        {
            OnPowerupClicked(PowerUpType.Shuffle);
        }

        #endregion

        #region PRIVATE_METHODS

        private Button GetPowerupButton(PowerUpType powerUpType)
        {
            // None and any value not listed fall to default and yield null.
            switch (powerUpType)
            {
                case PowerUpType.RemoveOne:
                    return _removeOneButton;
                case PowerUpType.RemoveLine:
                    return _removeLineButton;
                case PowerUpType.SwapTwo:
                    return _swapTwoButton;
                case PowerUpType.Remove3Area3x3:
                    return _remove3Area3x3Button;
                case PowerUpType.Shuffle:
                    return _shuffleButton;
                default:
                    return null;
            }
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnPowerupClicked(PowerUpType powerUpType)
        {
            if (PowerupButtonClicked != null)
                PowerupButtonClicked(powerUpType);
        }

        #endregion
    }
}
