/*
 * Builds the choices the direct search filters offer from the index server connection of a
 * business layer, and holds the value lists the filters derive from those choices. Initialize
 * stores the business layer and calls RefreshData, which raises SearchFilterDataRefreshing, drops
 * every stored value list, reloads users, masks and entry types (or sets them to null without a
 * connection) and then raises property changes and SearchFilterDataRefreshed. The value lists per
 * filter type are shared state: filters store them with SetValuesForFilterType and read them with
 * GetValuesForFilterType, and every refresh empties them, so they have to be set again after
 * SearchFilterDataRefreshed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Search
{
    /// <summary>
    /// Loads what the direct search filters offer from the index server (users, masks, entry types) and keeps the value lists the filters built from them.
    /// </summary>
    public class SearchFilterDataProvider : ISearchFilterDataProvider
    {
        #region private fields

        /// <summary>
        /// Number of users requested per server call; for example, 2500 users take three calls,
        /// starting at 0, 1000 and 2000, and the last one reports no more results.
        /// </summary>
        private const int USERS_PAGE_SIZE = 1000;

        /// <summary>
        /// Filled only from outside through SetValuesForFilterType and cleared at the start of
        /// every RefreshData, so a filter type has a list only between a set and the next refresh.
        /// </summary>
        private readonly Dictionary<DirectSearchFilterType, ObservableCollection<object>> _valuesByFilterType = new Dictionary<DirectSearchFilterType, ObservableCollection<object>>();
        private bool _isInitialized;

        #endregion

        #region events

        public event EventHandler<EventArgs> SearchFilterDataRefreshing;

        public event EventHandler<EventArgs> SearchFilterDataRefreshed;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region public properties

        public IBusinessLayer BusinessLayer { get; private set; }

        /// <summary>
        /// Null when there is no business layer or no database; RefreshData then leaves all lists
        /// null and IsInitialized false.
        /// </summary>
        public FWConnection IXConnection
        {
            get { return BusinessLayer?.DataBase?.IXConnection; }
        }

        /// <summary>
        /// Gets or sets the sord types of the entries the application files (the "application" entry type of the entry type filter).
        /// </summary>
        public List<int> ApplicationArchiveEntryTypeIds { get; set; } = new List<int>();

        public List<UserNameViewModel> IXUserList { get; private set; }

        public List<DocMask> IXMaskList { get; private set; }

        public List<ObjectType> IXObjectTypeList { get; private set; }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes, so repeated successful
        /// refreshes do not notify for it.
        /// </summary>
        public bool IsInitialized
        {
            get { return _isInitialized; }
            private set
            {
                if (_isInitialized != value)
                {
                    _isInitialized = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// The business layer is replaced before loading, so calling this again reloads everything
        /// from the new layer's connection.
        /// </summary>
        public void Initialize(IBusinessLayer businessLayer)
        {
            BusinessLayer = businessLayer;
            RefreshData();
        }

        public ObservableCollection<object> GetValuesForFilterType(DirectSearchFilterType filterType)
        {
            ObservableCollection<object> values;
            // Null both for a type that was never set and for every type after a refresh until its
            // list is set again; a list stored as null also yields null.
            return _valuesByFilterType.TryGetValue(filterType, out values) ? values : null;
        }

        public void SetValuesForFilterType(DirectSearchFilterType filterType, ObservableCollection<object> values)
        {
            _valuesByFilterType[filterType] = values;
        }

        /// <summary>
        /// Loads users, masks and entry types anew; the value lists of the filters are built again from them.
        /// </summary>
        public void RefreshData()
        {
            // Raised before the value lists are cleared and the data is reloaded.
            SearchFilterDataRefreshing?.Invoke(this, EventArgs.Empty);

            _valuesByFilterType.Clear();
            // The connection is read once so that the null check and all loads below use the same
            // object.
            var connection = IXConnection;
            if (connection == null)
            {
                IXUserList = null;
                IXMaskList = null;
                IXObjectTypeList = null;
                IsInitialized = false;
            }
            else
            {
                IXUserList = LoadUsers(connection);
                var docMasks = connection.MasterData.DocMasks;
                // The masks are refreshed from the server before reading, so masks changed since
                // the last load are included.
                docMasks.Refresh();
                // Masks without a core object are skipped, and the rest are sorted by name,
                // ignoring case under the current culture.
                IXMaskList = docMasks.Select(m => m.Core).Where(m => m != null).OrderBy(m => m.name, StringComparer.CurrentCultureIgnoreCase).ToList();
                IXObjectTypeList = LoadObjectTypes(connection);
                IsInitialized = true;
            }

            // Raised for all three lists on every refresh, even when nothing changed or all stay
            // null, so bound views always re-read them.
            OnPropertyChanged(nameof(IXUserList));
            OnPropertyChanged(nameof(IXMaskList));
            OnPropertyChanged(nameof(IXObjectTypeList));
            SearchFilterDataRefreshed?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Pages through the user search: each page is appended, with a null name array counted as
        /// an empty page, and the next page starts at the number of users loaded so far; groups are
        /// included as well as users. The finally block closes the server search under the last
        /// search id it got, also when a later page fails.
        /// </summary>
        protected virtual List<UserNameViewModel> LoadUsers(FWConnection connection)
        {
            var users = new List<UserNameViewModel>();
            var result = connection.Ix.findFirstUsers(new FindUserInfo { inclUsers = true, inclGroups = true }, USERS_PAGE_SIZE);
            try
            {
                while (true)
                {
                    users.AddRange((result.userNames ?? new UserName[0]).Select(u => new UserNameViewModel(u)));
                    if (!result.moreResults)
                    {
                        break;
                    }
                    result = connection.Ix.findNextUsers(result.searchId, users.Count, USERS_PAGE_SIZE);
                }
            }
            finally
            {
                if (result?.searchId != null)
                {
                    connection.Ix.findClose(result.searchId);
                }
            }
            return users;
        }

        /// <summary>
        /// The three fixed entries come first with id -1; the server's sord types follow, skipping
        /// null entries and sorted by name, ignoring case under the current culture. The label of
        /// the third entry uses the database's application type name, or Messages.Application when
        /// there is none.
        /// </summary>
        protected virtual List<ObjectType> LoadObjectTypes(FWConnection connection)
        {
            var applicationName = BusinessLayer?.DataBase?.ApplicationTypeName ?? Messages.Application;
            var objectTypes = new List<ObjectType>
            {
                new ObjectType(IXObjectType.Documents, -1, Messages.SearchFilter_ObjectType_Documents),
                new ObjectType(IXObjectType.Folders, -1, Messages.SearchFilter_ObjectType_Folders),
                new ObjectType(IXObjectType.AllObjects, -1, string.Format(Messages.SearchFilter_ObjectType_AllFoldersAndApplication, applicationName))
            };
            // A null answer from the server counts as no sord types, so only the three fixed
            // entries are returned.
            var sordTypes = connection.Ix.checkoutSordTypes(SordTypeC.mbAll, LockC.NO) ?? new SordType[0];
            objectTypes.AddRange(sordTypes.Where(t => t != null).OrderBy(t => t.name, StringComparer.CurrentCultureIgnoreCase).Select(t => new ObjectType(IXObjectType.SpecificObjectType, t.id, t.name)));
            return objectTypes;
        }

        /// <summary>
        /// CallerMemberName fills the name in, so the IsInitialized setter raises the change under
        /// "IsInitialized" without passing it.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
