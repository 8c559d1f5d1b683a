/*
 * Adds archive entry details to the preview data wrapper: the entry name, a nullable encryption
 * cycle, and check-out file information.
 */
using System.ComponentModel;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Wrapper
{
  public interface IArchiveEntryPreviewDataWrapper : IPreviewDataWrapper, INotifyPropertyChanged
  {
    #region Properties

    string ArchiveEntryName { get; }

    int? EncryptionCycle { get; }

    bool? ShowPreviewOfCheckedOutFile { get; }

    string CheckOutFile { get; }

    #endregion
  }
}
