using System.Collections.Generic;

namespace Modules.App.Services.Viber.Response
{
	/// <summary>
	/// The player's contacts, keyed by their messenger id.
	/// </summary>
	public class FriendListResponse
	{
		public Dictionary<string, FriendProfile> AppAddressBook;

		/// <summary>
		/// The ids come back partly URL-encoded; this decodes "%2B" to "+" and "%2F" to "/" in
		/// every key, as ViberService does for the player's own id.
		/// </summary>
		public void ReplaceASCIICodesInFriends()
		{
			var decoded = new Dictionary<string, FriendProfile>();
			foreach (var idToFriend in AppAddressBook)
			{
				decoded[ReplaceASCIICodes(idToFriend.Key)] = idToFriend.Value;
			}
			AppAddressBook = decoded;
		}

		private static string ReplaceASCIICodes(string str)
		{
			return str.Replace("%2B", "+").Replace("%2F", "/");
		}
	}
}
