// Stands in for the deltaDNA SDK's DeltaDNA.Product (the SDK is not here): the real currency, virtual currencies and
// items of one side of a transaction. ConvertCurrency gives an amount in the currency's minor units, by the number of
// decimals the platform's culture data gives that ISO 4217 code (0 for a code it does not know).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DeltaDNA
{
    public class Product
    {
        private Dictionary<string, object> _realCurrency;
        private List<Dictionary<string, object>> _virtualCurrencies;
        private List<Dictionary<string, object>> _items;

        public static int ConvertCurrency(string code, decimal value)
        {
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                RegionInfo region;
                try
                {
                    region = new RegionInfo(culture.Name);
                }
                catch (ArgumentException)
                {
                    continue;
                }
                if (region.ISOCurrencySymbol == code)
                {
                    int digits = culture.NumberFormat.CurrencyDecimalDigits;
                    return decimal.ToInt32(value * (decimal)Math.Pow(10, digits));
                }
            }
            return 0;
        }

        public Product SetRealCurrency(string type, int amount)
        {
            _realCurrency = new Dictionary<string, object>
            {
                { "realCurrencyType", type },
                { "realCurrencyAmount", amount }
            };
            return this;
        }

        public Product AddVirtualCurrency(string name, string type, int amount)
        {
            if (_virtualCurrencies == null)
            {
                _virtualCurrencies = new List<Dictionary<string, object>>();
            }
            _virtualCurrencies.Add(new Dictionary<string, object>
            {
                { "virtualCurrency", new Dictionary<string, object>
                    {
                        { "virtualCurrencyName", name },
                        { "virtualCurrencyType", type },
                        { "virtualCurrencyAmount", amount }
                    }
                }
            });
            return this;
        }

        public Product AddItem(string name, string type, int amount)
        {
            if (_items == null)
            {
                _items = new List<Dictionary<string, object>>();
            }
            _items.Add(new Dictionary<string, object>
            {
                { "item", new Dictionary<string, object>
                    {
                        { "itemName", name },
                        { "itemType", type },
                        { "itemAmount", amount }
                    }
                }
            });
            return this;
        }

        public Dictionary<string, object> AsDictionary()
        {
            Dictionary<string, object> product = new Dictionary<string, object>();
            if (_realCurrency != null)
            {
                product["realCurrency"] = _realCurrency;
            }
            if (_virtualCurrencies != null)
            {
                product["virtualCurrencies"] = _virtualCurrencies;
            }
            if (_items != null)
            {
                product["items"] = _items;
            }
            return product;
        }
    }
}
