namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Log-in data of one user of an index server.
    /// </summary>
    public class LoginData
    {
        public LoginData(string username, SecureStorage password)
        {
            this.Username = username;
            this.Password = password;
            this.StoreUserLogInPassword = password != null;
        }

        public string Username { get; private set; }
        public SecureStorage Password { get; set; }
        public bool StoreUserLogInPassword { get; set; }
    }
}
