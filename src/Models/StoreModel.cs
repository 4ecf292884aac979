using System.Collections.Generic;
using Modules.App.Data.Purchases;
using Modules.App.Data.Resources;
using Modules.App.Models.Base;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the store offers: external purchases (real money, from the in-app products) and
    /// internal purchases (paid with coins), the purchase in progress, and the internal purchases
    /// that another purchase interrupted.
    /// </summary>
    public class StoreModel : ModelBase
    {
        private List<Purchase> _externalPurchasesList;
        private List<Purchase> _internalPurchasesList;
        private Stack<Purchase> _previousInternalPurchases;
        private Purchase _currentPurchase;
        private bool _accessExternalPurchase;

        public StoreModel()
        {
            _externalPurchasesList = new List<Purchase>();
            _internalPurchasesList = new List<Purchase>();
            _previousInternalPurchases = new Stack<Purchase>();
        }

        /// <summary>
        /// True once the store has loaded the prices of the external purchases.
        /// </summary>
        public bool AccessExternalPurchase
        {
            get
            {
                return _accessExternalPurchase;
            }
            set
            {
                _accessExternalPurchase = value;
            }
        }

        public List<Purchase> ExternalPurchasesList
        {
            get
            {
                return _externalPurchasesList;
            }
        }

        public Stack<Purchase> PreviousInternalPurchases
        {
            get
            {
                return _previousInternalPurchases;
            }
        }

        /// <summary>
        /// When an internal purchase in progress is replaced by another purchase (e.g. the shop
        /// opens over a power-up offer the player could not pay for), it is pushed on
        /// PreviousInternalPurchases, so the offer can be taken up again once the new purchase is
        /// cleared. Setting null pushes nothing.
        /// </summary>
        public Purchase CurrentPurchase
        {
            get
            {
                return _currentPurchase;
            }
            set
            {
                if (value != null && _currentPurchase != null && _currentPurchase != value
                    && _currentPurchase.TargetType == PurchaseTargetType.Internal)
                {
                    _previousInternalPurchases.Push(_currentPurchase);
                }

                _currentPurchase = value;
            }
        }

        public void AddExternalPurchase(Purchase purchase)
        {
            _externalPurchasesList.Add(purchase);
        }

        /// <summary>
        /// Static data is applied again after a newer version is downloaded, so a purchase with an
        /// id already listed replaces the old entry instead of being added twice.
        /// </summary>
        public void AddInternalPurchase(Purchase purchase)
        {
            Purchase oldPurchase = FindPurchase(_internalPurchasesList, purchase.Product.Id);
            if (oldPurchase != null)
            {
                _internalPurchasesList[_internalPurchasesList.IndexOf(oldPurchase)] = purchase;
                return;
            }

            _internalPurchasesList.Add(purchase);
        }

        /// <summary>
        /// Empties the external list; the store refills it when the product prices arrive.
        /// </summary>
        public void ResetExternalPurchase()
        {
            _externalPurchasesList.Clear();
        }

        /// <summary>
        /// Looks in the external purchases first, then in the internal ones; null when no product
        /// has that id.
        /// </summary>
        public Purchase GetPurchaseByID(string id)
        {
            Purchase purchase = FindPurchase(_externalPurchasesList, id);
            if (purchase == null)
            {
                purchase = FindPurchase(_internalPurchasesList, id);
            }
            return purchase;
        }

        /// <summary>
        /// The first internal purchase whose product is of that resource type, e.g. LifesRefill or
        /// PowerupShuffle; null when there is none.
        /// </summary>
        public Purchase GetPurchaseByType(VirtualResourceType type)
        {
            for (int i = 0, cache = _internalPurchasesList.Count; i < cache; i++)
            {
                Purchase purchase = _internalPurchasesList[i];
                if (purchase.Product.Type == type)
                {
                    return purchase;
                }
            }
            return null;
        }

        /// <summary>
        /// The product ids of the external purchases, which the in-app store is asked for.
        /// </summary>
        public string[] GetStoreIDsList()
        {
            string[] ids = new string[_externalPurchasesList.Count];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = _externalPurchasesList[i].Product.Id;
            }
            return ids;
        }

        private Purchase FindPurchase(List<Purchase> purchases, string id)
        {
            for (int i = 0, cache = purchases.Count; i < cache; i++)
            {
                Purchase purchase = purchases[i];
                if (purchase.Product.Id == id)
                {
                    return purchase;
                }
            }
            return null;
        }
    }
}
