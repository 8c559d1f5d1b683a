/*
 * Declares a view exposing a WPF TreeView of system entries.
 */
using System.Windows.Controls;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
    public interface IFileSystemEntriesrView
    {
        TreeView SystemEntriesTreeView { get; }
    }
}
