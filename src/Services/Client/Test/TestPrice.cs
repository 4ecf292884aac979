/*
 * Unity test component that parses a price string into a Purchase's Price and Currency and logs
 * both on Start. parsePrice finds the number with a regex and takes the text before or after it as
 * the currency. currencyToDecimalFormat then puts the number into dot-decimal form for
 * float.Parse.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using Modules.App.Data.Purchases;

namespace Modules.App.Services.Client.Test
{
	public class TestPrice : MonoBehaviour
	{

		void Start()
		{
			Purchase purchase = new Purchase ();
			purchase.Price = new PurchasePrice ();
            string priceFromGoogle = "$2.99"; 
			parsePrice (priceFromGoogle, purchase);
			Debug.Log ("[" + purchase.Price.Price + "]\n[" + purchase.Price.Currency + "]");
		}

		void parsePrice(string priceFromGoogle, Purchase purchase) 
		{
			// Needs one to three digits followed by at least one more digit, comma, dot, space or
			// no-break space: "$2.99" matches "2.99", and "2,99 €" matches "2,99 " with its
			// trailing space.
			var numberPattern = @"(?:[0-9]{1,3})(?:[0-9,.\s\u00A0]+)";

			var match = Regex.Match(priceFromGoogle, numberPattern);
			var price = match.Value;

			// A number at the start means the currency follows it, so "2,99 €" gives "€" after
			// Trim; otherwise the currency is the text before it, such as "$".
			if (priceFromGoogle.IndexOf(price) == 0)
			{
				if (priceFromGoogle.Length != price.Length)
				{
					purchase.Price.Currency = priceFromGoogle.Substring(price.Length);
				}
				else
				{
					purchase.Price.Currency = string.Empty;
				}
			}
			else
			{
				purchase.Price.Currency = priceFromGoogle.Substring(0, priceFromGoogle.IndexOf(price));
			}


			purchase.Price.Currency = purchase.Price.Currency.Trim();
			price = price.Trim();

			price = currencyToDecimalFormat(price);

			purchase.Price.Price = float.Parse(price);
		}

		private string currencyToDecimalFormat(string value)
		{
			char decimalChar = '.';
			char currencyChar = '\0';

            // A comma in the second- or third-last place is read as the decimal mark and becomes a
            // dot, so "2,99" gives "2.99". Then commas are removed, or if there are none, spaces,
            // or failing that, no-break spaces; "1,234.56" gives "1234.56".
            if (value.Length >= 3)
			{
               char[] arr = value.ToCharArray();
                if (arr[arr.Length - 2] == ',')
				{
					decimalChar = ',';
					arr[arr.Length - 2] = '.';
				}
				else if (arr[arr.Length - 3] == ',')
				{
					decimalChar = ',';
					arr[arr.Length - 3] = '.';
				}
				value = new string(arr);
			}

			if (value.Contains(","))
			{
				currencyChar = ',';
				value = value.Replace(",", string.Empty);
			}
			else if (value.Contains(" "))
			{
				currencyChar = ' ';
				value = value.Replace(" ", string.Empty);
			}
			else if (value.Contains("\u00A0"))
			{
				currencyChar = '\u00A0';
				value = value.Replace("\u00A0", string.Empty);
			}

			return value.Replace(",", string.Empty);
		}
	}
}
