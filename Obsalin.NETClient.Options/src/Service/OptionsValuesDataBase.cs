/*
 * Keeps one value table per user or option group id, created on first request, cached, and chained
 * upward to the user's option group table, then the global table, then the standard table. The
 * standard table is filled from the descriptors' defaults; every other table is filled by the
 * store that each option's storage destination selects. Setting or deleting a value writes to the
 * store first, then updates the cached table, then raises OptionValueChanged. Initialize must run
 * first: the public methods check this through GetOptionTableOf or GetTemplate and throw if it has
 * not run or if Dispose has.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.StaticData;
using OptionConstants = Obsalin.NETClient.Common.Helpers.Constants.Constants;

namespace Obsalin.NETClient.Options.Service
{
    /// <summary>
    /// Holds the option values of all levels: standard (the defaults of the option descriptors), global,
    /// option group and user. A table takes the values it lacks from the table above it
    /// (user -> option group of the user -> global -> standard).
    /// Values are kept where the storage destination of each option says: the registry,
    /// or the index server (database, user and common environment).
    /// </summary>
    public class OptionsValuesDataBase : IOptionValuesDataBase
    {
        #region Fields

        /// <summary>
        /// Cache keyed by user or group id, with the global table under
        /// USER_ID_GLOBAL_OPTION_VALUES. GetTable fills it; LoadTables, RemoveOptionValuesTables
        /// and Dispose clear it.
        /// </summary>
        private readonly Dictionary<int, OptionValuesTable> _tables = new Dictionary<int, OptionValuesTable>();
        /// <summary>
        /// Several destinations share a store instance (registry and configuration file go to the
        /// registry store, the other four to the archive store). A destination that is missing here
        /// makes GetStore throw.
        /// </summary>
        private readonly Dictionary<OptionValueStorageDestination, IOptionValuesStore> _stores = new Dictionary<OptionValueStorageDestination, IOptionValuesStore>();
        private FWConnection _connection;
        /// <summary>
        /// Taken from the session. A null id in the public methods resolves to this user, and the
        /// registry store uses it to keep this user's values directly in its Options key.
        /// </summary>
        private int _currentUserId;

        #endregion

        #region Events

        /// <summary>
        /// Raised here only for IsInitialized, at the end of Initialize.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised after a value has been set or deleted.
        /// </summary>
        public event EventHandler<OptionEventArgs> OptionValueChanged;

        #endregion

        #region Properties

        public bool IsDisposed { get; private set; }

        public bool IsInitialized { get; private set; }

        public IOptionsMetaDataBase OptionsMetaDataBase { get; private set; }

        public IOptionValuesTable StandardOptionValuesTable { get; private set; }

        public IOptionValuesTable GlobalOptionValuesTable { get; private set; }

        public IOptionValuesTable CurrentUserOptionValuesTable { get; private set; }

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Initializes the tables of the standard and global values and of the logged in user.
        /// </summary>
        public void Initialize(IBusinessLayer businessLayer, IOptionsMetaDataBase optionsMetaDataBase)
        {
            if (businessLayer == null) throw new ArgumentNullException(nameof(businessLayer));
            if (optionsMetaDataBase == null) throw new ArgumentNullException(nameof(optionsMetaDataBase));
            // The connection is required because both the current user id and the archive store
            // come from it.
            if (businessLayer.DataBase?.IXConnection == null)
            {
                throw new ArgumentException("Reference to index server connection in business layer is null.", nameof(businessLayer));
            }

            IsInitialized = false;
            OptionsMetaDataBase = optionsMetaDataBase;
            _connection = businessLayer.DataBase.IXConnection;
            _currentUserId = _connection.Session.User.id;

            // Falls back to a fixed root key when the business layer gives none.
            var registryStore = new RegistryOptionValuesStore(businessLayer.DataBase.ApplicationMainRootRegistryKey ?? @"Software\OBSALIN Digital\ELOoutl", _currentUserId);
            var archiveStore = new ArchiveOptionValuesStore(_connection);
            _stores[OptionValueStorageDestination.Registry] = registryStore;
            _stores[OptionValueStorageDestination.ConfigurationFile] = registryStore;
            _stores[OptionValueStorageDestination.DataBase] = archiveStore;
            _stores[OptionValueStorageDestination.Database] = archiveStore;
            _stores[OptionValueStorageDestination.ObsalinUserEnvironment] = archiveStore;
            _stores[OptionValueStorageDestination.ObsalinCommonEnvironment] = archiveStore;

            // The standard table has no id and no higher table, so it ends every chain; each
            // descriptor's option serves as its own template, with its default value.
            var standardTable = new OptionValuesTable(Messages.OptionValuesTable_Standard, OptionValuesLevel.Standard, null, null);
            foreach (var option in optionsMetaDataBase.GetOptionsFromMetaData())
            {
                standardTable.SetOptionValue(option, option.Value);
            }
            StandardOptionValuesTable = standardTable;

            // Must follow the assignment above: GetTable chains the global table to
            // StandardOptionValuesTable, and Load reads the option keys from it.
            LoadTables();
            IsInitialized = true;
            OnPropertyChanged(nameof(IsInitialized));
        }

        /// <summary>
        /// Gets the table of a user or option group; null gives the table of the logged in user,
        /// <see cref="OptionConstants.USER_ID_GLOBAL_OPTION_VALUES"/> the global table.
        /// </summary>
        public IOptionValuesTable GetOptionTableOf(int? userOptGrpId = null)
        {
            CheckInitialized();
            // Example: a null id becomes the logged in user's id, and a repeated request returns
            // the cached table.
            return GetTable(userOptGrpId ?? _currentUserId);
        }

        public IOption GetOption(ObsalinOptions optionKey, int? userOptGrpId = null, bool excludeInheritedOptions = true)
        {
            // The flag defaults to true here, so by default only the table's own entries are asked
            // for; GetOptionValue passes false by default instead.
            return GetOptionTableOf(userOptGrpId).GetOption(optionKey, excludeInheritedOptions);
        }

        public string GetOptionValue(ObsalinOptions optionKey, int? userOptGrpId = null, bool excludeInheritedOptionValues = false)
        {
            // Returns null when no option is found.
            return GetOption(optionKey, userOptGrpId, excludeInheritedOptionValues)?.Value;
        }

        /// <summary>
        /// Gets the value of an option together with the table it was found in
        /// (the table of the user or group itself when no table holds it).
        /// </summary>
        public string GetExtendedOptionValue(ObsalinOptions optionKey, int? userOptGrpId, out IOptionValuesTable sourceTable, bool excludeInheritedOptionValues = false)
        {
            var table = GetOptionTableOf(userOptGrpId);
            sourceTable = table;
            // Walks up through HigherLevelOptionValuesTable and asks each table only for its own
            // entry. Example: no value at the user or option group level but one in the global
            // table gives that value, with sourceTable set to the global table. With the exclude
            // flag set, only the first table is checked.
            for (var current = table; current != null; current = current.HigherLevelOptionValuesTable)
            {
                var option = current.GetOption(optionKey, true);
                if (option != null)
                {
                    sourceTable = current;
                    return option.Value;
                }
                if (excludeInheritedOptionValues)
                {
                    break;
                }
            }
            // Nothing found: null is returned and sourceTable stays the starting table.
            return null;
        }

        /// <summary>
        /// Sets the value of an option for a user or option group (null: the logged in user) and stores it.
        /// </summary>
        public void SetOptionValue(ObsalinOptions optionKey, string value, int? userOptGrpId = null)
        {
            // The cast holds because GetTable only ever creates OptionValuesTable; the concrete
            // class is needed for SetOptionValue and RemoveOptionValue.
            var table = (OptionValuesTable)GetOptionTableOf(userOptGrpId);
            // Throws for a key with no standard value, meaning no descriptor registered it.
            var template = GetTemplate(optionKey);
            // The store is written before the in-memory table, so when the write throws the table
            // keeps its old value and no event is raised.
            Store(table, template, value);
            // The event carries whatever the table's SetOptionValue returns.
            OnOptionValueChanged(table.SetOptionValue(template, value));
        }

        /// <summary>
        /// Deletes the value of an option of a user or option group, so that the value of the higher level applies again.
        /// </summary>
        public void DeleteOptionValue(ObsalinOptions option, int? userOptGrpId = null)
        {
            var table = (OptionValuesTable)GetOptionTableOf(userOptGrpId);
            var template = GetTemplate(option);
            // A null value tells the store to delete; the registry store removes the registry
            // value.
            Store(table, template, null);
            // The event is raised only when the table actually held a value, and it carries the
            // option as the table now sees it, or the template when the table returns none.
            if (table.RemoveOptionValue(option))
            {
                OnOptionValueChanged(table.GetOption(option, false) ?? template);
            }
        }

        public void SaveOptionValuesOf(int userOptGrpId)
        {
            var table = GetOptionTableOf(userOptGrpId);
            // Groups the options the table returns by storage destination and writes each group
            // with a single Write call to its store.
            foreach (var group in table.GetOptions().GroupBy(o => o.StorageDestination))
            {
                GetStore(group.Key).Write(table, group.ToDictionary(o => o.Key, o => o.Value));
            }
        }

        public void RemoveOptionValuesTables()
        {
            // Handed-out tables stay usable but leave the cache, so later requests reload from the
            // stores.
            _tables.Clear();
            if (IsInitialized)
            {
                // While initialized, the global and current user tables are rebuilt at once so
                // that those properties point to fresh tables.
                LoadTables();
            }
        }

        public void Dispose()
        {
            // Clearing IsInitialized makes later calls through CheckInitialized throw
            // ObjectDisposedException.
            _tables.Clear();
            IsInitialized = false;
            IsDisposed = true;
        }

        #endregion

        #region Private

        private void LoadTables()
        {
            // Without this clear, GetTable would return the old cached tables instead of reading
            // from the stores again.
            _tables.Clear();
            // Loaded first, since the chain of the user table ends at the global table.
            GlobalOptionValuesTable = GetTable(OptionConstants.USER_ID_GLOBAL_OPTION_VALUES);
            CurrentUserOptionValuesTable = GetTable(_currentUserId);
        }

        private void CheckInitialized()
        {
            // The disposed check comes first because Dispose also clears IsInitialized, and a
            // disposed object should report ObjectDisposedException.
            if (IsDisposed) throw new ObjectDisposedException(nameof(OptionsValuesDataBase));
            if (!IsInitialized) throw new InvalidOperationException("Option values database is not initialized.");
        }

        private OptionValuesTable GetTable(int userOptGrpId)
        {
            OptionValuesTable table;
            if (_tables.TryGetValue(userOptGrpId, out table))
            {
                return table;
            }

            if (userOptGrpId == OptionConstants.USER_ID_GLOBAL_OPTION_VALUES)
            {
                // The global table sits directly above the standard table.
                table = new OptionValuesTable(Messages.OptionValuesTable_Global, OptionValuesLevel.Global, userOptGrpId, StandardOptionValuesTable);
            }
            else
            {
                // When the lookup fails, userInfo is null and the id is handled as a user with no
                // group: it is named by its number and chained to the global table.
                var userInfo = GetUserInfo(userOptGrpId);
                var isGroup = userInfo != null && userInfo.IsGroup();
                IOptionValuesTable higherTable = null;
                // Only users get an option group level; a group's own table chains directly to the
                // global table.
                if (!isGroup && userInfo?.groupList != null)
                {
                    // the values of the user's option group lie between the global and the user's values
                    var optionGroup = userInfo.groupList.Select(GetUserInfo).FirstOrDefault(g => g != null && g.IsOptionGroup());
                    // Takes the first group in groupList order that is an option group. Example:
                    // user 12 in groups 3 and 7, where only 7 is an option group, gives the chain
                    // 12 -> 7 -> global -> standard; the recursive call caches group 7's table
                    // too.
                    if (optionGroup != null)
                    {
                        higherTable = GetTable(optionGroup.id);
                    }
                }
                table = new OptionValuesTable(userInfo?.name ?? userOptGrpId.ToString(),
                    isGroup ? OptionValuesLevel.OptionGroup : OptionValuesLevel.User,
                    userOptGrpId,
                    higherTable ?? GetTable(OptionConstants.USER_ID_GLOBAL_OPTION_VALUES));
            }
            // The table is filled from the stores before it is cached.
            Load(table);
            _tables[userOptGrpId] = table;
            return table;
        }

        private UserInfo GetUserInfo(int userOptGrpId)
        {
            try
            {
                // Looks up one id per call without taking a lock; an unknown id can surface here
                // as an exception.
                return _connection.Ix.checkoutUsers(new[] { userOptGrpId.ToString() }, null, LockC.NO).FirstOrDefault();
            }
            catch (Exception e)
            {
                // Every failure is logged at info level and treated as not found.
                this.LogInfo($"User or group {userOptGrpId} of option values not found.", e);
                return null;
            }
        }

        private void Load(OptionValuesTable table)
        {
            // Only keys the standard table holds are read, and there is one Read per destination
            // group; the registry and configuration file groups each call the shared registry
            // store separately.
            foreach (var group in StandardOptionValuesTable.GetOptions().GroupBy(o => o.StorageDestination))
            {
                var templates = group.ToDictionary(o => o.Key);
                foreach (var pair in GetStore(group.Key).Read(table, templates.Keys))
                {
                    // A stored value replaces the default for that key; the store must return only
                    // the keys it was asked for, or the templates indexer throws.
                    table.SetOptionValue(templates[pair.Key], pair.Value);
                }
            }
        }

        private IOption GetTemplate(ObsalinOptions optionKey)
        {
            // This also performs the initialization check for SetOptionValue and
            // DeleteOptionValue.
            CheckInitialized();
            var template = StandardOptionValuesTable.GetOption(optionKey);
            if (template == null)
            {
                throw new InvalidOperationException("No metadata found for the given option: " + optionKey);
            }
            return template;
        }

        private IOptionValuesStore GetStore(OptionValueStorageDestination destination)
        {
            IOptionValuesStore store;
            if (!_stores.TryGetValue(destination, out store))
            {
                throw new InvalidOperationException("No storage for option values stored in " + destination);
            }
            return store;
        }

        private void Store(IOptionValuesTable table, IOption template, string value)
        {
            if (table.Level == OptionValuesLevel.Standard)
            {
                throw new InvalidOperationException("The standard option values can not be changed.");
            }
            // Writes a single entry; a null value means that the stored value is removed.
            GetStore(template.StorageDestination).Write(table, new Dictionary<string, string> { { template.Key, value } });
        }

        private void OnOptionValueChanged(IOption option)
        {
            OptionValueChanged?.Invoke(this, new OptionEventArgs(option));
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #endregion
    }
}
