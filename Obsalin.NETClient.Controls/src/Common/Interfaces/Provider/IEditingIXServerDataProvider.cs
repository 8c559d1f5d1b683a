/*
 * Declares a property-change-notifying provider that exposes an observable collection of IXServer
 * objects under SelectedIXServer.
 */
using Obsalin.NETClient.Common.Helpers;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Provider
{
    public interface IEditingIXServerDataProvider : INotifyPropertyChanged
    {
        ObservableCollection<IXServer> SelectedIXServer { get; }
    }
}
