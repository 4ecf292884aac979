namespace Modules.App.Services.Viber.Response
{
	/// <summary>
	/// Answer to a sent message; status is the API status, 0 on success.
	/// </summary>
	public class MessageResponse
	{
		public int status;
	}
}
