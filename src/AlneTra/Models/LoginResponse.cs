namespace AlneTra.Models
{
    /// <summary>
    /// Answer of the token authentication end point: { success, response: { accessToken } }.
    /// </summary>
    public class LoginResponseRoot
    {
        public bool success { get; set; }
        public LoginResponse response { get; set; }
    }

    public class LoginResponse
    {
        public string accessToken { get; set; }
    }
}
