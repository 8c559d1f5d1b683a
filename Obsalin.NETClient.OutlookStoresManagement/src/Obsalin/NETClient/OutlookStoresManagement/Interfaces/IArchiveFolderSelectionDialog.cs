/*
 * Abstracts an archive folder picker: show it, then read the selected FWFolder.
 */
using System;

using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.OutlookStoresManagement.Interfaces
{
    public interface IArchiveFolderSelectionDialog
    {
        Nullable<bool> ShowDialog();
        FWFolder SelectedArchiveFolder { get; }
    }
}
