namespace Modules.App.Services.Viber.Response
{
	/// <summary>
	/// One contact of FriendListResponse; Has tells whether the contact has the game.
	/// </summary>
	public class FriendProfile
	{
		public string Name;
		public string Photo;
		public bool Has;
	}
}
