/*
 * Store payload shape: a root whose store_data holds the external and internal arrays of
 * PurchaseJson.
 */
using Modules.App.Data.Resources;
using Modules.App.Data.Rewards;

namespace Modules.App.Data.Purchases
{
    public class StoreData
    {
        public PurchaseJson[] external;
        public PurchaseJson[] internals;
    }

    public class StoreDataJson
    {
        public StoreData store_data;
    }
}
