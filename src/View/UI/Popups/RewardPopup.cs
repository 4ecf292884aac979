using System;
using System.Collections.Generic;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels.PopupsPanels.ResourceItems;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Shows a reward: its items, name and message, with an okay button (Notification) or a claim
    /// button (NotificationAndReceive).
    /// </summary>
    public class RewardPopup : UIPopupView
    {
        #region EVENTS

        public event Action ClaimButtonClicked;
        public event Action OkayButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private Text _titleText;
        [SerializeField]
        private Text _rewardNameText;
        [SerializeField]
        private Text _rewardMessageText;
        [SerializeField]
        private Button _claimButton;
        [SerializeField]
        private Text _claimButtonText;
        [SerializeField]
        private Button _okayButton;
        [SerializeField]
        private Text _okayButtonText;
        [SerializeField]
        private RectTransform _itemsPanel;
        [SerializeField]
        private ResourcePanelItem _itemTemplate;

        private RewardPopupTypes _rewardPopupType;

        private readonly List<ResourcePanelItem> _items = new List<ResourcePanelItem>();

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Stores the type only; Setup shows the button it names.
        /// </summary>
        public void SetType(RewardPopupTypes rewardPopupType)
        {
            _rewardPopupType = rewardPopupType;
        }

        public void Setup()
        {
            _claimButton.gameObject.SetActive(_rewardPopupType == RewardPopupTypes.NotificationAndReceive);
            _okayButton.gameObject.SetActive(_rewardPopupType == RewardPopupTypes.Notification);
        }

        /// <summary>
        /// Removes the reward items of the previous showing.
        /// </summary>
        public void Reset()
        {
            foreach (ResourcePanelItem item in _items)
            {
                Destroy(item.gameObject);
            }
            _items.Clear();
        }

        public void SetPopupTitle(string title)
        {
            _titleText.text = title;
        }

        /// <summary>
        /// Labels the claim and the okay button alike; Setup decides which one is shown.
        /// </summary>
        public void SetButtonText(string buttonText)
        {
            _claimButtonText.text = buttonText;
            _okayButtonText.text = buttonText;
        }

        public void AddRewardPanelItem(string id, Sprite icon, int amount)
        {
            ResourcePanelItem item = Instantiate(_itemTemplate);
            item.transform.parent = _itemsPanel;
            item.gameObject.SetActive(true);
            item.Setup(icon, amount);

            _items.Add(item);
        }

        public void SetRewardName(string rewardName)
        {
            _rewardNameText.text = rewardName;
        }

        public void SetRewardMessage(string rewardMessage)
        {
            _rewardMessageText.text = rewardMessage;
        }

        #endregion

        #region UNITY_CALLBACKS

        /// <summary>
        /// The template itself is never an item; items are active copies of it, put in the items
        /// panel.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            _itemTemplate.gameObject.SetActive(false);
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnClaimButtonClicked()
        {
            OnClaimClicked();
        }

        public void OnOkayButtonClicked()
        {
            OnOkayClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnClaimClicked()
        {
            if (ClaimButtonClicked != null)
                ClaimButtonClicked();
        }

        private void OnOkayClicked()
        {
            if (OkayButtonClicked != null)
                OkayButtonClicked();
        }

        #endregion
    }
}
