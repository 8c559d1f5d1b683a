/*
 * Initialize takes the local database, and the provider then keeps server profiles in an
 * observable list that it saves, overwrites, removes, reloads and checks by name.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using log4net;

namespace Obsalin.NETClient.Common.Interfaces.Business.Provider
{
    public interface IIXServerProvider : INotifyPropertyChanged, IDisposable
    {
        bool IsDisposed { get; }

        bool IsInitialized { get; }
        ObservableCollection<IXServer> IXServers { get; }

        IXServer LastConnectedIXServer { get; set; }

        void Initialize(IDataBase dataBase);
        /// <summary>
        /// After saving, use the returned profile rather than the argument.
        /// </summary>
        IXServer Save(IXServer ixServer);
        void OverWrite(IXServer oldIxServer, IXServer newIxServer);
        void RemoveIXServer(IXServer ixServerToRemove);
        void ReloadIXServers();

        bool ExistsIXServer(string name);
    }
}
