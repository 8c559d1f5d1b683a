/*
 * Bit flags that can be combined, for example OnExpandingArchiveEntry | OnlyFolders gives 0x01 |
 * 0x04 = 5. No member has the value 0.
 */
using System;

namespace Obsalin.NETClient.Controls.ViewModels.ArchiveTree
{
  [Flags]
  public enum ArchiveFolderEntriesLoadingModes
  {
    OnExpandingArchiveEntry = 0x01,
    OnSelectingArchiveEntry = 0x02,
    OnlyFolders = 0x04,
  }
}
