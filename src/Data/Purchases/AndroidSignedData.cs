/*
 * Android purchase record: package, product, purchase time, state and token.
 */
namespace Modules.App.Data.Purchases
{
    public class AndroidSignedData
    {
        public string packageName;
        public string productId;
        public long purchaseTime;
        public int purchaseState;
        public string purchaseToken;
    }
}
