/*
 * Lists what a purchase brought as rows copied from a hidden template into the items panel, and
 * reports the continue button through ContinueButtonClicked. Initialize hides the template. Each
 * AddResourcePanelItem call appends one active copy and keeps it in _items, and ResetAllItems
 * destroys those copies so the next purchase starts empty.
 */
using System;
using System.Collections.Generic;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels.PopupsPanels.ResourceItems;
using UnityEngine;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Tells that a purchase went through and shows what it brought.
    /// </summary>
    public class PurchaseSuccessPopup : UIPopupView
    {
        #region EVENTS

        public event Action ContinueButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private RectTransform _continueButtonRect;
        [SerializeField]
        private RectTransform _itemsPanel;
        [SerializeField]
        private ResourcePanelItem _itemTemplate;

        /// <summary>
        /// Holds only the copies made by AddResourcePanelItem, never the template, so ResetAllItems
        /// cannot destroy the template.
        /// </summary>
        private readonly List<ResourcePanelItem> _items = new List<ResourcePanelItem>();

        #endregion

        #region GETTERS_SETTERS

        public RectTransform ContinueButtonRect
        {
            get { return _continueButtonRect; }
        }

        #endregion

        #region PUBLIC_METHODS

        public void ResetAllItems()
        {
            foreach (ResourcePanelItem item in _items)
            {
                Destroy(item.gameObject);
            }
            // Emptied after the loop, because changing the list inside the foreach would throw;
            // this keeps destroyed rows out of the next reset.
            _items.Clear();
        }

        public void AddResourcePanelItem(string id, Sprite icon, int amount)
        {
            ResourcePanelItem item = Instantiate(_itemTemplate);
            item.transform.parent = _itemsPanel;
            // A copy of the template starts inactive because Initialize hid the template, so it
            // has to be switched on here.
            item.gameObject.SetActive(true);
            item.Setup(icon, amount);

            _items.Add(item);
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

        public void OnContinueButtonClicked()
        {
            OnContinueClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnContinueClicked()
        {
            if (ContinueButtonClicked != null)
                ContinueButtonClicked();
        }

        #endregion
    }
}
