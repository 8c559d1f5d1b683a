/*
 * The session of a connection: the login result with its client info (ticket, language), the
 * logged-in user and the passwords the user gave for encryption sets, keyed by set number.
 */
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Session
{
    public class FWSession
    {
        public FWSession(LoginResult loginResult)
        {
            LoginResult = loginResult;
        }

        public LoginResult LoginResult { get; }

        public UserInfo User => LoginResult.user;

        /// <summary>
        /// An unknown encryption set gives null.
        /// </summary>
        public IXProperties EncrPasswords { get; } = new IXProperties();
    }
}
