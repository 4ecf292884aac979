// Stands in for the IAP plug-in's IAPBaseSettings (global namespace; the plug-in is not here): what the game tells the
// plug-in before it starts. The public key would check Google Play's signatures on a device; nothing is signed here.
public static class IAPBaseSettings
{
    public static string AndrodPublicKey;

    /// <summary>
    /// The ids of the products the game sells; IAPManager.CreateListOfProducts lists them.
    /// </summary>
    public static string[] ProductsId;
}
