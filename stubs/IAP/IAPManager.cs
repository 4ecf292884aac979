// Stands in for the IAP plug-in's IAPManager (global namespace; the plug-in and Google Play billing are not here):
// the billing component. Nobody pays here:
// - CreateListOfProducts lists, a frame later as a store answers, the products of IAPBaseSettings.ProductsId that the
//   store sells, i.e. that are in StoreCatalogue (whoever sets up the store, a test or the player, fills it: the store's
//   prices are not here), then raises OnProductLoaded.
// - Buy answers a frame later: OnPurchaseFailed for a product that is not listed, else OnPurchaseCancelled (the
//   purchase is left unpaid).
// - Only a test's own call to the static ApproveNextPurchase() makes the next Buy of a listed product succeed, as a
//   test purchase: with server verification, OnPurchaseVerification gets { purchase data (Google's purchase JSON with
//   the productId), signature (empty: nothing here holds Google's signing key) } and the game calls PurchasedDone once
//   its server has accepted it; without, OnProductPurchased is called at once. No key, setting or start approves one.
using System;
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json;

using UnityEngine;

public class IAPManager : MonoBehaviour
{
    #region Store set-up (tests and the player)

    /// <summary>
    /// The products the store sells, with their prices.
    /// </summary>
    public static readonly List<IAPProduct> StoreCatalogue = new List<IAPProduct>();

    private static int _approvedPurchases;

    /// <summary>
    /// Makes the next Buy of a listed product succeed as a test purchase.
    /// </summary>
    public static void ApproveNextPurchase()
    {
        _approvedPurchases++;
    }

    #endregion

    public List<IAPProduct> Products = new List<IAPProduct>();

    public Action<object[]> OnPurchaseVerification;

    public Action<string, int, bool> OnProductPurchased;

    public event Action OnProductLoaded;

    public event Action OnPurchaseFailed;

    public event Action OnPurchaseCancelled;

    private bool _useServerVerification;

    // Purchases made of each product, for OnProductPurchased when there is no server to count them.
    private readonly Dictionary<string, int> _purchaseCounts = new Dictionary<string, int>();

    public void InitializePurchasesManager(bool useServerVerification)
    {
        _useServerVerification = useServerVerification;
    }

    public void CreateListOfProducts()
    {
        StartCoroutine(LoadProducts());
    }

    public void Buy(string productId)
    {
        StartCoroutine(Purchase(productId));
    }

    /// <summary>
    /// The game's server accepted the purchase: the product is handed over.
    /// </summary>
    public void PurchasedDone(string productId, int count, bool isTest)
    {
        if (OnProductPurchased != null)
        {
            OnProductPurchased(productId, count, isTest);
        }
    }

    private IEnumerator LoadProducts()
    {
        yield return null;

        Products.Clear();
        foreach (string productId in IAPBaseSettings.ProductsId)
        {
            IAPProduct product = StoreCatalogue.Find(item => item.productId == productId);
            if (product != null)
            {
                Products.Add(product);
            }
        }

        if (OnProductLoaded != null)
        {
            OnProductLoaded();
        }
    }

    private IEnumerator Purchase(string productId)
    {
        yield return null;

        if (Products.Find(item => item.productId == productId) == null)
        {
            if (OnPurchaseFailed != null)
            {
                OnPurchaseFailed();
            }
            yield break;
        }

        if (_approvedPurchases == 0)
        {
            if (OnPurchaseCancelled != null)
            {
                OnPurchaseCancelled();
            }
            yield break;
        }
        _approvedPurchases--;

        int count;
        _purchaseCounts.TryGetValue(productId, out count);
        _purchaseCounts[productId] = count + 1;

        if (_useServerVerification)
        {
            string purchaseData = JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                { "orderId", Guid.NewGuid().ToString() },
                { "productId", productId },
                { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                { "purchaseState", 0 },
                { "purchaseToken", Guid.NewGuid().ToString() }
            });
            if (OnPurchaseVerification != null)
            {
                OnPurchaseVerification(new object[] { purchaseData, string.Empty });
            }
        }
        else
        {
            PurchasedDone(productId, count, true);
        }
    }
}
