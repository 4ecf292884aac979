// Stands in for the IAP plug-in's GoogleIAB (global namespace; the plug-in and Google Play billing are not here):
// consuming a bought product lets it be bought again; here the consumed ids are kept in ConsumedProducts, in order.
using System.Collections.Generic;

public static class GoogleIAB
{
    public static readonly List<string> ConsumedProducts = new List<string>();

    public static void consumeProduct(string productId)
    {
        ConsumedProducts.Add(productId);
    }
}
