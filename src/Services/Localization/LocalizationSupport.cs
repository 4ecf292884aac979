/*
 * Provides name and language checks for right-to-left text: a language test taken from the I2
 * LocalizationManager, a scan for right-to-left characters, a character reversal, and a filter for
 * three forbidden symbols. Every method is static and keeps no state. IsRTLName and
 * IsSupportedName throw on a null name, as does ReverseName when isRTL is true.
 */
using UnityEngine.UI;
using I2.Loc;
using UnityEngine;

namespace Modules.App.Services.Localization
{
	public class LocalizationSupport
	{


		public static bool IsRTL(string lang) {
			return LocalizationManager.IsRTL(lang);
		}
		
		// Detects if there is at least one right-to-left character in the name
		public static bool IsRTLName(string name) {
			// An empty name skips the loop and returns false. The first matching code unit ends
			// the scan with true.
			int len = name.Length;
			char[] arabic = name.ToCharArray (0, len);
			for (int i = 0; i < len; i++) {
				if (IsRandAlCat (arabic [i]))
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// Reverses the UTF-16 code units only when isRTL is true; for example, "abc" becomes
		/// "cba". With false, the input is returned as it is, even if it is null.
		/// </summary>
		public static string ReverseName(string name, bool isRTL) {
			string res = string.Empty;
			if (isRTL) {
				int len = name.Length;
				char[] arabic = name.ToCharArray (0, len);
				for (int i = len - 1; i >= 0 ; i--) {
					// Appends the code units from the last to the first, building a new string at
					// each step.
					res += arabic [i];
				}
			} else {
				res = name;
			}
			return res;
		}
		
		// Detects unsupported characters ('#', '&', '@')
		public static bool IsSupportedName(string name){
			int len = name.Length;
			char[] arabic = name.ToCharArray (0, len);
			// Returns false on the first '#', '&' or '@'. An empty name has nothing to reject and
			// returns true.
			for (int i = 0; i < len; i++) {
				if (arabic [i] == '#')
					return false;
				if (arabic [i] == '&')
					return false;
				if (arabic [i] == '@')
					return false;
			}
			return true;
		}
		
		
		/// <summary>
		/// Reports whether one UTF-16 code unit falls among the listed values and ranges. IsRTLName
		/// is its only caller here.
		/// </summary>
		private static bool IsRandAlCat(char c)
		{
			// The outer bounds enclose every listed value, so a code unit outside them is rejected
			// without testing the list.
			if (c >= 0x05BE  &&  c <= 0x10B7F)
			{
				if ( c == 0x05BE
				    || c == 0x05C0
				    || c == 0x05C3
				    || c == 0x05C6
				    || (0x05D0 <= c && c <= 0x05EA)
				    || (0x05F0 <= c && c <= 0x05F4)
				    || c == 0x0608
				    || c == 0x060B
				    || c == 0x060D
				    || c == 0x061B
				    || (0x061E <= c && c <= 0x064A)
				    || (0x066D <= c && c <= 0x066F)
				    || (0x0671 <= c && c <= 0x06D5)
				    || (0x06E5 <= c && c <= 0x06E6)
				    || (0x06EE <= c && c <= 0x06EF)
				    || (0x06FA <= c && c <= 0x070D)
				    || c == 0x0710
				    || (0x0712 <= c && c <= 0x072F)
				    || (0x074D <= c && c <= 0x07A5)
				    || c == 0x07B1
				    || (0x07C0 <= c && c <= 0x07EA)
				    || (0x07F4 <= c && c <= 0x07F5)
				    || c == 0x07FA
				    || (0x0800 <= c && c <= 0x0815)
				    || c == 0x081A
				    || c == 0x0824
				    || c == 0x0828
				    || (0x0830 <= c && c <= 0x083E)
				    || (0x0840 <= c && c <= 0x0858)
				    || c == 0x085E
				    || c == 0x200F
				    || c == 0xFB1D
				    || (0xFB1F <= c && c <= 0xFB28)
				    || (0xFB2A <= c && c <= 0xFB36)
				    || (0xFB38 <= c && c <= 0xFB3C)
				    || c == 0xFB3E
				    || (0xFB40 <= c && c <= 0xFB41)
				    || (0xFB43 <= c && c <= 0xFB44)
				    || (0xFB46 <= c && c <= 0xFBC1)
				    || (0xFBD3 <= c && c <= 0xFD3D)
				    || (0xFD50 <= c && c <= 0xFD8F)
				    || (0xFD92 <= c && c <= 0xFDC7)
				    || (0xFDF0 <= c && c <= 0xFDFC)
				    || (0xFE70 <= c && c <= 0xFE74)
				    || (0xFE76 <= c && c <= 0xFEFC)
				    || (0x10800 <= c && c <= 0x10805)
				    || c == 0x10808
				    || (0x1080A <= c && c <= 0x10835)
				    || (0x10837 <= c && c <= 0x10838)
				    || c == 0x1083C
				    || (0x1083F <= c && c <= 0x10855)
				    || (0x10857 <= c && c <= 0x1085F)
				    || (0x10900 <= c && c <= 0x1091B)
				    || (0x10920 <= c && c <= 0x10939)
				    || c == 0x1093F
				    || c == 0x10A00
				    || (0x10A10 <= c && c <= 0x10A13)
				    || (0x10A15 <= c && c <= 0x10A17)
				    || (0x10A19 <= c && c <= 0x10A33)
				    || (0x10A40 <= c && c <= 0x10A47)
				    || (0x10A50 <= c && c <= 0x10A58)
				    || (0x10A60 <= c && c <= 0x10A7F)
				    || (0x10B00 <= c && c <= 0x10B35)
				    || (0x10B40 <= c && c <= 0x10B55)
				    || (0x10B58 <= c && c <= 0x10B72)
				    || (0x10B78 <= c && c <= 0x10B7F))
				{
					return true;
				}
			}
			
			return false;
		}



	}
}
