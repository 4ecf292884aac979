using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Panels.PopupsPanels.ContentLocker
{
    /// <summary>
    /// The content locker's main part: a subtitle and the cat, drawn locked or unlocked.
    /// </summary>
    public class MainPanel : MonoBehaviour
    {
        #region PRIVATE_VARS

        [SerializeField]
        private Text _subtitleText;
        [SerializeField]
        private RectTransform _lockedCat;
        [SerializeField]
        private RectTransform _unlockedCat;

        #endregion

        #region PUBLIC_METHODS

        public void SetSubtitle(string subtitle)
        {
            _subtitleText.text = subtitle;
        }

        /// <summary>
        /// Exactly one of the two cat pictures is active after this call.
        /// </summary>
        public void SetupCat(bool isUnlocked)
        {
            _lockedCat.gameObject.SetActive(!isUnlocked);
            _unlockedCat.gameObject.SetActive(isUnlocked);
        }

        #endregion
    }
}
