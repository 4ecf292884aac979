// Stands in for the IAP plug-in's IAPProduct (global namespace; the plug-in is not here): a product as the store
// lists it, its prices formatted by the store (e.g. "$0.99").
public class IAPProduct
{
    public string productId;
    public string formattedPrice;
    public string price;
    public string currencyCode;
}
