/*
 * Shows either the product rows or a loading panel, chosen by the type stored with SetType and
 * applied by Setup, so SetType must come before Setup. Rows are copies of a hidden template, and
 * each forwards its buy click with its product id to BuyItemButtonClicked. ResetAllItems
 * unsubscribes and destroys the rows before a new list is added.
 */
using System;
using System.Collections.Generic;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels.PopupsPanels.Shop;
using UnityEngine;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// The coin store: a row per product with its buy button, or a loading sign while the store's
    /// list is not there yet.
    /// </summary>
    public class ShopPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action<string> BuyItemButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private RectTransform _itemsPanel;
        [SerializeField]
        private RectTransform _loadingPanel;
        [SerializeField]
        private ShopPanelItem _itemTemplate;

        /// <summary>
        /// Stays Ready, the enum's first member, until SetType is called.
        /// </summary>
        private ShopPopupType _shopPopupType;

        private readonly List<ShopPanelItem> _items = new List<ShopPanelItem>();

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Stores the type only; Setup shows the part it names.
        /// </summary>
        public void SetType(ShopPopupType shopPopupType)
        {
            _shopPopupType = shopPopupType;
        }

        public void Setup()
        {
            // Exactly one panel is active for either type: Ready shows the rows and hides the
            // loading panel, and Loading does the reverse.
            _itemsPanel.gameObject.SetActive(_shopPopupType == ShopPopupType.Ready);
            _loadingPanel.gameObject.SetActive(_shopPopupType == ShopPopupType.Loading);
        }

        public void ResetAllItems()
        {
            foreach (ShopPanelItem item in _items)
            {
                // Unsubscribed before the destroy, so a row that lingers until the end of the
                // frame no longer forwards clicks.
                item.BuyButtonClicked -= OnBuyItemClicked;
                Destroy(item.gameObject);
            }
            _items.Clear();
        }

        public void AddShopItem(string productId, Sprite icon, int baseAmount, int additionalAmount, string formattedPrice)
        {
            ShopPanelItem item = Instantiate(_itemTemplate);
            item.transform.parent = _itemsPanel;
            item.gameObject.SetActive(true);
            item.Setup(productId, icon, baseAmount, additionalAmount, formattedPrice);
            // Each row reports its own product id, so one handler serves every row and
            // BuyItemButtonClicked tells which product was chosen.
            item.BuyButtonClicked += OnBuyItemClicked;

            _items.Add(item);
        }

        #endregion

        #region UNITY_CALLBACKS

        /// <summary>
        /// The template itself is never a row; rows are active copies of it.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            _itemTemplate.gameObject.SetActive(false);
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        /// <summary>
        /// Passes the row's id through unchanged, and only when BuyItemButtonClicked has
        /// subscribers.
        /// </summary>
        private void OnBuyItemClicked(string productId)
        {
            if (BuyItemButtonClicked != null)
                BuyItemButtonClicked(productId);
        }

        #endregion
    }
}
