using System;
using System.Text.RegularExpressions;

namespace Common.Utils
{
    public class ProductUtils
    {
        /// <summary>
        /// Returns {currency, amount}. Example: "1 234,56 €" matches "1 234,56 " at index 0, so the
        /// currency is the trailing "€" and the amount becomes "1234.56".
        /// </summary>
        public static string[] ParsePrice(string priceFromGoogle)
        {
            // The trailing class takes digits, commas, dots, whitespace and no-break spaces, so
            // grouped amounts stay in one match; a single digit matches alone. Any trailing space
            // is trimmed later.
            const string amountPattern = @"(?:[0-9]{1,3})(?:[0-9,.\s\xA0]*)";
            Match amountMatch = Regex.Match(priceFromGoogle, amountPattern);
            string amountValue = amountMatch.Value;

            string currencyValue = string.Empty;

            // If nothing matches, the amount is empty, IndexOf returns 0, and the whole input
            // becomes the currency.
            if (priceFromGoogle.IndexOf(amountValue) == 0)
            {
                if (priceFromGoogle.Length != amountValue.Length)
                {
                    currencyValue = priceFromGoogle.Substring(amountValue.Length);
                }
                else
                {
                    currencyValue = string.Empty;
                }
            }
            else
            {
                currencyValue = priceFromGoogle.Substring(0, priceFromGoogle.IndexOf(amountValue));
            }

            currencyValue = currencyValue.Trim();
            amountValue = amountValue.Trim();

            amountValue = CurrencyToDecimalFormat(amountValue);

            return new []{ currencyValue, amountValue };
        }

        /// <summary>
        /// A comma one or two characters from the end is read as the decimal mark and becomes '.';
        /// the dots before it then group thousands and are dropped.
        /// </summary>
        private static string CurrencyToDecimalFormat(string value)
        {
            if (value.Length >= 3)
            {
                if (value[value.Length - 2] == ',' || value[value.Length - 3] == ',')
                {
                    value = value.Replace(".", string.Empty);
                }
                char[] valueChars = value.ToCharArray();
                if (valueChars[valueChars.Length - 2] == ',')
                {
                    valueChars[valueChars.Length - 2] = '.';
                }
                else if(valueChars[valueChars.Length - 3] == ',')
                {
                    valueChars[valueChars.Length - 3] = '.';
                }

                value = new string(valueChars);
            }

            // Only the first separator kind found is stripped; the final Replace drops any comma
            // still left.
            if (value.Contains(","))
            {
                value = value.Replace(",", string.Empty);
            }
            else if (value.Contains(" "))
            {
                value = value.Replace(" ", string.Empty);
            }
            else if (value.Contains("\xA0"))
            {
                value = value.Replace("\xA0", string.Empty);
            }

            return value.Replace(",", string.Empty);
        }
    }
}
