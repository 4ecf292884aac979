/*
 * Store price that keeps its amount and resource type in an internal VirtualResource created by
 * the constructor, so Price and Type never meet a null resource. The code, currency and formatted
 * price are plain strings beside it.
 */
using System;
using Modules.App.Data.Resources;

namespace Modules.App.Data.Purchases
{
    public class PurchasePrice
    {
        private VirtualResource _resource;
        
        public string Code;
        public string Currency;
        public string FormattedPrice;
        
        public PurchasePrice()
        {
            _resource = new VirtualResource();
        }
        
        public float Price {
            get {
                return _resource.Amount;
            }
            set {
                _resource.Amount = value;
            }
        }
        
        public VirtualResourceType Type {
            get {
                return _resource.Type;
            }
            set {
                _resource.Type = value;
            }
        }
    }
}
