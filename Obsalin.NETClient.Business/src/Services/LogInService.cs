/*
 * Logs in to the index server of an archive profile (IXServer): through FWConnFactory from the
 * profile's URL with a user name and password, or with the Windows account of the running user
 * (SSO). The connection made is handed to the data base of the business layer, and the profile is
 * remembered as the last connected archive.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Services;

namespace Obsalin.NETClient.Business.Services
{
    /// <summary>
    /// Each login goes through LogIn. It creates the connection, loads the option settings into the
    /// data base, stores the connection there and records the profile. DisConnect undoes the
    /// connection bookkeeping.
    /// </summary>
    public class LogInService : ILogInService
    {
        #region Properties
        public IBusinessLayer BusinessLayer { get; set; }

        public bool IsDisposed { get; private set; }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region public Methods
        public virtual FWConnection SSOLogIn(IXServer ixServerToConnect)
        {
            // Passes the Windows account name with a null password, so the SSO path uses the same
            // factory, option loading and bookkeeping as a normal login.
            return LogIn(ixServerToConnect, Environment.UserName, null);
        }

        public virtual Task<FWConnection> SSOLogInAsync(IXServer ixServerToConnect, CancellationToken cancellationToken)
        {
            // The async wrappers run the synchronous call on the thread pool. The token can only
            // keep a task from starting; it does not stop a call already in progress.
            return Task.Run(() => SSOLogIn(ixServerToConnect), cancellationToken);
        }

        public virtual FWConnection LogIn(IXServer ixServer, string userName, string password)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
            if (ixServer == null)
            {
                throw new ArgumentNullException(nameof(ixServer));
            }

            // If BusinessLayer or its DataBase is null, the factory gets null application name and
            // version, and no profiles directory is set.
            var dataBase = BusinessLayer?.DataBase;
            var factory = new FWConnFactory(ixServer.Url, dataBase?.ApplicationName, dataBase?.ApplicationVersion);
            if (!string.IsNullOrEmpty(dataBase?.ApplicationProfilesDirectory))
            {
                // The profiles directory is passed to the session only when it is non-empty.
                factory.SessionOptions[Common.IndexServerFW.Content.FWDirectoriesManager.IX_CLIENT_PROFILES_DIRECTORY_PATH] = dataBase.ApplicationProfilesDirectory;
            }

            // Create does the actual login. If it throws, the exception propagates before
            // IsConnected, the data base or the last connected server are touched.
            FWConnection connection = factory.Create(userName, password);
            this.LogInfo($"Logged in to archive '{ixServer.ArchiveName}' as '{userName}'.");

            // The profile is marked connected before the options are read, so a failure while
            // reading them leaves IsConnected true.
            ixServer.IsConnected = true;
            if (dataBase != null)
            {
                // the options of the global profile and, over them, the user's (among them the workflow server's address)
                dataBase.UserOptionsSettings.Clear();
                // Global options are read first and the user's second. A key present in both
                // therefore ends up with the user's value; for example, global "X"="1" and user
                // "X"="2" leave "2". A profile without options contributes nothing.
                foreach (int userId in new[] { Common.Helpers.Constants.Constants.USER_ID_GLOBAL_OPTION_VALUES, connection.Session.User.id })
                {
                    foreach (KeyValue option in connection.Ix.checkoutUserProfile(new UserProfile { userId = userId }, LockC.NO)?.options ?? new KeyValue[0])
                    {
                        dataBase.UserOptionsSettings[option.key] = option.value;
                    }
                }
                // The connection is stored only after the options are in place, so code that sees
                // IXConnection also sees the matching options.
                dataBase.IXConnection = connection;
            }
            // The last connected server is recorded only when the provider exists and is
            // initialized.
            if (BusinessLayer.IXServerProvider != null && BusinessLayer.IXServerProvider.IsInitialized)
            {
                BusinessLayer.IXServerProvider.LastConnectedIXServer = ixServer;
            }

            return connection;
        }

        public virtual Task<FWConnection> LogInAsync(IXServer ixServerToConnect, string userName, string password, CancellationToken cancellationToken)
        {
            return Task.Run(() => LogIn(ixServerToConnect, userName, password), cancellationToken);
        }

        /// <summary>
        /// Returns false for a null connection or when disposal throws; the exception is logged.
        /// The data base reference is cleared only if it points to this same connection.
        /// </summary>
        public virtual bool DisConnect(FWConnection ixConnection)
        {
            if (ixConnection == null)
            {
                return false;
            }

            try
            {
                ixConnection.Dispose();
                var dataBase = BusinessLayer?.DataBase;
                if (dataBase != null && dataBase.IXConnection == ixConnection)
                {
                    dataBase.IXConnection = null;
                }
                // The last connected server is marked disconnected whichever server the disposed
                // connection belonged to.
                var server = BusinessLayer?.IXServerProvider?.LastConnectedIXServer;
                if (server != null)
                {
                    server.IsConnected = false;
                }
                return true;
            }
            catch (Exception ex)
            {
                this.LogError("Disconnecting from the index server failed.", ex);
                return false;
            }
        }

        /// <summary>
        /// Sends a HEAD request with a 5000 ms timeout. Any answer at all counts as reachable,
        /// including an error status.
        /// </summary>
        public virtual bool IsReachable(IXServer ixServer)
        {
            if (ixServer == null || string.IsNullOrEmpty(ixServer.Url))
            {
                return false;
            }

            try
            {
                // A URL that is not a valid URI throws here, and the general catch turns that into
                // false.
                var request = WebRequest.Create(ixServer.Url);
                request.Method = "HEAD";
                request.Timeout = 5000;
                using (request.GetResponse())
                    return true;
            }
            catch (WebException ex)
            {
                // A server that answers, even with an error status, is reachable.
                return ex.Response != null;
            }
            catch (Exception)
            {
                // Any failure other than a WebException carrying a response yields false; a
                // timeout, for example, is a WebException whose Response is null.
                return false;
            }
        }

        public virtual Task<bool> IsReachableAsync(IXServer ixServer, CancellationToken cancellationToken)
        {
            return Task.Run(() => IsReachable(ixServer), cancellationToken);
        }

        public virtual string GetLastLoggedUser()
        {
            // Returns null as soon as any link in the chain is missing.
            return BusinessLayer?.IXServerProvider?.LastConnectedIXServer?.LastLoggedInUserCredentials?.Username;
        }

        public virtual void SaveLastLoggedUserData(string userName)
        {
            var provider = BusinessLayer?.IXServerProvider;
            var server = provider?.LastConnectedIXServer;
            if (server == null)
            {
                return;
            }

            // Matching ignores case, so "Admin" finds stored "admin" and keeps the stored
            // spelling. An unknown user is added with a null password.
            var credentials = server.UsersLogInCredentials.FirstOrDefault(c => string.Equals(c.Username, userName, StringComparison.OrdinalIgnoreCase));
            if (credentials == null)
            {
                credentials = new LoginData(userName, null);
                server.AddUserCredentials(credentials);
            }
            server.LastLoggedInUserCredentials = credentials;
            // Saving the server persists both the new last user and any credentials just added.
            provider.Save(server);
        }

        /// <summary>
        /// After this call LogIn throws ObjectDisposedException; the other methods do not check the
        /// flag.
        /// </summary>
        public void Dispose()
        {
            IsDisposed = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsDisposed)));
        }
        #endregion
    }
}
