/*
 * Wraps a templated list view of user names so that a host can supply sorting, filtering and a
 * business layer, and read the chosen user back through its data context. When the template is
 * applied, Initialize detaches handlers from any earlier list view and looks up the new one. It
 * then reattaches the selection and double-click handlers, copies the current selection into the
 * view model, and hands the list view its business layer, comparer and filter. Later selection
 * changes write the selected user into a UsersViewModel data context, double-clicks on an item
 * raise DoubleClickOnListViewItem, and replacing the comparer or filter is pushed straight to the
 * list view.
 */
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Comparer;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.CustomListView;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;
using Obsalin.NETClient.Controls.ViewModels;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Obsalin.NETClient.Controls
{
    [TemplatePart(Name = "PART_UsersListBox", Type = typeof(SfgListView))]
    public class UserSelectionControl : Control, INotifyPropertyChanged
    {
        /// <summary>
        /// Registered in the static constructor with a null default; the control's code only stores
        /// and returns it.
        /// </summary>
        public static readonly DependencyProperty UserNamesListViewStyleProperty;
        protected ListViewItemsCustomComparer usersComparer;
        protected IListViewItemsCustomFilter usersFilter;
        protected IBusinessLayer businessLayer;

        /// <summary>
        /// Null until a template supplying the named part has been applied, and stays null if the
        /// part is missing; every method checks it before use.
        /// </summary>
        protected SfgListView usersSortFilterableLView;

        static UserSelectionControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(UserSelectionControl), new FrameworkPropertyMetadata(typeof(UserSelectionControl)));

            UserNamesListViewStyleProperty = DependencyProperty.Register("UserNamesListViewStyle", typeof(Style), typeof(UserSelectionControl), new FrameworkPropertyMetadata(null));
        }
        public UserSelectionControl()
        {
            // Assigning through the properties raises PropertyChanged, but the list view is still
            // null here, so nothing is forwarded to it yet.
            UsersComparer = new UserNameViewModelListViewItemsCustomComparer();
            UsersFilter = new Common.Filter.UserNameViewModelFilter();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler DoubleClickOnListViewItem;

        public Style UserNamesListViewStyle
        {
            get
            {
                return (Style)GetValue(UserNamesListViewStyleProperty);
            }
            set
            {
                SetValue(UserNamesListViewStyleProperty, value);
            }
        }

        public ListViewItemsCustomComparer UsersComparer
        {
            get { return usersComparer; }
            set
            {
                if (usersComparer != value)
                {
                    usersComparer = value;
                    OnPropertyChanged("UsersComparer");
                }
            }
        }
        public IListViewItemsCustomFilter UsersFilter
        {
            get { return usersFilter; }
            set
            {
                if (usersFilter != value)
                {
                    usersFilter = value;
                    OnPropertyChanged("UsersFilter");
                }
            }
        }

        public IBusinessLayer BusinessLayer
        {
            get { return businessLayer; }
            set
            {
                if (businessLayer != value)
                {
                    businessLayer = value;
                    OnPropertyChanged("BusinessLayer");
                }
            }
        }

        /// <summary>
        /// Runs again each time a new template is applied, so Initialize must cope with a list view
        /// that is already wired up.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Initialize();
        }

        protected virtual void Initialize()
        {
            // Runs while the field still holds the previous template's list view, so its handlers
            // are removed before the field is overwritten.
            RemoveEventHandlers();

            GetInnerElementReferences();

            SetEventHandlers();

            // Runs before the comparer and filter are assigned, so the view model receives
            // whatever the list view has selected at that moment, or null.
            SetSelectedUser();

            if (usersSortFilterableLView != null)
            {
                // The business layer is handed over only here; setting BusinessLayer later is not
                // forwarded to the list view, unlike the comparer and filter.
                usersSortFilterableLView.BusinessLayer = BusinessLayer;
                usersSortFilterableLView.Comparer = UsersComparer;
                usersSortFilterableLView.CustomFilter = UsersFilter;
            }
        }

        protected virtual void GetInnerElementReferences()
        {
            if (Template != null)
            {
                // Looks the part up by name in the applied template; if no element of that name
                // and type exists, the field becomes null and every wiring step does nothing.
                usersSortFilterableLView = (Template.FindName("PART_UsersListBox", this) ?? Template.FindName("PART_UsersListView", this)) as SfgListView;
            }
        }

        protected virtual void SetEventHandlers()
        {
            if (usersSortFilterableLView != null)
            {
                // Removing before adding keeps exactly one subscription even when this runs more
                // than once on the same list view.
                usersSortFilterableLView.SelectionChanged -= UsersSortFilterableLView_SelectionChanged;
                usersSortFilterableLView.SelectionChanged += UsersSortFilterableLView_SelectionChanged;
                usersSortFilterableLView.MouseDoubleClick -= UsersSortFilterableLView_MouseDoubleClick;
                usersSortFilterableLView.MouseDoubleClick += UsersSortFilterableLView_MouseDoubleClick;
            }
        }

        protected virtual void RemoveEventHandlers()
        {
            if (usersSortFilterableLView != null)
            {
                usersSortFilterableLView.SelectionChanged -= UsersSortFilterableLView_SelectionChanged;
                usersSortFilterableLView.MouseDoubleClick -= UsersSortFilterableLView_MouseDoubleClick;
            }
        }

        protected virtual void UsersSortFilterableLView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetSelectedUser();
        }

        protected virtual void UsersSortFilterableLView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The event is raised only for double-clicks whose original source
            // IsListBoxItemClicked accepts; all others are ignored.
            if (usersSortFilterableLView.IsListBoxItemClicked(e.OriginalSource as DependencyObject))
            {
                OnDoubleClickOnListViewItem(new EventArgs());
            }
        }

        /// <summary>
        /// Does nothing unless the data context is a UsersViewModel; no selection, or a selected
        /// item that is not a UserNameViewModel, sets SelectedUser to null.
        /// </summary>
        protected virtual void SetSelectedUser()
        {
            var dataContextIsUsersViewModel = DataContext is UsersViewModel;
            if (dataContextIsUsersViewModel)
            {
                var userSelectionDataContext = DataContext as UsersViewModel;
                if (usersSortFilterableLView != null && userSelectionDataContext != null)
                {
                    userSelectionDataContext.SelectedUser = usersSortFilterableLView.SelectedItem as UserNameViewModel;
                }
            }
        }

        protected virtual void OnDoubleClickOnListViewItem(EventArgs e)
        {
            DoubleClickOnListViewItem?.Invoke(this, e);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Both the comparer and the filter are reassigned, whichever of the two changed.
            if (propertyName.Equals("UsersComparer") || propertyName.Equals("UsersFilter"))
            {
                if (usersSortFilterableLView != null)
                {
                    usersSortFilterableLView.Comparer = UsersComparer;
                    usersSortFilterableLView.CustomFilter = UsersFilter;
                }
            }
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
