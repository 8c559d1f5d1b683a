using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Obsalin.NETClient.Common.Search;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Search;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// Names a new search favourite. A name that another favourite has can only be taken when the
    /// user allows that favourite to be overwritten.
    /// </summary>
    public class AddSearchFavoriteViewModel : INotifyPropertyChanged
    {
        private readonly SearchFavoriteManager _searchFavoriteManager;
        private bool _canNameBeOverwritten;

        public AddSearchFavoriteViewModel(SearchFavoriteManager searchFavoriteManager, SearchFavorite searchFavorite)
        {
            _searchFavoriteManager = searchFavoriteManager;
            SearchFavorite = searchFavorite;
            SearchFavorite.PropertyChanged += SearchFavorite_PropertyChanged;
            CommandBindings = new List<CommandBinding>
            {
                new CommandBinding(WindowCommandsBase.Ok, (s, e) => ClosingRequested?.Invoke(this, new WindowClosingEventArgs(true)), (s, e) => e.CanExecute = CanSave),
                new CommandBinding(WindowCommandsBase.Cancel, (s, e) => ClosingRequested?.Invoke(this, new WindowClosingEventArgs(false))),
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<WindowClosingEventArgs> ClosingRequested;

        public List<CommandBinding> CommandBindings { get; }

        public SearchFavorite SearchFavorite { get; }

        /// <summary>
        /// True if another favourite has the edited name.
        /// </summary>
        public bool IsNameAlreadyUsed => _searchFavoriteManager.Contains((SearchFavorite.EditedName ?? string.Empty).Trim());

        public bool CanNameBeOverwritten
        {
            get { return _canNameBeOverwritten; }
            set
            {
                _canNameBeOverwritten = value;
                OnPropertyChanged(nameof(CanNameBeOverwritten));
            }
        }

        public bool CanSave => !string.IsNullOrWhiteSpace(SearchFavorite.EditedName) && (!IsNameAlreadyUsed || CanNameBeOverwritten);

        private void SearchFavorite_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SearchFavorite.EditedName))
            {
                OnPropertyChanged(nameof(IsNameAlreadyUsed));
                OnPropertyChanged(nameof(CanSave));
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
