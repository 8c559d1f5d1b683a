using Obsalin.NETClient.Common.Helpers;
using System.Collections.ObjectModel;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Provider
{
    /// <summary>
    /// View implementing this interface can provide mail entries.
    /// </summary>
    public interface IMailEntriesProvider
    {
        /// <summary>
        /// Gets the selected mail entries.
        /// </summary>
        ObservableCollection<MailEntry> GetSelectedMailEntries();
    }
}
