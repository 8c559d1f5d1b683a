using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// An index server (archive) the user can log in to, with the log-in data saved for it.
    /// </summary>
    public class IXServer : IDisposable
    {
        public IXServer(string archiveName, string url)
        {
            this.ArchiveName = archiveName;
            this.Url = url;
            this.UsersLogInCredentials = new ObservableCollection<LoginData>();
        }

        public string ArchiveName { get; private set; }
        public string Url { get; private set; }
        public bool UseSsoForLogIn { get; set; }
        public bool IsConnected { get; set; }
        public LoginData LastLoggedInUserCredentials { get; set; }
        public ObservableCollection<LoginData> UsersLogInCredentials { get; private set; }

        /// <summary>
        /// Adds the log-in data of a user; data of the same user name is replaced.
        /// </summary>
        public void AddUserCredentials(LoginData userCredentials)
        {
            if (userCredentials == null)
            {
                throw new ArgumentNullException(nameof(userCredentials));
            }

            var existing = UsersLogInCredentials.FirstOrDefault(c => string.Equals(c.Username, userCredentials.Username, StringComparison.OrdinalIgnoreCase));
            if (existing != null)
            {
                UsersLogInCredentials.Remove(existing);
            }
            UsersLogInCredentials.Add(userCredentials);
        }

        public override string ToString()
        {
            return ArchiveName;
        }

        public void Dispose()
        {
            UsersLogInCredentials.Clear();
            LastLoggedInUserCredentials = null;
            IsConnected = false;
        }
    }
}
