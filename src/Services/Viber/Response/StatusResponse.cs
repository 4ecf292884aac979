namespace Modules.App.Services.Viber.Response
{
	/// <summary>
	/// Answer to the playing-status report; nothing in it is read.
	/// </summary>
	public class StatusResponse
	{
	}
}
