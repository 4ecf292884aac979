using System;
using System.Collections;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels.PopupsPanels.Tutorial;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// The tutorial layer over the game: a dialog with the step's message and Next button, and an
    /// arrow that points at a button.
    /// </summary>
    public class TutorialPopup : UIPopupView
    {
        #region EVENTS

        public event Action NextButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private RectTransform _dialog;
        [SerializeField]
        private Text _messageText;
        [SerializeField]
        private RectTransform _nextButtonRectTransform;
        [SerializeField]
        private RectTransform _arrow;

        #endregion

        #region GETTERS_SETTERS

        public RectTransform NextButtonRectTransform
        {
            get { return _nextButtonRectTransform; }
        }

        #endregion

        #region PUBLIC_METHODS

        public void SetDialogActive(bool isActive)
        {
            _dialog.gameObject.SetActive(isActive);
        }

        public void SetMessage(string message)
        {
            _messageText.text = message;
        }

        public void SetNextButtonActive(bool isActive)
        {
            _nextButtonRectTransform.gameObject.SetActive(isActive);
        }

        public void SetArrowActive(bool isActive)
        {
            _arrow.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Waits for the end of the frame, so the target has its final place, then shows the arrow
        /// beside the target on the given side, turned by angle degrees (counter-clockwise) around
        /// it: OnTheRight at 0 puts the arrow's centre right of the target, edge to edge.
        /// </summary>
        public IEnumerator DelayedPositioningArrow(ArrowPositioningType positioningType, RectTransform target, float angle)
        {
            yield return new WaitForEndOfFrame();

            float sideAngle;
            float distance;
            switch (positioningType)
            {
                case ArrowPositioningType.OnTheLeft:
                    sideAngle = 180f;
                    distance = (target.rect.size.x + _arrow.rect.size.x) / 2f;
                    break;
                case ArrowPositioningType.OnTheTop:
                    sideAngle = 90f;
                    distance = (target.rect.size.y + _arrow.rect.size.y) / 2f;
                    break;
                case ArrowPositioningType.OnTheBottom:
                    sideAngle = 270f;
                    distance = (target.rect.size.y + _arrow.rect.size.y) / 2f;
                    break;
                default:
                    sideAngle = 0f;
                    distance = (target.rect.size.x + _arrow.rect.size.x) / 2f;
                    break;
            }

            double radians = (sideAngle + angle) * Math.PI / 180d;
            _arrow.position = target.position + new Vector3((float)(Math.Cos(radians) * distance), (float)(Math.Sin(radians) * distance), 0f);
            SetArrowActive(true);
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnNextButtonClicked()
        {
            OnNextClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnNextClicked()
        {
            if (NextButtonClicked != null)
                NextButtonClicked();
        }

        #endregion
    }
}
