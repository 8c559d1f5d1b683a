using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// The users shown by a user selection control and the one selected.
    /// </summary>
    public class UsersViewModel : INotifyPropertyChanged
    {
        private UserNameViewModel _selectedUser;

        public UsersViewModel(IEnumerable<UserNameViewModel> users)
        {
            Users = new ObservableCollection<UserNameViewModel>(users);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<UserNameViewModel> Users { get; }

        public UserNameViewModel SelectedUser
        {
            get { return _selectedUser; }
            set
            {
                if (_selectedUser == value)
                {
                    return;
                }
                _selectedUser = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedUser)));
            }
        }
    }
}
