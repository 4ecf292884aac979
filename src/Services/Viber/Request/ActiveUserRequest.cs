/*
 * Request data: token, user_id and app_id, with a parameterless constructor.
 */
namespace Modules.App.Services.Viber.Request
{
	public class ActiveUserRequest
	{
		public string token;
		public string user_id;
		public int app_id;

		public ActiveUserRequest() { }
	}
}
