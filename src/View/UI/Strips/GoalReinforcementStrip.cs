using Modules.App.View.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Strips
{
    /// <summary>
    /// Strip that reminds the player of the level's goal when the level starts.
    /// </summary>
    public class GoalReinforcementStrip : UIViewBase
    {
        #region PRIVATE_VARS

        [SerializeField]
        private Text _titleText;
        [SerializeField]
        private Text _messageText;

        #endregion

        #region PUBLIC_METHODS

        public void SetTitle(string title)
        {
            _titleText.text = title;
        }

        public void SetMessage(string message)
        {
            _messageText.text = message;
        }

        #endregion
    }
}
