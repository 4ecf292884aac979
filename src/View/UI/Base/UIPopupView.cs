using UnityEngine;

namespace Modules.App.View.UI.Base
{
    /// <summary>
    /// Base of the popups. UIManager keeps the shown popups on a stack, the last shown one being
    /// the current popup.
    /// </summary>
    public class UIPopupView : UIViewBase
    {
        #region PRIVATE_VARS

        [SerializeField]
        private bool _isModalPopup;

        #endregion

        #region GETTERS_SETTERS

        /// <summary>
        /// A modal popup is shown over the current popup, which stays open beneath it.
        /// </summary>
        public bool IsModalPopup
        {
            get { return _isModalPopup; }
            set { _isModalPopup = value; }
        }

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Show and Hide switch the popup at once, with no clip playing, so there is nothing to
        /// wait for: both lengths are 0 seconds.
        /// </summary>
        public float GetOpenClipLength()
        {
            return 0f;
        }

        public float GetCloseClipLength()
        {
            return 0f;
        }

        #endregion
    }
}
