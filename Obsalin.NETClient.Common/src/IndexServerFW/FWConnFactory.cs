/*
 * Creates FWConnection objects for one index-server URL, either by logging in with user name and
 * password or by resuming a session from a ticket. The session options handed to each connection
 * name the profile folder, by default one per application below the local application data.
 */
using System;
using System.IO;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.IndexServerFW
{
    public class FWConnFactory
    {
        protected IXConnFactory ixConnFactory;

        public FWConnFactory(string url, string appName, string appVersion)
        {
            ixConnFactory = new IXConnFactory(url, appName, appVersion);
            SessionOptions[FWDirectoriesManager.IX_CLIENT_PROFILES_DIRECTORY_PATH] =
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IndexServerFW", appName ?? "Client");
        }

        public IXProperties SessionOptions { get; } = new IXProperties();

        public string Url => ixConnFactory.Url;

        public virtual FWConnection Create(string user, string password)
        {
            return new FWConnection(ixConnFactory.Create(user, password, Environment.MachineName, null), SessionOptions);
        }

        public virtual FWConnection CreateFromTicket(ClientInfo clientInfo)
        {
            return new FWConnection(ixConnFactory.CreateFromTicket(clientInfo), SessionOptions);
        }
    }
}
