using Modules.App.View.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Blocks the screen while a request runs, telling what is being waited for.
    /// </summary>
    public class LoadingPopup : UIPopupView
    {
        #region PRIVATE_VARS

        [SerializeField]
        private Text _descriptionText;

        #endregion

        #region PUBLIC_METHODS

        public void SetDescriptionText(string description)
        {
            _descriptionText.text = description;
        }

        #endregion
    }
}
