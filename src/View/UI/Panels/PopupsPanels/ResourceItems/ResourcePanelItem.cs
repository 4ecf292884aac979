using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Panels.PopupsPanels.ResourceItems
{
    /// <summary>
    /// One granted or bought resource: its icon and amount.
    /// </summary>
    public class ResourcePanelItem : MonoBehaviour
    {
        #region PRIVATE_VARS

        [SerializeField]
        private Image _iconImage;
        [SerializeField]
        private Text _amountText;

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// An amount of 0 or less hides the amount text.
        /// </summary>
        public void Setup(Sprite icon, int amount)
        {
            _iconImage.sprite = icon;
            _amountText.text = amount.ToString();
            _amountText.gameObject.SetActive(amount > 0);
        }

        #endregion
    }
}
