/*
 * Declares a view exposing an observable collection of selected FWDocVersionWrapper items.
 */
using Obsalin.NETClient.Common.Helpers.Archive;
using System.Collections.ObjectModel;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
    public interface IDocumentVersionsView
    {
        ObservableCollection<FWDocVersionWrapper> SelectedDocVersions { get; }
    }
}
