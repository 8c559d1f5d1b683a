using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Controls.CustomListView.Helpers;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
  public interface ISubFolderViewModel : INotifyPropertyChanged
  {
    IList<ArchivePathPart> ArchivePath { get; }

    // IList should be really a IList<ArchiveEntryViewModel> since we are using the SelectedItems property
    // very often and this is very slow because this is not implemented in the .Net binding to IList<T>.
    IList BindableSelectedItems { get; set; }

    IReadOnlyList<CommandBinding> CommandBindings { get; }

    Visibility ComputedArchivePathVisibility { get; }

    IList<ArchivePathPart> DisplayArchivePath { get; }

    ArchiveEntryFolderViewModel Folder { get; set; }

    ArchivePathPart SelectedArchivePathPart { get; set; }

    ArchiveEntryViewModel SelectedItem { get; }

    IList<ArchiveEntryViewModel> SelectedItems { get; set; }

    IList<ArchiveEntryViewModel> SubEntries { get; set; }

    double HorizontalScrollOffset { get; set; }

    double VerticalScrollOffset { get; set; }

    SfgData SfgData { get; set; }
  }
}
