/*
 * Store product whose Amount and Type read through Resource. Resource has no default here, so it
 * must be assigned before either is read.
 */
using System;
using Modules.App.Data.Resources;
using Modules.App.Data.Rewards;

namespace Modules.App.Data.Purchases
{
    public class PurchaseProduct
    {
        public string Id;
        public string Tag;
        public VirtualResource Resource;
        public float BaseAmount;
        public float AdditionalAmount;
        
        public float Amount {
            get {
                return Resource.Amount;
            }
        }
        
        public VirtualResourceType Type {
            get {
                return Resource.Type;
            }
        }
    }
}
