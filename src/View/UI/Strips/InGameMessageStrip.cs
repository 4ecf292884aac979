/*
 * A strip view that stores an InGameMessageStripType, shows a caller-supplied title and message,
 * and raises FaderButtonClicked when OnFaderButtonClicked runs. The stored type only labels the
 * strip for whoever reads MessageStripType; setting it changes no text.
 */
using System;
using Modules.App.View.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Strips
{
    /// <summary>
    /// Strip across the game field with a message; a tap on its fader closes it.
    /// </summary>
    public class InGameMessageStrip : UIViewBase
    {
        #region EVENTS

        public event Action FaderButtonClicked;

        #endregion

        #region PRIVATE_VARS

        [SerializeField]
        private Text _titleText;
        [SerializeField]
        private Text _messageText;

        /// <summary>
        /// Starts as NoPossibleMoves, the enum's first and only value, whether or not SetType runs.
        /// </summary>
        private InGameMessageStripType _messageStripType;

        #endregion

        #region GETTERS_SETTERS

        public InGameMessageStripType MessageStripType
        {
            get { return _messageStripType; }
        }

        #endregion

        #region PUBLIC_METHODS

        public void SetType(InGameMessageStripType messageStripType)
        {
            _messageStripType = messageStripType;
        }

        public void SetTitle(string title)
        {
            _titleText.text = title;
        }

        public void SetMessage(string message)
        {
            _messageText.text = message;
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnFaderButtonClicked()
        {
            OnFaderClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnFaderClicked()
        {
            // The event passes nothing, so a listener that needs the strip's kind reads
            // MessageStripType itself. Without a subscriber the tap does nothing.
            if (FaderButtonClicked != null)
                FaderButtonClicked();
        }

        #endregion
    }
}
