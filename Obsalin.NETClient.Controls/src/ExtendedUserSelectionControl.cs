/*
 * Hosts a templated WPF picker whose named template parts are wired to handlers that either update
 * a view model taken from DataContext or execute select and deselect commands. OnApplyTemplate
 * works in a fixed order: it detaches handlers from the previous parts, applies the base template,
 * looks up the new parts, attaches handlers and then sets the search delay. Search-text changes
 * copy SearchTerms into the view model's user or group filter. Double-clicking an item executes
 * SelectUser from the three source lists or DeselectUser from the selected list, passing the
 * list's SelectedItems and the list itself as target. Tab changes map the open tab to its list box
 * and publish it through SelectedTabListBox with PropertyChanged, and each handler catches and
 * logs its own exceptions.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Search;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.Controls
{
    /// <summary>
    /// Control for selecting users, groups and globals from tabbed lists.
    /// </summary>
    [TemplatePart(Name = "PART_UserSearchBox",                          Type = typeof(SearchBox))]
    [TemplatePart(Name = "PART_GroupSearchBox",                         Type = typeof(SearchBox))]
    [TemplatePart(Name = "PART_UserListBox",                            Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_GroupListBox",                           Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_GlobalListBox",                          Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_SelectedUsersGroupsAndGlobalsListBox",   Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_UsersGroupsAndGlobalsTabControl",        Type = typeof(TabControl))]
    [TemplatePart(Name = "PART_UsersTabItem",                           Type = typeof(TabItem))]
    [TemplatePart(Name = "PART_GroupsTabItem",                          Type = typeof(TabItem))]
    [TemplatePart(Name = "PART_GlobalTabItem",                          Type = typeof(TabItem))]
    public class ExtendedUserSelectionControl : Control, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// To handle search issue with text changed event listener on PART_EditableTextBox of the control,
        /// we use delay on search filtering with DELAY_TEXT_CHANGED_EVENT_ISSUE_INTERVAL milliseconds.
        /// </summary>
        public const int DELAY_TEXT_CHANGED_EVENT_ISSUE_INTERVAL = 100;

        /// <summary>
        /// Represents the user list box.
        /// </summary>
        protected ListBox userListBox = null;

        /// <summary>
        /// Represents the group list box.
        /// </summary>
        protected ListBox groupListBox = null;

        /// <summary>
        /// Represents the global list box.
        /// </summary>
        protected ListBox globalListBox = null;

        /// <summary>
        /// Represents the selected users, groups and globals list box.
        /// </summary>
        protected ListBox selectedUsersGroupsAndGlobalsListBox = null;

        /// <summary>
        /// Represents the user search box.
        /// </summary>
        protected SearchBox userSearchBox = null;

        /// <summary>
        /// Represents the group search box.
        /// </summary>
        protected SearchBox groupSearchBox = null;

        /// <summary>
        /// Represents the tab control with the users, groups and globals.
        /// </summary>
        protected TabControl usersGroupsAndGlobalsTabControl = null;

        /// <summary>
        /// Represents the tab item with the user list box.
        /// </summary>
        protected TabItem usersTabItem = null;

        /// <summary>
        /// Represents the tab item with the group list box.
        /// </summary>
        protected TabItem groupsTabItem = null;

        /// <summary>
        /// Represents the tab item with the global list box.
        /// </summary>
        protected TabItem globalsTabItem = null;

        /// <summary>
        /// Represents the selected tab list box.
        /// </summary>
        protected ListBox selectedTabListBox = null;
        #endregion

        #region Events
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the selected tab list box.
        /// </summary>
        public ListBox SelectedTabListBox
        {
            get { return this.selectedTabListBox; }
            // The setter is protected, so only this class and subclasses choose the list box;
            // outside code can only read and bind to it.
            protected set
            {
                // Compares by reference so that repeated SelectionChanged events for the same tab
                // set nothing and raise no further notification.
                if (this.selectedTabListBox != value)
                {
                    this.selectedTabListBox = value;
                    // Raised after the field is assigned, so a listener that reads
                    // SelectedTabListBox inside its handler already sees the new list box.
                    this.OnPropertyChanged(nameof(SelectedTabListBox));
                }
            }
        }

        /// <summary>
        /// Gets the extended user selection view model.
        /// </summary>
        protected ExtendedUserSelectionViewModel UserSelectionViewModel
        {
            get
            {
                ExtendedUserSelectionViewModel viewModel = null;
                // Dispatcher.Invoke runs the lambda synchronously on the control's own thread,
                // because DataContext is a dependency property that may only be read there; called
                // from that thread it simply runs inline.
                this.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        // The as cast yields null when DataContext is unset or of another type,
                        // and any exception from the read is swallowed, so the getter returns null
                        // instead of throwing.
                        viewModel = this.DataContext as ExtendedUserSelectionViewModel;
                    }
                    catch { }
                });

                // Every access re-reads DataContext through the dispatcher, so the handlers below
                // read it twice per event, once for the null check and once for the assignment.
                return viewModel;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes the static members of type <see cref="ExtendedUserSelectionControl"/>.
        /// </summary>
        static ExtendedUserSelectionControl()
        {
            // Sets the default style key to this type, so WPF looks up the theme style keyed by
            // this type; that style must provide the template with the PART_ elements.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ExtendedUserSelectionControl), new FrameworkPropertyMetadata(typeof(ExtendedUserSelectionControl)));
        }
        #endregion

        #region Methods
        /// <summary>
        /// Is invoked whenever application code or internal processes call <see cref="M:System.Windows.FrameworkElement.ApplyTemplate"/>.
        /// </summary>
        public override void OnApplyTemplate()
        {
            try
            {
                // Handlers must come off the old parts before GetInnerElementReferences overwrites
                // the fields; otherwise the elements of a replaced template would keep calling
                // into this control.
                this.RemoveEventHandlers();
                base.OnApplyTemplate();

                // Looking up parts before adding handlers is required, because AddEventHandlers
                // only attaches to fields that are not null.
                this.GetInnerElementReferences();
                this.AddEventHandlers();

                if (this.userSearchBox != null)
                {
                    // The delay is set on each search box found in the template, using the
                    // constant's documented unit of milliseconds, so a value of 100 waits 100 ms
                    // before filtering.
                    this.userSearchBox.DelaySearchTextInterval = DELAY_TEXT_CHANGED_EVENT_ISSUE_INTERVAL;
                }

                if (this.groupSearchBox != null)
                {
                    this.groupSearchBox.DelaySearchTextInterval = DELAY_TEXT_CHANGED_EVENT_ISSUE_INTERVAL;
                }
            }
            catch (Exception ex)
            {
                // The failure is logged at debug level and swallowed. A part lookup or handler
                // attachment that threw leaves the later steps undone, and the fields keep
                // whatever was assigned before the exception.
                this.LogDebug("An error occured while applying template on extended user selection control: ", ex);
            }
        }

        /// <summary>
        /// Gets references to inner elements of control.
        /// </summary>
        protected virtual void GetInnerElementReferences()
        {
            // With no template, every field keeps its earlier value, which may be null or a part
            // of an older template.
            if (this.Template != null)
            {
                // FindName returns null for a part the template lacks, and the as cast yields null
                // for a part of the wrong type, so any of these fields may be null; every later
                // use checks for that.
                this.userSearchBox = this.Template.FindName("PART_UserSearchBox", this) as SearchBox;
                this.groupSearchBox = this.Template.FindName("PART_GroupSearchBox", this) as SearchBox;
                this.userListBox = this.Template.FindName("PART_UserListBox", this) as ListBox;
                this.groupListBox = this.Template.FindName("PART_GroupListBox", this) as ListBox;
                this.globalListBox = this.Template.FindName("PART_GlobalListBox", this) as ListBox;
                this.selectedUsersGroupsAndGlobalsListBox = this.Template.FindName("PART_SelectedUsersGroupsAndGlobalsListBox", this) as ListBox;
                this.usersGroupsAndGlobalsTabControl = this.Template.FindName("PART_UsersGroupsAndGlobalsTabControl", this) as TabControl;
                this.usersTabItem = this.Template.FindName("PART_UsersTabItem", this) as TabItem;
                this.groupsTabItem = this.Template.FindName("PART_GroupsTabItem", this) as TabItem;
                this.globalsTabItem = this.Template.FindName("PART_GlobalTabItem", this) as TabItem;
            }
        }

        /// <summary>
        /// Adds appropriate handlers for element in the control.
        /// </summary>
        protected virtual void AddEventHandlers()
        {
            // Each handler is removed before it is added, so calling this method more than once
            // still attaches it only once; removing a handler that is not attached has no effect.
            if (this.userSearchBox != null)
            {
                this.userSearchBox.SearchTextChanged -= this.UserSearchBox_SearchTextChanged;
                this.userSearchBox.SearchTextChanged += this.UserSearchBox_SearchTextChanged;
            }

            if (this.groupSearchBox != null)
            {
                this.groupSearchBox.SearchTextChanged -= this.GroupSearchBox_SearchTextChanged;
                this.groupSearchBox.SearchTextChanged += this.GroupSearchBox_SearchTextChanged;
            }

            if (this.userListBox != null)
            {
                this.userListBox.MouseDoubleClick -= this.UserListBox_MouseDoubleClick;
                this.userListBox.MouseDoubleClick += this.UserListBox_MouseDoubleClick;
            }

            if (this.groupListBox != null)
            {
                this.groupListBox.MouseDoubleClick -= this.GroupListBox_MouseDoubleClick;
                this.groupListBox.MouseDoubleClick += this.GroupListBox_MouseDoubleClick;
            }

            if (this.globalListBox != null)
            {
                this.globalListBox.MouseDoubleClick -= this.GlobalListBox_MouseDoubleClick;
                this.globalListBox.MouseDoubleClick += this.GlobalListBox_MouseDoubleClick;
            }

            if (this.selectedUsersGroupsAndGlobalsListBox != null)
            {
                this.selectedUsersGroupsAndGlobalsListBox.MouseDoubleClick -= this.SelectedUsersGroupsAndGlobalsListBox_MouseDoubleClick;
                this.selectedUsersGroupsAndGlobalsListBox.MouseDoubleClick += this.SelectedUsersGroupsAndGlobalsListBox_MouseDoubleClick;
            }

            // The tab control handler is what keeps SelectedTabListBox current; without it the
            // property stays at its last value.
            if (this.usersGroupsAndGlobalsTabControl != null)
            {
                this.usersGroupsAndGlobalsTabControl.SelectionChanged -= this.UsersGroupsAndGlobalsTabControl_SelectionChanged;
                this.usersGroupsAndGlobalsTabControl.SelectionChanged += this.UsersGroupsAndGlobalsTabControl_SelectionChanged;
            }
        }

        /// <summary>
        /// Removes appropriate handlers for element in the control.
        /// </summary>
        protected virtual void RemoveEventHandlers()
        {
            // Mirrors AddEventHandlers. It acts on whatever elements the fields hold when it is
            // called, which is why it must run before the fields are reassigned.
            if (this.userSearchBox != null)
            {
                this.userSearchBox.SearchTextChanged -= this.UserSearchBox_SearchTextChanged;
            }

            if (this.groupSearchBox != null)
            {
                this.groupSearchBox.SearchTextChanged -= this.GroupSearchBox_SearchTextChanged;
            }

            if (this.userListBox != null)
            {
                this.userListBox.MouseDoubleClick -= this.UserListBox_MouseDoubleClick;
            }

            if (this.groupListBox != null)
            {
                this.groupListBox.MouseDoubleClick -= this.GroupListBox_MouseDoubleClick;
            }

            if (this.globalListBox != null)
            {
                this.globalListBox.MouseDoubleClick -= this.GlobalListBox_MouseDoubleClick;
            }

            if (this.selectedUsersGroupsAndGlobalsListBox != null)
            {
                this.selectedUsersGroupsAndGlobalsListBox.MouseDoubleClick -= this.SelectedUsersGroupsAndGlobalsListBox_MouseDoubleClick;
            }

            if (this.usersGroupsAndGlobalsTabControl != null)
            {
                this.usersGroupsAndGlobalsTabControl.SelectionChanged -= this.UsersGroupsAndGlobalsTabControl_SelectionChanged;
            }
        }

        /// <summary>
        /// Handles the <see cref="E:UserSearchBox_SearchTextChanged"/> event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        protected virtual void UserSearchBox_SearchTextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // The terms come from the box that raised the event, not from the userSearchBox
                // field, and nothing happens unless the sender is a SearchBox and a view model is
                // present.
                SearchBox searchBox = sender as SearchBox;
                if (searchBox != null && this.UserSelectionViewModel != null)
                {
                    var searchTerms = searchBox.SearchTerms;
                    // The control does no filtering of its own; its only effect is to assign the
                    // terms to the view model's user filter.
                    this.UserSelectionViewModel.UserFilterSearchTerms = searchTerms;
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while handling group search text changed event in extended user selection control: ", ex);
            }
        }

        /// <summary>
        /// Handles the <see cref="E:GroupSearchBox_SearchTextChanged"/> event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        protected virtual void GroupSearchBox_SearchTextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Works like the user search handler, but writes the terms to the group filter
                // instead.
                SearchBox searchBox = sender as SearchBox;
                if (searchBox != null && this.UserSelectionViewModel != null)
                {
                    var searchTerms = searchBox.SearchTerms;
                    this.UserSelectionViewModel.GroupFilterSearchTerms = searchTerms;
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while handling group search text changed event in extended user selection control: ", ex);
            }
        }

        /// <summary>
        /// Handles the <see cref="E:UserListBox_MouseDoubleClick" /> event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        protected virtual void UserListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // MouseDoubleClick fires for a double-click anywhere in the list box, including
                // empty space and the scroll bar. The command runs only when IsListBoxItemClicked
                // returns true for the element first hit.
                if (this.userListBox != null && this.userListBox.IsListBoxItemClicked(e.OriginalSource as DependencyObject))
                {
                    // Passes every selected item, not only the clicked one. For example, with
                    // three users highlighted, all three go to SelectUser, and the list box is the
                    // command target.
                    ExtendedUserSelectionCommands.SelectUser.Execute(this.userListBox.SelectedItems, this.userListBox);
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while handling double click event on list box item: ", ex);
            }
        }

        /// <summary>
        /// Handles the <see cref="E:GroupListBox_MouseDoubleClick" /> event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        protected virtual void GroupListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (this.groupListBox != null && this.groupListBox.IsListBoxItemClicked(e.OriginalSource as DependencyObject))
                {
                    // Groups use the same SelectUser command as users; the two differ only in the
                    // parameter and the target list box.
                    ExtendedUserSelectionCommands.SelectUser.Execute(this.groupListBox.SelectedItems, this.groupListBox);
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while handling double click event on list box item: ", ex);
            }
        }

        /// <summary>
        /// Handles the <see cref="E:GlobalListBox_MouseDoubleClick" /> event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        protected virtual void GlobalListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (this.globalListBox != null && this.globalListBox.IsListBoxItemClicked(e.OriginalSource as DependencyObject))
                {
                    // Globals also go through SelectUser, with the global list's SelectedItems and
                    // the global list box as target.
                    ExtendedUserSelectionCommands.SelectUser.Execute(this.globalListBox.SelectedItems, this.globalListBox);
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while handling double click event on list box item: ", ex);
            }
        }

        /// <summary>
        /// Handles the <see cref="E:SelectedUsersGroupsAndGlobalsListBox_MouseDoubleClick" /> event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        protected virtual void SelectedUsersGroupsAndGlobalsListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The same item-hit check applies here, so a double-click on empty space in the
                // selected list removes nothing.
                if (this.selectedUsersGroupsAndGlobalsListBox != null && this.selectedUsersGroupsAndGlobalsListBox.IsListBoxItemClicked(e.OriginalSource as DependencyObject))
                {
                    // Executes DeselectUser with all highlighted entries. For example, with two
                    // selected entries highlighted, both are passed, and the selected list box is
                    // the target.
                    ExtendedUserSelectionCommands.DeselectUser.Execute(this.selectedUsersGroupsAndGlobalsListBox.SelectedItems, this.selectedUsersGroupsAndGlobalsListBox);
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while handling double click event on list box item: ", ex);
            }
        }

        /// <summary>
        /// Handles the <see cref="E:UsersGroupsAndGlobalsTabControl_SelectionChanged" /> event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void UsersGroupsAndGlobalsTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.usersGroupsAndGlobalsTabControl != null)
                {
                    // Matches the selected tab by reference against the tab items from the
                    // template. With no tab selected, SelectedItem is null and would match the
                    // first tab field that is also null.
                    if (this.usersGroupsAndGlobalsTabControl.SelectedItem == this.usersTabItem)
                    {
                        this.SelectedTabListBox = this.userListBox;
                    }
                    else if (this.usersGroupsAndGlobalsTabControl.SelectedItem == this.groupsTabItem)
                    {
                        this.SelectedTabListBox = this.groupListBox;
                    }
                    else if (this.usersGroupsAndGlobalsTabControl.SelectedItem == this.globalsTabItem)
                    {
                        this.SelectedTabListBox = this.globalListBox;
                    }
                    else
                    {
                        // A tab not bound to a field, such as one added to the template, sets
                        // null, so consumers of SelectedTabListBox must handle a null list box.
                        this.SelectedTabListBox = null;
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while handling selection changed event of tab in extended user selection control: ", ex);
            }
        }

        /// <summary>
        /// Sends the event message of property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // The event is raised only when someone has subscribed. Subscribers run synchronously
            // on the thread that changed the property, which for tab changes is the UI thread.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
