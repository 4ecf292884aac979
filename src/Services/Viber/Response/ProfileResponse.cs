namespace Modules.App.Services.Viber.Response
{
	/// <summary>
	/// The signed-in player's profile; status is the API status, 0 on success.
	/// </summary>
	public class ProfileResponse
	{
		public int status;
		public string Id;
		public string Name;
		public string Photo;
	}
}
