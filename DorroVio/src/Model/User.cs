/*
 * Plain data holder for a user's identity, credentials and access token, with no logic.
 */
namespace DorroVio.Model
{
    public class User
    {
        public int UserId { get; set; }
        public string EmailAddress { get; set; }
        public string Password { get; set; }
        public string Username { get; set; }
        public string Name { get; set; }
        public string accessToken { get; set; }
    }
}
