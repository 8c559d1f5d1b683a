/*
 * Mirrors a list of archive servers between the current user's registry hive and an observable
 * collection that a UI can bind to. Initialize must run first: it copies machine-wide entries into
 * the user's hive, loads every valid archive subkey into IXServers, and picks the last connected
 * archive. After that, Save, OverWrite and RemoveIXServer change the registry and the in-memory
 * collection together, and ReloadIXServers rebuilds the collection from the registry. DataBase
 * supplies the two registry paths every operation depends on, and IsInitialized guards the public
 * operations. Property changes raise PropertyChanged, and Dispose releases the servers and drops
 * the collection.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business.Provider;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Obsalin.NETClient.Business.Provider
{
    public partial class IXServerProvider : IIXServerProvider, INotifyPropertyChanged, IDisposable
    {
        #region - Variables -

        /// <summary>
        /// Registry value names written inside each archive's subkey. The login-related names are
        /// also used inside the per-user subkeys under that archive's "Users" key.
        /// </summary>
        public const string REG_KEY_NAME_ARCHIVE_NAME = "Name";
        public const string REG_KEY_NAME_IX_SERVER_URL = "Url";
        public const string REG_KEY_NAME_USE_SSO_FOR_LOGIN = "UseSSOForLogIn";
        public const string REG_KEY_NAME_LAST_LOGGED_IN_USER = "LastLoggedInUser";
        public const string REG_KEY_NAME_USER_NAME = "Username";
        public const string REG_KEY_NAME_PASSWORD = "Password";
        public const string REG_KEY_NAME_SAVE_PASSWORD = "SavePassword";

        /// <summary>
        /// Collection exposed through IXServers; it stays null until Initialize loads it and is set
        /// back to null by Dispose.
        /// </summary>
        private ObservableCollection<IXServer> _ixServers = null;
        /// <summary>
        /// Backing field for LastConnectedIXServer; Initialize writes it directly so that loading
        /// does not write the value back to the registry.
        /// </summary>
        private IXServer _lastConnectedIXServer = null;
        private bool _isInitialized = false;

        #endregion

        #region - Construction -

        /// <summary>
        /// Is collecting IX servers handling component which is storing archives url paths
        /// and returning all their properties from registry using provided application
        /// archives registry key path.
        /// </summary>
        public IXServerProvider()
           : base()
        { }

        #endregion

        #region - Methodes -

        /// <summary>
        /// Performs application-defined tasks associated with
        /// freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Passing true lets Dispose(bool) release the server objects and clear the event
            // handlers; no finalizer is shown in this class.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region - IIXServerProvider -

        /// <summary>
        /// Set to true by Dispose(bool); every public operation checks it first and throws
        /// ObjectDisposedException once it is set.
        /// </summary>
        public virtual Boolean IsDisposed { get; private set; } = false;
        public virtual Boolean IsInitialized
        {
            get { return _isInitialized; }
            // Raises PropertyChanged only when the value actually changes, so Initialize setting
            // false on an already-false flag raises nothing.
            private set
            {
                if (_isInitialized != value)
                {
                    _isInitialized = value;
                    OnPropertyChanged("IsInitialized");
                }
            }
        }
        public ObservableCollection<IXServer> IXServers
        {
            get { return _ixServers; }
            // Replaced as a whole by Initialize and ReloadIXServers, so bound views see a new
            // collection rather than item-by-item changes in those cases.
            protected set
            {
                if (_ixServers != value)
                {
                    _ixServers = value;
                    OnPropertyChanged("IXServers");
                }
            }
        }
        public IXServer LastConnectedIXServer
        {
            get { return _lastConnectedIXServer; }
            // Persists the new value before notifying listeners. Setting null stores an empty
            // name. Because SaveLastConnectedArchive throws when DataBase or its main root key is
            // missing, assigning a new value before Initialize has set DataBase throws
            // InvalidOperationException.
            set
            {
                if (_lastConnectedIXServer != value)
                {
                    _lastConnectedIXServer = value;
                    SaveLastConnectedArchive(value);
                    OnPropertyChanged("LastConnectedIXServer");
                }
            }
        }
        /// <summary>
        /// Holds the paths used here: ApplicationArchivesRegistryKey, a path under the user's hive
        /// whose subkeys are the archives, and ApplicationMainRootRegistryKey, where the last
        /// connected archive name is kept.
        /// </summary>
        protected IDataBase DataBase
        {
            get { return _dataBaseLayer; }
            set
            {
                if (_dataBaseLayer != value)
                {
                    _dataBaseLayer = value;
                    OnPropertyChanged("DataBase");
                }
            }
        }
        /// <summary>
        /// Runs only once: later calls return early after the first success. If any step throws,
        /// the exception is logged and rethrown, and IsInitialized stays false, so a later call
        /// tries again.
        /// </summary>
        public virtual void Initialize(IDataBase dataBase)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().FullName);

            if (IsInitialized)
                return;

            // Computed only for the debug log lines below; validation happens inside the try
            // block.
            bool isReferenceAvailable = dataBase != null ? true : false;

            bool isRegistryKeyPathAvailable = dataBase != null
                                && !string.IsNullOrEmpty(dataBase.ApplicationArchivesRegistryKey) ?
                                        true : false;

            this.LogDebug("Initialization of archives provider ...");
            this.LogDebug($"Is reference to database layer available: {isReferenceAvailable}");
            this.LogDebug($"Is path to registry key with defined archives available: {isRegistryKeyPathAvailable}");

            try
            {
                if (dataBase == null)
                {
                    throw new ArgumentNullException(nameof(dataBase));
                }
                else if (string.IsNullOrEmpty(dataBase.ApplicationArchivesRegistryKey))
                {
                    throw new InvalidOperationException("Loading archives to which connection can be established to failed." +
                        $" Registry key containing archives data is null or empty in database layer.");
                }

                IsInitialized = false;

                // DataBase must be set before the transfer and the load, because both read their
                // registry paths from it.
                DataBase = dataBase;

                // Runs before the load so that machine-wide archives are already in the user's
                // hive when it is enumerated. At this point the collection is still null, so
                // SaveServer only writes to the registry and does not add items.
                TransferIXServerDataFromLocalMachine();

                IXServers = LoadIXServersFromRegistry();

                // Assigned to the field rather than the property so the stored name is not written
                // back; the property change is raised by hand on the next line instead.
                _lastConnectedIXServer = GetLastConnectedArchive(IXServers);
                OnPropertyChanged("LastConnectedIXServer");

                IsInitialized = true;
                this.LogDebug("Initialization of archives provider done successfully...");

            }
            catch (Exception)
            {
                this.LogDebug("Initialization of archives provider failed ...");

                throw;
            }
        }

        public virtual IXServer Save(IXServer ixServer)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().FullName);

            // False means a full save: SSO flag, last user and the whole Users subtree are
            // written, not only name and url.
            return SaveServer(ixServer, false);
        }
        /// <summary>
        /// Replaces one archive with another by removing the old entry and then saving the new one.
        /// </summary>
        public virtual void OverWrite(IXServer oldIxServer, IXServer newIxServer)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().FullName);

            if (!IsInitialized)
            {
                throw new InvalidOperationException("Saving archive data in registry failed." +
                       " Component is not initialized.");
            }

            if (oldIxServer == null)
            {
                throw new ArgumentNullException(nameof(oldIxServer));
            }
            if (newIxServer == null)
            {
                throw new ArgumentNullException(nameof(newIxServer));
            }

            // The removal must come first. SaveServer skips adding to the collection when an entry
            // with the same name is already present, so saving first would leave the old object in
            // the list whenever the name is unchanged.
            bool wasLastConnected = LastConnectedIXServer == oldIxServer;
            RemoveIXServer(oldIxServer);
            Save(newIxServer);

            // RemoveIXServer clears LastConnectedIXServer when it equals the old object, so the
            // new object takes its place in that case before the branch below writes it again.
            if (wasLastConnected) LastConnectedIXServer = newIxServer;
            if (LastConnectedIXServer == newIxServer)
            {
                SaveLastConnectedArchive(newIxServer);
            }
        }
        public virtual void RemoveIXServer(IXServer ixServerToRemove)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().FullName);

            // Also reused below as the validation condition for an empty name.
            bool isArchiveNameAvailable = ixServerToRemove != null
                    && !string.IsNullOrEmpty(ixServerToRemove.ArchiveName) ? true : false;

            this.LogDebug($"Deleting archive in registry...");
            this.LogDebug($"Is archive name for deleting available: {isArchiveNameAvailable}");

            try
            {
                if (!IsInitialized)
                {
                    throw new InvalidOperationException("Removing archive failed." +
                        " Archives management component is not initialized.");
                }

                if (ixServerToRemove == null)
                {
                    throw new ArgumentNullException(nameof(ixServerToRemove));
                }
                else if (!isArchiveNameAvailable)
                {
                    throw new InvalidOperationException("Deleting archive in registry failed." +
                            " Given archive name for deleting is null or empty.");
                }

                // ExistsIXServer also returns true for names that exist only in the collection. In
                // that case the registry deletion below finds nothing, and passing false to
                // DeleteSubKeyTree means a missing key raises no exception.
                if (ExistsIXServer(ixServerToRemove.ArchiveName))
                {
                    this.LogDebug($"Deleting archive: {ixServerToRemove.ArchiveName}");

                    // Builds the key path from the name, for example "<archives key>\Prod" for an
                    // archive named Prod.
                    var registryKeyToDelete = GetPathToIXServerRegistryKey(ixServerToRemove);
                    Registry.CurrentUser.DeleteSubKeyTree(registryKeyToDelete, false);

                    if (_ixServers != null)
                    {
                        IXServer ixServerUiElementToRemove = null;
                        // Matches by archive name, not by reference, so a different object with
                        // the same name as the one passed in is also removed from the collection.
                        foreach (IXServer ixServer in _ixServers)
                        {
                            if (ixServer.ArchiveName == ixServerToRemove.ArchiveName)
                            {
                                ixServerUiElementToRemove = ixServer;
                                break;
                            }
                        }
                        if (ixServerUiElementToRemove != null && _ixServers.Contains(ixServerUiElementToRemove))
                        {
                            _ixServers.Remove(ixServerUiElementToRemove);
                        }
                    }
                    this.LogDebug($"Deleting archive {ixServerToRemove.ArchiveName } successfully done...");

                    // Uses the setter, so the stored last-connected name is cleared in the
                    // registry as well.
                    if (LastConnectedIXServer == ixServerToRemove) LastConnectedIXServer = null;
                }
                else
                {
                    this.LogDebug($"Archive {ixServerToRemove.ArchiveName } could not be deleted." +
                        $" No such archive exists...");
                }
            }
            catch (Exception)
            {
                this.LogDebug($"Deleting archive failed...");

                throw;
            }
        }
        /// <summary>
        /// Rebuilds the collection from the user's hive only; machine-wide entries are not copied
        /// again here.
        /// </summary>
        public virtual void ReloadIXServers()
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().FullName);

            if (!IsInitialized)
            {
                throw new InvalidOperationException("Reloading archives failed." +
                    " Archives management component is not initialized.");
            }

            IXServers = LoadIXServersFromRegistry();
        }
        /// <summary>
        /// Returns true if a subkey with this name exists under the archives key, or, failing that,
        /// if an item in the collection has this exact name (case-sensitive comparison). A null or
        /// empty name returns false without touching the registry.
        /// </summary>
        public virtual bool ExistsIXServer(string name)
        {
            bool ixServerExists = false;

            bool isArchivesRegistryKeyAvailable = DataBase != null && !string.IsNullOrEmpty(DataBase.ApplicationArchivesRegistryKey) ?
                                                        true : false;

            if (IsDisposed)
                throw new ObjectDisposedException(GetType().FullName);

            if (!IsInitialized)
            {
                throw new InvalidOperationException("Prooving if given archive already exists failed." +
                    " Archives management component is not initialized.");
            }

            if (string.IsNullOrEmpty(name))
            {
                return ixServerExists;
            }
            else if (DataBase == null)
            {
                throw new InvalidOperationException("Prooving if specific archive already exists failed." +
                  " Reference to database layer is null.");
            }
            else if (!isArchivesRegistryKeyAvailable)
            {
                throw new InvalidOperationException("Prooving if specific archive already exists failed." +
                    " Registry key containing archive data is null in database layer.");
            }

            // OpenSubKey returns null when the key is absent, so a non-null result is enough to
            // count the archive as existing.
            using (var subKey = Registry.CurrentUser.OpenSubKey($"{DataBase.ApplicationArchivesRegistryKey}" + "\\" + name))
            {
                if (subKey != null)
                    ixServerExists = true;
            }

            if (!ixServerExists && _ixServers != null)
            {
                foreach (IXServer ixServer in _ixServers)
                {
                    if (!string.IsNullOrEmpty(ixServer.ArchiveName) && ixServer.ArchiveName.Equals(name))
                    {
                        ixServerExists = true;
                        break;
                    }
                }
            }

            return ixServerExists;
        }

        #endregion

        #region - INotifyPropertyChanged -

        // custom events declaration. first step in order to fire an event
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region - Helpers -

        /// <summary>
        /// Returns the archives key path joined by a backslash with the archive name, the same path
        /// SaveServer creates. Throws if the component has not been initialized.
        /// </summary>
        protected virtual string GetPathToIXServerRegistryKey(IXServer ixServer)
        {
            if (ixServer == null)
            {
                throw new ArgumentNullException(nameof(ixServer));
            }
            else if (!IsInitialized)
            {
                throw new InvalidOperationException($"Returning back path to registry key of given ix server" +
                    $" failed. Component for archives management ");
            }

            string registryKeyPath = $"{DataBase.ApplicationArchivesRegistryKey}" + ("\\") +
                                                        ixServer.ArchiveName;
            return registryKeyPath;
        }
        /// <summary>
        /// Builds a fresh collection from the user's hive and never throws: on any error it logs
        /// and returns whatever was read so far, or an empty collection when the archives key path
        /// is missing.
        /// </summary>
        protected virtual ObservableCollection<IXServer> LoadIXServersFromRegistry()
        {
            var ixServers = new ObservableCollection<IXServer>();

            bool reflectionLayerAvailable = DataBase != null && !string.IsNullOrEmpty(DataBase.ApplicationArchivesRegistryKey) ?
                                                                                                        true : false;

            try
            {
                if (reflectionLayerAvailable)
                {
                    // Stale keys are only collected while the parent key is open and enumerated,
                    // and are deleted after it is closed.
                    var invalidSubKeys = new List<string>();
                    using (RegistryKey currentUser = Registry.CurrentUser)
                    {
                        if (currentUser != null)
                        {
                            using (RegistryKey archivesRegistryKey = currentUser.OpenSubKey($"{DataBase.ApplicationArchivesRegistryKey}"))
                            {
                                string[] ixServerNames = null;

                                if (archivesRegistryKey != null)
                                    ixServerNames = archivesRegistryKey.GetSubKeyNames();

                                if (ixServerNames != null && ixServerNames.Length > 0)
                                {
                                    for (var i = 0; i < ixServerNames.Length; i++)
                                    {
                                        string name = ixServerNames[i];

                                        using (RegistryKey subKey = archivesRegistryKey.OpenSubKey(name))
                                        {
                                            if (subKey != null)
                                            {
                                                // A subkey without a non-empty Name and Url value
                                                // yields null and is skipped without being deleted.
                                                IXServer server = GetIXServerFrom(subKey);

                                                if (server != null)
                                                {
                                                    // A subkey whose stored Name differs from the
                                                    // subkey's own name is treated as invalid. For
                                                    // example, a key "Prod" holding Name "Test" is
                                                    // deleted below rather than loaded, which keeps key
                                                    // names and archive names identical for the
                                                    // path-based lookups elsewhere.
                                                    if (server.ArchiveName == name)
                                                    {
                                                        ixServers.Add(server);
                                                    }
                                                    else
                                                    {
                                                        invalidSubKeys.Add($"{DataBase.ApplicationArchivesRegistryKey}\\{name}");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (invalidSubKeys != null)
                    {
                        foreach (var invalidSubKey in invalidSubKeys)
                        {
                            // Passing false means an already missing key raises no exception; any
                            // other failure lands in the catch below and leaves the remaining
                            // stale keys in place.
                            Registry.CurrentUser.DeleteSubKeyTree(invalidSubKey, false);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.LogError($"Loading available archives from registry failed.", exception);
            }

            return ixServers;
        }
        /// <summary>
        /// Turns one archive subkey into an IXServer, or returns null when Name or Url is missing
        /// or empty. The SSO flag, saved logins and last logged-in user are optional extras on top
        /// of that.
        /// </summary>
        protected virtual IXServer GetIXServerFrom(RegistryKey archiveDataRegistryKey)
        {
            if (archiveDataRegistryKey == null)
            {
                throw new ArgumentNullException(nameof(archiveDataRegistryKey));
            }

            IXServer ixServer = null;

            var archiveName = archiveDataRegistryKey.GetValue(REG_KEY_NAME_ARCHIVE_NAME) as string;
            var url = archiveDataRegistryKey.GetValue(REG_KEY_NAME_IX_SERVER_URL) as string;
            var lastLoggedInUser = archiveDataRegistryKey.GetValue(REG_KEY_NAME_LAST_LOGGED_IN_USER) as string;
            // Read as a string because SaveServer stores the flag as the text of the bool, for
            // example "True".
            var useSso = archiveDataRegistryKey.GetValue(REG_KEY_NAME_USE_SSO_FOR_LOGIN) as string;

            bool parsedValue = false;

            if (!string.IsNullOrEmpty(archiveName) && !string.IsNullOrEmpty(url))
            {
                ixServer = new IXServer(archiveName, url);
                // An absent or unparseable value leaves UseSsoForLogIn at whatever the IXServer
                // constructor sets.
                if (bool.TryParse(useSso, out parsedValue))
                {
                    ixServer.UseSsoForLogIn = parsedValue;
                }

                // Failures while reading saved logins are logged and swallowed, so the archive
                // still loads, only without its logins.
                try
                {
                    ObservableCollection<LoginData> usersLogins = null;
                    using (var usersRegistryKey = archiveDataRegistryKey.OpenSubKey("Users", false))
                    {
                        if (usersRegistryKey != null)
                        {
                            usersLogins = LoadUserLogInCredentials(usersRegistryKey);
                        }
                    }
                    if (usersLogins != null)
                    {
                        foreach (var userLogInCredentials in usersLogins)
                        {
                            ixServer.AddUserCredentials(userLogInCredentials);
                        }
                    }
                }
                catch (Exception exception)
                {
                    this.LogError($"While loading users login data stored for given archive an error has occured.", exception);
                }

                // The last user is resolved by exact, case-sensitive username match against the
                // loaded logins; with no match LastLoggedInUserCredentials is left unset.
                if (!string.IsNullOrEmpty(lastLoggedInUser) && ixServer.UsersLogInCredentials != null)
                {
                    foreach (var userLogins in ixServer.UsersLogInCredentials)
                    {
                        if (userLogins != null && userLogins.Username != null && lastLoggedInUser.Equals(userLogins.Username))
                        {
                            ixServer.LastLoggedInUserCredentials = userLogins;
                            break;
                        }
                    }
                }
            }

            return ixServer;
        }
        /// <summary>
        /// Reads one LoginData per subkey of the Users key. Subkeys without a Username value are
        /// skipped, and an empty Users key gives an empty collection.
        /// </summary>
        protected virtual ObservableCollection<LoginData> LoadUserLogInCredentials(RegistryKey usersLogInDataRegistryKey)
        {
            if (usersLogInDataRegistryKey == null)
            {
                throw new ArgumentNullException(nameof(usersLogInDataRegistryKey));
            }

            var usersLogInCredentials = new ObservableCollection<LoginData>();

            string[] usernames = usersLogInDataRegistryKey.GetSubKeyNames();
            if (usernames != null)
            {
                for (var i = 0; i < usernames.Length; i++)
                {
                    string username = usernames[i];
                    using (RegistryKey subKey = usersLogInDataRegistryKey.OpenSubKey(username))
                    {
                        LoginData loginData = GetUserCredentialsFrom(subKey);
                        if (loginData != null)
                        {
                            usersLogInCredentials.Add(loginData);
                        }
                    }
                }
            }

            return usersLogInCredentials;
        }
        /// <summary>
        /// Writes one login as a subkey named after the username. A null login is ignored. The
        /// password is stored only when StoreUserLogInPassword is true and a password is present.
        /// </summary>
        protected virtual void SaveUserLogInData(RegistryKey destinationKey, LoginData userLogInCredentials)
        {
            if (destinationKey == null)
            {
                throw new ArgumentNullException(nameof(destinationKey));
            }
            if (userLogInCredentials == null)
            {
                return;
            }

            // The subkey is created before the username check, so the checks below decide only
            // whether values are written into it.
            using (var userSubKey = destinationKey.CreateSubKey(userLogInCredentials.Username))
            {
                if (userSubKey != null && !string.IsNullOrEmpty(userLogInCredentials.Username) && userLogInCredentials.Username.Length > 0)
                {
                    userSubKey.SetValue(IXServerProvider.REG_KEY_NAME_USER_NAME, userLogInCredentials.Username);
                    // SetValue stores a bool as its string form, "True" or "False", which
                    // GetUserCredentialsFrom parses back with bool.TryParse.
                    userSubKey.SetValue(IXServerProvider.REG_KEY_NAME_SAVE_PASSWORD, userLogInCredentials.StoreUserLogInPassword);
                    if (userLogInCredentials.StoreUserLogInPassword && userLogInCredentials.Password != null)
                    {
                        // Stores the bytes returned by ToPersistentStorage as Base64 text, the
                        // form GetUserCredentialsFrom decodes before calling
                        // SecureStorage.Decrypt.
                        string encryptedPassword = Convert.ToBase64String(userLogInCredentials.Password.ToPersistentStorage());
                        userSubKey.SetValue(IXServerProvider.REG_KEY_NAME_PASSWORD, encryptedPassword);
                    }

                }
            }
        }
        /// <summary>
        /// Rebuilds a LoginData from one user subkey, or returns null when the Username value is
        /// missing or empty.
        /// </summary>
        protected virtual LoginData GetUserCredentialsFrom(RegistryKey destinationKey)
        {
            if (destinationKey == null)
            {
                throw new ArgumentNullException(nameof(destinationKey));
            }

            var username = destinationKey.GetValue(IXServerProvider.REG_KEY_NAME_USER_NAME) as string;
            if (!string.IsNullOrEmpty(username) && username.Length > 0)
            {
                var password = destinationKey.GetValue(IXServerProvider.REG_KEY_NAME_PASSWORD) as string;
                var savePassword = destinationKey.GetValue(IXServerProvider.REG_KEY_NAME_SAVE_PASSWORD) as string;

                var parsedValue = false;

                SecureStorage securedPassword = null;
                // A corrupt Base64 string or a failed decrypt is logged, and the login is still
                // returned, only with a null password.
                try
                {
                    if (!string.IsNullOrEmpty(password) && password.Length > 0)
                    {
                        securedPassword = SecureStorage.Decrypt(Convert.FromBase64String(password));
                    }
                }
                catch (Exception exception)
                {
                    this.LogError($"Decrypting user password an error has occured.", exception);
                }

                LoginData loginData = new LoginData(username, securedPassword);
                // When SavePassword is missing or not a valid bool, StoreUserLogInPassword keeps
                // whatever the LoginData constructor sets.
                if (bool.TryParse(savePassword, out parsedValue))
                {
                    loginData.StoreUserLogInPassword = parsedValue;
                }

                return loginData;
            }

            return null;
        }
        /// <summary>
        /// Looks up the name stored under "Last Connected Archive" and returns the matching
        /// archive. It falls back to the first archive when there is no match or the root key is
        /// missing, and returns null for a null or empty list. Throws when the main root key path
        /// is unavailable, which Initialize reports as a failed initialization.
        /// </summary>
        protected virtual IXServer GetLastConnectedArchive(ObservableCollection<IXServer> availableArchives)
        {
            if (DataBase == null || string.IsNullOrEmpty(DataBase.ApplicationMainRootRegistryKey))
            {
                throw new InvalidOperationException("Loading last connected archive failed." +
                    " Path to registry key is not available.");
            }

            IXServer lastConnectedArchive = null;
            if (availableArchives != null)
            {
                using (var registryRootLeyOfDeveoloper = Registry.CurrentUser.OpenSubKey(DataBase.ApplicationMainRootRegistryKey))
                {
                    if (registryRootLeyOfDeveoloper != null)
                    {
                        var loadedArchiveName = registryRootLeyOfDeveoloper.GetValue("Last Connected Archive") as string;
                        foreach (var availableArchive in availableArchives)
                        {
                            // Exact, case-sensitive name match; a null stored name matches
                            // nothing, so the fallback below applies.
                            if (availableArchive.ArchiveName != null && availableArchive.ArchiveName.Equals(loadedArchiveName))
                            {
                                lastConnectedArchive = availableArchive;
                                break;
                            }
                        }
                    }
                }
                if (lastConnectedArchive == null && availableArchives.Count > 0)
                {
                    lastConnectedArchive = availableArchives[0];
                }
            }

            return lastConnectedArchive;
        }
        /// <summary>
        /// Writes the archive's name under "Last Connected Archive", or an empty string when the
        /// archive or its name is null. Nothing is written if the main root key does not already
        /// exist, because it is opened rather than created.
        /// </summary>
        protected virtual void SaveLastConnectedArchive(IXServer lastConnectedArchive)
        {
            if (DataBase == null || string.IsNullOrEmpty(DataBase.ApplicationMainRootRegistryKey))
            {
                throw new InvalidOperationException("Saving last connected archive failed." +
                    " Path to destination registry key is not available.");
            }

            using (var registryRootKeyOfDeveloper = Registry.CurrentUser.OpenSubKey(DataBase.ApplicationMainRootRegistryKey, true))
            {
                if (registryRootKeyOfDeveloper != null)
                {
                    // Clearing first means a null argument still overwrites any earlier name with
                    // an empty value.
                    registryRootKeyOfDeveloper.SetValue("Last Connected Archive", string.Empty);
                    if (lastConnectedArchive != null && lastConnectedArchive.ArchiveName != null)
                    {
                        registryRootKeyOfDeveloper.SetValue("Last Connected Archive", lastConnectedArchive.ArchiveName);
                    }
                }
            }
        }
        /// <summary>
        /// Creates or opens the archive's subkey, writes name and url, and adds the object to the
        /// collection when no entry with that name is listed. The flag limits writing to name and
        /// url, leaving the user's SSO flag, last user and saved logins untouched. Validation
        /// failures are logged and rethrown.
        /// </summary>
        protected virtual IXServer SaveServer(IXServer ixServer, bool commesIxServerDataFromLocalMachineRegistryKey)
        {
            bool isIXserverNotNull = ixServer != null ? true : false;

            bool isNameNotNull = ixServer != null && !string.IsNullOrEmpty(ixServer.ArchiveName) && ixServer.ArchiveName.Length > 0 ?
                                                                                                            true : false;
            bool isUrlNotNull = ixServer != null && !string.IsNullOrEmpty(ixServer.Url) && ixServer.Url.Length > 0 ?
                                                                                                            true : false;

            bool isRegistryKeyPathAvailable = DataBase != null 
                                && !string.IsNullOrEmpty(DataBase.ApplicationArchivesRegistryKey) ? 
                                        true : false;

            this.LogDebug($"Saving new archive in registry...");

            this.LogDebug($"Is ix server object with archvie data available: {isIXserverNotNull}");
            this.LogDebug($"Is destination registry key for saving archive data available: {isRegistryKeyPathAvailable}");
            this.LogDebug($"Is name for new archive available: {isNameNotNull}");
            this.LogDebug($"Is url path to ix server of archive available: {isUrlNotNull}");

            try
            {
                if (ixServer == null)
                {
                    throw new ArgumentNullException(nameof(ixServer));
                }
                if (string.IsNullOrEmpty(ixServer.ArchiveName))
                {
                    throw new InvalidOperationException("Saving new archive in registry failed." +
                        " Name of new archive is null or empty.");
                }
                if (string.IsNullOrEmpty(ixServer.Url))
                {
                    throw new InvalidOperationException("Saving new archive in registry failed." +
                        " Url path of new archive is null or empty.");
                }
                if (DataBase == null)
                {
                    throw new InvalidOperationException("Saving new archive in registry failed." +
                        " Reference to database layer is null.");
                }
                // Reads the backing field directly; DataBase was already checked for null just
                // above.
                if (string.IsNullOrEmpty(_dataBaseLayer.ApplicationArchivesRegistryKey))
                {
                    throw new InvalidOperationException("Saving new archive in registry failed. Destination registry key for" +
                        " saving new archive is null or empty in database layer.");
                }

                using (RegistryKey subKey = Registry.CurrentUser.CreateSubKey($"{DataBase.ApplicationArchivesRegistryKey}" + "\\" + ixServer.ArchiveName))
                {
                    if (subKey != null)
                    {
                        subKey.SetValue(IXServerProvider.REG_KEY_NAME_IX_SERVER_URL, ixServer.Url);
                        subKey.SetValue(IXServerProvider.REG_KEY_NAME_ARCHIVE_NAME, ixServer.ArchiveName);

                        // Machine-wide entries pass true, so copying them on every Initialize
                        // refreshes only url and name and keeps whatever the user saved for that
                        // archive.
                        if (!commesIxServerDataFromLocalMachineRegistryKey)
                        {
                            subKey.SetValue(IXServerProvider.REG_KEY_NAME_USE_SSO_FOR_LOGIN, ixServer.UseSsoForLogIn.ToString());
                            if (ixServer.LastLoggedInUserCredentials != null && !string.IsNullOrEmpty(ixServer.LastLoggedInUserCredentials.Username))
                            {
                                // When there is no last user, any earlier LastLoggedInUser value
                                // in this key is kept as it was.
                                subKey.SetValue(IXServerProvider.REG_KEY_NAME_LAST_LOGGED_IN_USER, ixServer.LastLoggedInUserCredentials.Username);
                            }

                            // The whole Users subtree is rebuilt each time, so logins removed from
                            // the object, or passwords no longer meant to be stored, do not remain
                            // in the registry.
                            subKey.DeleteSubKeyTree("Users", false);
                            using (var usersSubKey = subKey.CreateSubKey("Users"))
                            {
                                if (usersSubKey == null)
                                {
                                    this.LogInfo($"Registry key for saving users login data could not be created.", null);
                                }
                                else if (ixServer.UsersLogInCredentials != null)
                                {
                                    foreach (var userLogInData in ixServer.UsersLogInCredentials)
                                    {
                                        // Each login is saved separately, so one failing login is
                                        // logged and the rest are still written.
                                        try
                                        {
                                            SaveUserLogInData(usersSubKey, userLogInData);
                                        }
                                        catch (Exception exception)
                                        {
                                            this.LogError($"While saving user ix server login data in registry an error has occured.", exception);
                                        }
                                    }
                                }
                            }
                        }

                        if (_ixServers != null)
                        {
                            IXServer existingIXServerUiElement = null;
                            foreach (IXServer ixServerUiElement in _ixServers)
                            {
                                if (ixServerUiElement.ArchiveName == ixServer.ArchiveName)
                                {
                                    existingIXServerUiElement = ixServer;
                                    break;
                                }
                            }
                            // Only a name match counts here, so an object with an already listed
                            // name is written to the registry but not added; the existing list
                            // entry stays in place.
                            if (existingIXServerUiElement == null)
                            {
                                _ixServers.Add(ixServer);
                            }
                        }
                        this.LogDebug($"Saving new archive url in registry done successfully...");
                    }
                }

                return ixServer;
            }
            catch (Exception)
            {
                this.LogDebug($"Saving archive data in registry failed...");

                throw;
            }
        }
        /// <summary>
        /// Copies every valid archive found under the same archives path in the machine-wide hive
        /// into the user's hive, using the name-and-url-only save. Any failure is logged and
        /// swallowed, so Initialize continues even when the machine-wide key cannot be read.
        /// </summary>
        protected virtual void TransferIXServerDataFromLocalMachine()
        {
            try
            {
                this.LogDebug($"Loading profiles from hkey_local_machine registry key into hkey_current_user registry key...");

                var ixServers = new List<IXServer>();

                using (RegistryKey currentUser = Registry.LocalMachine)
                {
                    if (currentUser != null)
                    {
                        // Relies on DataBase already being set; Initialize assigns it just before
                        // calling this method.
                        using (RegistryKey archivesRegistryKey = currentUser.OpenSubKey($"{DataBase.ApplicationArchivesRegistryKey}"))
                        {
                            string[] ixServerNames = null;

                            if (archivesRegistryKey != null)
                            {
                                this.LogDebug($"Profiles found under hkey_local_machine registry key...");
                                ixServerNames = archivesRegistryKey.GetSubKeyNames();
                            }
                            else
                            {
                                this.LogDebug($"No profiles found under hkey_local_machine registry key...");
                            }

                            if (ixServerNames != null && ixServerNames.Length > 0)
                            {
                                for (var i = 0; i < ixServerNames.Length; i++)
                                {
                                    string name = ixServerNames[i];

                                    using (RegistryKey subKey = archivesRegistryKey.OpenSubKey(name))
                                    {
                                        if (subKey != null)
                                        {
                                            IXServer server = GetIXServerFrom(subKey);

                                            // Same validity rule as the user load: only subkeys
                                            // whose stored Name equals the subkey name are copied,
                                            // but invalid machine-wide keys are left untouched.
                                            if (server != null && server.ArchiveName == name)
                                            {
                                                string profileName = string.Empty;
                                                if (server.ArchiveName != null)
                                                {
                                                    profileName = server.ArchiveName;
                                                }
                                                this.LogDebug($"Profile {profileName} loaded from hkey_local_machine...");
                                                ixServers.Add(server);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (ixServers != null)
                {
                    foreach (var ixServer in ixServers)
                    {
                        if (ixServer != null)
                        {
                            var profileName = string.Empty;
                            if (ixServer.ArchiveName != null)
                            {
                                profileName = ixServer.ArchiveName;
                            }
                            this.LogDebug($"Saving profile {profileName} from hkey_local_machine under hkey_current_user...");
                            // An exception here leaves the copy unfinished; the archives already
                            // saved stay in the user's hive.
                            SaveServer(ixServer, true);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.LogError($"While loading profile data from HKEY_LOCAL_MACHINE into" +
                    $" HKEY_CURRENT_USER registry key an error has occured.", exception);
            }
        }
        /// <summary>
        /// Raises PropertyChanged with the given name; after Dispose clears the handlers this does
        /// nothing.
        /// </summary>
        protected virtual void OnPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        #region - Dispose -

        /// <summary>
        /// This method represents implementation of Dispose pattern and execution
        /// of custom clean up operation before base object will be fully disposed.
        /// </summary>
        /// <param name="isDisposing">Determines whether is finalizer calling Dispose(false) 
        /// or Dispose(bool disposing) is called from application code.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Managed cleanup runs only once; a second call skips this block and only sets
            // IsDisposed again.
            if (isDisposing && !IsDisposed)
            {
                // Free any other managed objects held references here
                if (_ixServers != null)
                {
                    foreach (IXServer ixServer in IXServers)
                    {
                        //release external referenced objects

                        try
                        {
                            // Errors from a single server's Dispose are ignored so the remaining
                            // servers are still released.
                            ixServer.Dispose();
                        }
                        catch { }
                    }

                    _ixServers.Clear();
                    _ixServers = null;
                }

                // Handlers are removed before DataBase and IsInitialized are reset, so those two
                // changes notify no one.
                PropertyChanged = null;

                DataBase = null;
                IsInitialized = false;
            }

            IsDisposed = true;
        }

        #endregion
    }
}
