/*
 * Backs the options dialog of the direct search with five bool properties, one for each
 * DirectSearchOption. Reads and writes go to _editedOptions, a dictionary built from the caller's
 * options in the constructor. The caller's dictionary changes only when SaveValues runs, which Ok
 * does before closing the window with true; Cancel closes with false and writes nothing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Controls.Common.Commands;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// Edits the options of the direct search (which parts of an entry are searched). The changes
    /// go into the options on Ok; Cancel leaves them as they were.
    /// </summary>
    public class SearchOptionsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The caller's own dictionary; SaveValues writes into it in place, so the caller sees the
        /// new values through its reference.
        /// </summary>
        private readonly Dictionary<DirectSearchOption, bool> _searchOptions;
        private readonly Dictionary<DirectSearchOption, bool> _editedOptions;

        public SearchOptionsViewModel(Dictionary<DirectSearchOption, bool> searchOptions)
        {
            _searchOptions = searchOptions;
            // ToDictionary builds a separate dictionary, so edits stay out of the caller's options
            // until saved; an option absent from the caller's dictionary is absent here too until
            // a setter adds it.
            _editedOptions = searchOptions.ToDictionary(o => o.Key, o => o.Value);
            CommandBindings = new List<CommandBinding>
            {
                new CommandBinding(WindowCommandsBase.Ok, Ok_Executed),
                new CommandBinding(WindowCommandsBase.Cancel, Cancel_Executed),
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public List<CommandBinding> CommandBindings { get; }

        public bool IsShortNameSearched
        {
            get { return Get(DirectSearchOption.IsShortNameSearched); }
            set { Set(DirectSearchOption.IsShortNameSearched, value, nameof(IsShortNameSearched)); }
        }

        public bool IsFullTextSearched
        {
            get { return Get(DirectSearchOption.IsFullTextSearched); }
            set { Set(DirectSearchOption.IsFullTextSearched, value, nameof(IsFullTextSearched)); }
        }

        public bool IsIndexFieldsSearched
        {
            get { return Get(DirectSearchOption.IsIndexFieldsSearched); }
            set { Set(DirectSearchOption.IsIndexFieldsSearched, value, nameof(IsIndexFieldsSearched)); }
        }

        public bool IsExtraTextSearched
        {
            get { return Get(DirectSearchOption.IsExtraTextSearched); }
            set { Set(DirectSearchOption.IsExtraTextSearched, value, nameof(IsExtraTextSearched)); }
        }

        public bool IsVersionCommentSearched
        {
            get { return Get(DirectSearchOption.IsVersionCommentSearched); }
            set { Set(DirectSearchOption.IsVersionCommentSearched, value, nameof(IsVersionCommentSearched)); }
        }

        /// <summary>
        /// Writes the edited options into the options of the search.
        /// </summary>
        public void SaveValues()
        {
            // Writes back every entry of the working dictionary, edited or not, so an option set
            // through a property but not supplied by the caller is added to the caller's
            // dictionary.
            foreach (var option in _editedOptions)
            {
                _searchOptions[option.Key] = option.Value;
            }
        }

        private bool Get(DirectSearchOption option)
        {
            bool value;
            // An option the caller never supplied reads as false, so its check box shows
            // unchecked.
            return _editedOptions.TryGetValue(option, out value) && value;
        }

        private void Set(DirectSearchOption option, bool value, string propertyName)
        {
            // The indexer adds the option when it is missing, and PropertyChanged is raised even
            // when the value did not change.
            _editedOptions[option] = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Ok_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Saving comes before closing, so the options are already written when the dialog
            // returns true.
            SaveValues();
            CommandTargetWindow.Close(sender, true);
        }

        private void Cancel_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CommandTargetWindow.Close(sender, false);
        }
    }
}
