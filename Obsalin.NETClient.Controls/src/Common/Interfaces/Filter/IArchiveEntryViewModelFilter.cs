/*
 * Declares a match test on archive entry view models, plus an event for when the filter's
 * conditions change.
 */
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Filter
{
    public interface IArchiveEntryViewModelFilter
    {
        event System.EventHandler FilterConditionChanged;

        bool IsMatching(ArchiveEntryViewModel archiveEntryViewModel);
        /// <summary>
        /// This overload returns the overall match and also sets a second boolean through its out
        /// parameter, which it must assign on every path.
        /// </summary>
        bool IsMatching(ArchiveEntryViewModel archiveEntryViewModel, out bool isMatchingArchiveTypeFilterConditions);
    }
}
