/*
 * Declares a provider of data for search filters. Initialize takes a business layer and
 * IsInitialized reports its state. Values are read and written per DirectSearchFilterType, and
 * RefreshData goes with a pair of refreshing and refreshed events. The user, mask and object type
 * lists come from the index server, and property changes are notified.
 */
using EloixClient.IndexServer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Provider
{
    public interface ISearchFilterDataProvider : INotifyPropertyChanged
    {
        event EventHandler<EventArgs> SearchFilterDataRefreshing;

        event EventHandler<EventArgs> SearchFilterDataRefreshed;

        IBusinessLayer BusinessLayer { get; }

        FWConnection IXConnection { get; }

        List<int> ApplicationArchiveEntryTypeIds { get; }

        List<UserNameViewModel> IXUserList { get; }
        List<DocMask> IXMaskList { get; }
        List<ObjectType> IXObjectTypeList { get; }

        bool IsInitialized { get; }

        /// <summary>
        /// Takes the business layer as an argument even though BusinessLayer is also exposed as a
        /// getter.
        /// </summary>
        void Initialize(IBusinessLayer businessLayer);

        /// <summary>
        /// The getter and SetValuesForFilterType below both use ObservableCollection&lt;object&gt;,
        /// so values of any type are stored per filter type and the caller must know their runtime
        /// type.
        /// </summary>
        ObservableCollection<object> GetValuesForFilterType(DirectSearchFilterType filterType);

        void SetValuesForFilterType(DirectSearchFilterType filterType, ObservableCollection<object> values);

        void RefreshData();
    }
}
