namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to the register commands: the new user id.
    /// </summary>
    public class RegisterResponse
    {
        public int user_id;
    }
}
