/*
 * Extends MultiSelectDragListView into a WPF list view whose GridView columns (SfgColumn) can be
 * sorted, grouped, filtered, hidden, reordered and extended by a dynamic column provider, while
 * the current sort, group and filter state is mirrored in an SfgData object. Items arrive through
 * the Source property. Its callback resets or keeps sorting, filtering and grouping according to
 * the Reset*OnSourceChange flags, assigns ItemsSource and replays column options that were
 * requested before any source existed. Header clicks, the header and list context menus and filter
 * input all lead to ApplyColumnOptionInternal, Sort or the Begin* methods, which also write the
 * state into SfgData. Changes to SfgData, Comparer or the column collection come back through
 * ApplySfgData. Begin* requests are batched: BeginRefresh ORs flags under a lock, and a background
 * task waits until 110 ms pass with no new request before it runs the InternalApply* methods on
 * the UI thread.
 */
using Obsalin.NETClient.Common.Collections;
using Obsalin.NETClient.Common.Controls.Settings;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Settings;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Controls.Common.Comparer;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.GroupDescriptions;
using Obsalin.NETClient.Controls.Common.Interfaces;
using Obsalin.NETClient.Controls.CustomListView.ColumnHeaders;
using Obsalin.NETClient.Controls.CustomListView.Filter;
using Obsalin.NETClient.Controls.CustomListView.Helpers;
using Obsalin.NETClient.Controls.CustomListView.Interfaces;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;
using Obsalin.NETClient.Controls.CustomListView.View;
using Obsalin.NETClient.Controls.CustomListView.ViewModes;
using Obsalin.NETClient.Controls.Settings;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.StaticData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using ViewMode = Obsalin.NETClient.Controls.CustomListView.ViewModes.ViewMode;

namespace Obsalin.NETClient.Controls.CustomListView
{
    /// <summary>
    /// GetInnnerElementReferences looks these parts up in two places. PART_ScrollViewer is searched
    /// in the list view's own template. The progress bar and the header scroll viewer are searched
    /// inside that scroll viewer's template, so a replacement template must nest them the same way.
    /// </summary>
    [TemplatePart(Name = "PART_ProgressBar", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_ScrollViewer", Type = typeof(ScrollViewer))]
    [TemplatePart(Name = "PART_ListViewHeaderScrollViewer", Type = typeof(ScrollViewer))]
    public class SfgListView : MultiSelectDragListView
    {
        #region Public dependency properties
        /// <summary>
        /// SetSortDirectionTemplateForColumn swaps these three header templates by a column's sort
        /// direction. Initialize loads any that are still null from SfgListViewDataTemplates.xaml.
        /// </summary>
        public static readonly DependencyProperty AscendingSortedColumnHeaderTemplateProperty;
        public static readonly DependencyProperty DescendingSortedColumnHeaderTemplateProperty;
        public static readonly DependencyProperty UnsortedColumnHeaderTemplateProperty;
        #endregion

        #region Public static dependency properties
        /// <summary>
        /// Source is the input property, not ItemsSource. Its callback resets or re-applies view
        /// state and replays queued column options before it assigns ItemsSource.
        /// </summary>
        public static readonly DependencyProperty SourceProperty;
        /// <summary>
        /// When a comparer is set, Sort and ApplySfgData drive sorting through
        /// ListCollectionView.CustomSort. When it is null, Sort falls back to a single
        /// SortDescription on the default view.
        /// </summary>
        public static readonly DependencyProperty ComparerProperty;
        /// <summary>
        /// InternalApplyFilter hands this object the column filters and installs its FilterMethod
        /// as the view's Filter. While it is null, column filter input is recorded but never
        /// filters the items.
        /// </summary>
        public static readonly DependencyProperty CustomFilterProperty;
        /// <summary>
        /// Only read when the column selection window is created, which receives it.
        /// </summary>
        public static readonly DependencyProperty BusinessLayerProperty;
        /// <summary>
        /// Passed to every group description built by GetGroupDescriptionFor. If it also implements
        /// IGroupNameConverter, grouping by a column first writes that column's property and name
        /// into it.
        /// </summary>
        public static readonly DependencyProperty GroupNamesConverterProperty;
        public static readonly DependencyProperty IsProgressBarShownProperty;
        /// <summary>
        /// GetGridView falls back to the first GridView among these views when View itself is not a
        /// GridView. The view mode submenu of the list context menu is built from this collection.
        /// </summary>
        public static readonly DependencyProperty ViewModesProperty;
        /// <summary>
        /// Registered with ViewModes_PropertyValueChanged as its callback, which applies the
        /// selected mode to the list.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty;

        /// <summary>
        /// Attached property read from the selected ViewMode. When true, the list's
        /// AlternationCount is forced to 0 while that mode is active.
        /// </summary>
        public static readonly DependencyProperty DisableAlternationProperty;
        /// <summary>
        /// Its callback moves the ColumnsChanged subscription from the old provider to the new one
        /// and then synchronizes the dynamic columns.
        /// </summary>
        public static readonly DependencyProperty ColumnProviderProperty;
        /// <summary>
        /// All three reset flags default to true. Setting one to false keeps that aspect (sorting,
        /// filtering or grouping) across Source changes and re-applies it to the new source.
        /// </summary>
        public static readonly DependencyProperty ResetSortingOnSourceChangeProperty;
        public static readonly DependencyProperty ResetFilteringOnSourceChangeProperty;
        public static readonly DependencyProperty ResetGroupingOnSourceChangeProperty;
        /// <summary>
        /// Both offsets bind two-way by default. The scroll viewer pushes its offsets into them,
        /// and outside writes scroll the viewer.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollOffsetProperty;
        public static readonly DependencyProperty VerticalScrollOffsetProperty;
        /// <summary>
        /// Two-way by default, so a bound SfgData created by the control itself (in Sort, grouping
        /// or filter input) flows back to the binding source.
        /// </summary>
        public static readonly DependencyProperty SfgDataProperty;
        #endregion

        #region Public constant fields
        /// <summary>
        /// ContextMenu items are identified by these tags in InitializeContextMenu and
        /// GetContextMenuItem. A supplied ContextMenu must tag its top-level sorting, grouping and
        /// view mode items with exactly these strings for their submenus to be filled.
        /// </summary>
        public const string SORTINGMENUITEM_TAG = @"SortingMenuItem";
        public const string GROUPINGMENUITEM_TAG = @"GroupingMenuItem";
        public const string VIEWMODESMENUITEM_TAG = @"ViewModesMenuItem";
        #endregion

        #region Protected constant fields
        /// <summary>
        /// Registered in the NameScope of each header options menu so
        /// ColumnHeaderOptionsContextMenu_Opened can find the two sort items by name.
        /// </summary>
        protected const string ASCENDING_SORT_DIRCTION_MENUITEM_NAME = @"PART_AscendingSortDirectionMItem";
        protected const string DESCENDING_SORT_DIRECTION_MENUITEM_NAME = @"PART_DescendingSortDirectionMItem";
        #endregion

        #region Public enums
        /// <summary>
        /// Actions a column header menu or click can request. DisableSorting is used by header
        /// clicks and the sorting submenu but gets no header menu item. None is not handled by
        /// ApplyColumnOptionInternal and does nothing there.
        /// </summary>
        public enum ColumnOptions
        {
            AscendingColumnSort,
            DescendingColumnSort,
            DisableSorting,
            GroupingByThisColumn,
            DeactivateGrouping,
            RemoveColumn,
            FitColumnSize,
            ColumnSelection,
            None
        }
        #endregion

        #region Protected enums
        /// <summary>
        /// Bit values that BeginRefresh ORs together. For example, Sorting then Filtering leaves 3,
        /// and one refresh pass then runs both steps.
        /// </summary>
        [Flags]
        protected enum RefreshFlags
        {
            None = 0,
            Sorting = 1,
            Filtering = 2,
            Grouping = 4
        }
        #endregion

        #region Private object fields
        /// <summary>
        /// Columns currently added from ColumnProvider. UpdateDynamicColumns compares this list
        /// with the provider's columns to find what to add or remove.
        /// </summary>
        private readonly List<GridViewColumn> _dynamicColumns = new List<GridViewColumn>();
        #endregion

        #region Protected object fields
        /// <summary>
        /// Guards _refreshFlags, _newGroupDescription and _refreshTask, which BeginRefresh (UI
        /// thread) and InternalAsyncRefresh (thread pool) both touch.
        /// </summary>
        protected object locker = new object();
        #endregion

        #region Static constructor
        /// <summary>
        /// Overriding DefaultStyleKey makes WPF look up a style keyed by SfgListView instead of
        /// inheriting the base list view's style. The dependency properties are registered here in
        /// a fixed order so the static readonly fields are set before any instance exists.
        /// </summary>
        static SfgListView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SfgListView), new FrameworkPropertyMetadata(typeof(SfgListView)));

            AscendingSortedColumnHeaderTemplateProperty = DependencyProperty.Register(
                "AscendingSortedColumnHeaderTemplate", typeof(DataTemplate), typeof(SfgListView),
                new FrameworkPropertyMetadata(null));

            DescendingSortedColumnHeaderTemplateProperty = DependencyProperty.Register(
                "DescendingSortedColumnHeaderTemplate", typeof(DataTemplate), typeof(SfgListView),
                new FrameworkPropertyMetadata(null));

            UnsortedColumnHeaderTemplateProperty = DependencyProperty.Register("UnsortedColumnHeaderTemplate",
                typeof(DataTemplate), typeof(SfgListView),
                new FrameworkPropertyMetadata(null));

            // Source_PropertyValueChanged runs on every change, including assignment of null.
            SourceProperty = DependencyProperty.Register("Source", typeof(IEnumerable), typeof(SfgListView),
                new FrameworkPropertyMetadata(null, Source_PropertyValueChanged));

            // OnComparerChanged re-applies SfgData so the new comparer receives the stored sort
            // directions.
            ComparerProperty = DependencyProperty.Register("Comparer", typeof(ListViewItemsCustomComparer),
                typeof(SfgListView), new FrameworkPropertyMetadata(null, OnComparerChanged));

            CustomFilterProperty = DependencyProperty.Register("CustomFilter", typeof(IListViewItemsCustomFilter),
                typeof(SfgListView), new FrameworkPropertyMetadata(null));

            BusinessLayerProperty = DependencyProperty.Register("BusinessLayer", typeof(IBusinessLayer), typeof(SfgListView),
                new FrameworkPropertyMetadata(null));

            GroupNamesConverterProperty = DependencyProperty.Register("GroupNamesConverter", typeof(IValueConverter),
                typeof(SfgListView), new FrameworkPropertyMetadata(null));

            IsProgressBarShownProperty = DependencyProperty.Register("IsProgressBarShown", typeof(bool), typeof(SfgListView),
                new FrameworkPropertyMetadata(false, IsProgressBarShown_PropertyValueChanged));

            // This constructor overload takes only a changed callback, so the default ViewMode is
            // null.
            ViewModeProperty = DependencyProperty.Register(
                "ViewMode", typeof(ViewMode), typeof(SfgListView),
                new FrameworkPropertyMetadata(ViewModes_PropertyValueChanged));

            ViewModesProperty = DependencyProperty.Register(
                "ViewModes", typeof(Collection<ViewMode>), typeof(SfgListView),
                new FrameworkPropertyMetadata(null));

            // Plain PropertyMetadata without a callback. Changing a reset flag only takes effect
            // at the next Source change.
            ResetSortingOnSourceChangeProperty = DependencyProperty.Register(
                "ResetSortingOnSourceChange",
                typeof(bool), typeof(SfgListView),
                new PropertyMetadata(true));

            ResetFilteringOnSourceChangeProperty = DependencyProperty.Register(
                "ResetFilteringOnSourceChange",
                typeof(bool), typeof(SfgListView),
                new PropertyMetadata(true));

            ResetGroupingOnSourceChangeProperty = DependencyProperty.Register(
                "ResetGroupingOnSourceChange",
                typeof(bool), typeof(SfgListView),
                new PropertyMetadata(true));

            // ColumnProvider_PropertyValueChanged swaps the event subscription and refreshes the
            // dynamic columns.
            ColumnProviderProperty = DependencyProperty.Register(
                "ColumnProvider",
                typeof(IDynamicColumnProvider), typeof(SfgListView),
                new PropertyMetadata(null, ColumnProvider_PropertyValueChanged));

            // HorizontalScrollOffsetChanged waits for a layout pass before it scrolls, because the
            // scroll viewer may not exist yet when a binding first delivers the value.
            HorizontalScrollOffsetProperty = DependencyProperty.Register(
                "HorizontalScrollOffset",
                typeof(double), typeof(SfgListView),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, HorizontalScrollOffsetChanged));

            VerticalScrollOffsetProperty = DependencyProperty.Register(
                "VerticalScrollOffset",
                typeof(double), typeof(SfgListView),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, VerticalScrollOffsetChanged));

            // OnSfgDataChanged moves the PropertyChanged subscription to the new object and
            // applies it.
            SfgDataProperty = DependencyProperty.Register(
                "SfgData",
                typeof(SfgData), typeof(SfgListView),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSfgDataChanged));

            // Registered as attached with SfgListView as owner, but the Get/Set accessors below
            // take a ViewMode, so it is meant to be set on view mode objects.
            DisableAlternationProperty = DependencyProperty.RegisterAttached(
                "DisableAlternation",
                typeof(bool), typeof(SfgListView),
                new FrameworkPropertyMetadata(false)
            );
        }
        #endregion

        #region Public constructors
        /// <summary>
        /// The column dictionaries and the pending option list are created per instance. Loaded and
        /// Unloaded attach and detach the ContextMenu.Opened handler, so it is only active while
        /// the control is in the tree.
        /// </summary>
        public SfgListView()
        {
            _optionsAppliedBeforeItemsSourceIsLoaded = new List<Tuple<ColumnOptions, SfgColumn>>();
            _visibleListViewClmnsDictionary = new Dictionary<string, GridViewColumn>();
            _hiddenListViewClmnsDictionary = new Dictionary<string, GridViewColumn>();

            Loaded += SfgListView_Loaded;
            Unloaded += SfgListView_Unloaded;
        }
        #endregion

        #region Private object fields
        /// <summary>
        /// Last description passed to BeginGrouping. Reset clears it when grouping is reset, and so
        /// does RemoveItemsGrouping. When ResetGroupingOnSourceChange is false,
        /// Source_PropertyValueChanged re-applies it to a new source.
        /// </summary>
        private GroupDescription _currentListViewItemsGroupDescription;
        /// <summary>
        /// Visible columns keyed by ColumnName. Initialize replaces the whole dictionary from the
        /// grid, so it is not readonly. SetColumns, RemoveColumn and UpdateDynamicColumns also keep
        /// it in step.
        /// </summary>
        private Dictionary<string, GridViewColumn> _visibleListViewClmnsDictionary;
        /// <summary>
        /// Hidden columns keyed by ColumnName. They are not in the GridView but are still offered
        /// by GetListViewSettings and SetListViewSettings.
        /// </summary>
        private readonly Dictionary<string, GridViewColumn> _hiddenListViewClmnsDictionary;
        /// <summary>
        /// Options requested through ApplyColumnOption before any Source was set. They are replayed
        /// in order when the first non-null Source arrives and discarded otherwise.
        /// </summary>
        private readonly List<Tuple<ColumnOptions, SfgColumn>> _optionsAppliedBeforeItemsSourceIsLoaded;
        #endregion

        #region Public events definitions
        /// <summary>
        /// Raised by RemoveColumn after a column has left the GridView, with empty EventArgs.
        /// </summary>
        public event EventHandler<EventArgs> ColumnRemoved;
        #endregion

        #region Public object properties
        public DataTemplate AscendingSortedColumnHeaderTemplate
        {
            get { return (DataTemplate)GetValue(AscendingSortedColumnHeaderTemplateProperty); }
            set { SetValue(AscendingSortedColumnHeaderTemplateProperty, value); }
        }

        /// <summary>
        /// The provider which creates dynamic columns.
        /// </summary>
        public IDynamicColumnProvider ColumnProvider
        {
            get { return (IDynamicColumnProvider)GetValue(ColumnProviderProperty); }

            set { SetValue(ColumnProviderProperty, value); }
        }

        public DataTemplate DescendingSortedColumnHeaderTemplate
        {
            get { return (DataTemplate)GetValue(DescendingSortedColumnHeaderTemplateProperty); }
            set { SetValue(DescendingSortedColumnHeaderTemplateProperty, value); }
        }

        public DataTemplate UnsortedColumnHeaderTemplate
        {
            get { return (DataTemplate)GetValue(UnsortedColumnHeaderTemplateProperty); }
            set { SetValue(UnsortedColumnHeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Assigning runs OnSfgDataChanged, which re-subscribes and re-applies sorting, grouping
        /// and filtering from the new object.
        /// </summary>
        public SfgData SfgData
        {
            get { return (SfgData)GetValue(SfgDataProperty); }

            set
            {
                SetValue(SfgDataProperty, value);
            }
        }
        #endregion

        #region Public dependency property wrappers
        /// <summary>
        /// Setting Source, not ItemsSource, runs the reset and replay logic in
        /// Source_PropertyValueChanged.
        /// </summary>
        public IEnumerable Source
        {
            get { return (IEnumerable)GetValue(SourceProperty); }
            set
            {
                SetValue(SourceProperty, value);
            }
        }

        /// <summary>
        /// Its callback shows or hides the progress bar part. Before the template is applied this
        /// does nothing visible, and Initialize shows the bar later if the value is still true.
        /// </summary>
        public bool IsProgressBarShown
        {
            get { return (bool)GetValue(IsProgressBarShownProperty); }
            set { SetValue(IsProgressBarShownProperty, value); }
        }

        public ListViewItemsCustomComparer Comparer
        {
            get { return (ListViewItemsCustomComparer)GetValue(ComparerProperty); }
            set { SetValue(ComparerProperty, value); }
        }

        public IListViewItemsCustomFilter CustomFilter
        {
            get { return (IListViewItemsCustomFilter)GetValue(CustomFilterProperty); }
            set { SetValue(CustomFilterProperty, value); }
        }

        public IValueConverter GroupNamesConverter
        {
            get { return (IValueConverter)GetValue(GroupNamesConverterProperty); }
            set { SetValue(GroupNamesConverterProperty, value); }
        }

        public IBusinessLayer BusinessLayer
        {
            get { return (IBusinessLayer)GetValue(BusinessLayerProperty); }
            set { SetValue(BusinessLayerProperty, value); }
        }

        public ViewMode ViewMode
        {
            get { return (ViewMode)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }

        public Collection<ViewMode> ViewModes
        {
            get { return (Collection<ViewMode>)GetValue(ViewModesProperty); }
            set { SetValue(ViewModesProperty, value); }
        }
        #endregion

        #region Public object properties (Read-only)
        /// <summary>
        /// Dictionary.Values is a live view, so enumerating later reflects subsequent SetColumns
        /// and RemoveColumn calls.
        /// </summary>
        public IEnumerable<GridViewColumn> HiddenColumns
        {
            get { return _hiddenListViewClmnsDictionary.Values; }
        }

        /// <summary>
        /// Gets all columns of listview, which are also visible.
        /// </summary>
        public IEnumerable<SfgColumn> VisibleColumns
        {
            // Read from the GridView, not from the visible dictionary. Each access builds a new
            // list of SfgColumns in display order.
            get { return GetColumns(); }
        }
        #endregion

        #region Public reset options
        public bool ResetSortingOnSourceChange
        {
            get { return (bool)GetValue(ResetSortingOnSourceChangeProperty); }
            set { SetValue(ResetSortingOnSourceChangeProperty, value); }
        }

        public bool ResetFilteringOnSourceChange
        {
            get { return (bool)GetValue(ResetFilteringOnSourceChangeProperty); }
            set { SetValue(ResetFilteringOnSourceChangeProperty, value); }
        }

        public bool ResetGroupingOnSourceChange
        {
            get { return (bool)GetValue(ResetGroupingOnSourceChangeProperty); }
            set { SetValue(ResetGroupingOnSourceChangeProperty, value); }
        }
        #endregion

        #region Protected object properties (Read-only)    
        /// <summary>
        /// Builds a brand new menu on every access, so each header that receives it through
        /// PrepareColumn or SetColumnsOptionContextMenu gets its own instance and its own name
        /// scope.
        /// </summary>
        protected virtual ContextMenu ColumnHeaderOptionsCMenu
        {
            get
            {
                ContextMenu result = new ContextMenu();
                // A NameScope is needed for the menu's FindName calls: the menu is not part of a
                // template or XAML name scope, so registered names would otherwise not be found.
                NameScope nameScope = new NameScope();

                result.SetValue(NameScope.NameScopeProperty, nameScope);

                // DisableSorting and None are not offered here. Removing a sort through this menu
                // happens by choosing a direction again or by header clicks.
                List<ColumnOptions> toAdd = new List<ColumnOptions>
                {
                    ColumnOptions.AscendingColumnSort,
                    ColumnOptions.DescendingColumnSort,
                    ColumnOptions.GroupingByThisColumn,
                    ColumnOptions.DeactivateGrouping,
                    ColumnOptions.RemoveColumn,
                    ColumnOptions.FitColumnSize,
                    ColumnOptions.ColumnSelection
                };

                foreach (ColumnOptions option in toAdd)
                {
                    MenuItem mItem = new MenuItem();
                    mItem.Padding = new Thickness(3);

                    mItem.Click -= ColumnOptionMenuItem_Click;
                    mItem.Click += ColumnOptionMenuItem_Click;

                    Image mItemIcon = null;

                    // Grouping, sorting and column selection items get an icon.
                    // DeactivateGrouping, RemoveColumn and FitColumnSize have text only.
                    switch (option)
                    {
                        case ColumnOptions.AscendingColumnSort:
                            {
                                mItem.Name = ASCENDING_SORT_DIRCTION_MENUITEM_NAME;
                                mItem.Header = Messages.SortAscending;
                                mItem.Tag = ColumnOptions.AscendingColumnSort;

                                mItemIcon = new Image();
                                mItemIcon.Source = Images.AToZ16;

                                // Only the two sort direction items are registered by name,
                                // because only they need to be found again to set their check
                                // marks.
                                result.RegisterName(ASCENDING_SORT_DIRCTION_MENUITEM_NAME, mItem);
                                break;
                            }
                        case ColumnOptions.DescendingColumnSort:
                            {
                                mItem.Name = DESCENDING_SORT_DIRECTION_MENUITEM_NAME;
                                mItem.Header = Messages.SortDescending;
                                mItem.Tag = ColumnOptions.DescendingColumnSort;

                                mItemIcon = new Image();
                                mItemIcon.Source = Images.ZToA16;

                                result.RegisterName(DESCENDING_SORT_DIRECTION_MENUITEM_NAME, mItem);
                                break;
                            }
                        case ColumnOptions.GroupingByThisColumn:
                            {
                                mItem.Header = Messages.GroupingByThisField;
                                mItem.Tag = ColumnOptions.GroupingByThisColumn;

                                mItemIcon = new Image();
                                mItemIcon.Source = Images.Grouping16;
                                break;
                            }
                        case ColumnOptions.DeactivateGrouping:
                            {
                                mItem.Header = Messages.RemoveGrouping;
                                mItem.Tag = ColumnOptions.DeactivateGrouping;
                                break;
                            }
                        case ColumnOptions.RemoveColumn:
                            {
                                mItem.Header = Messages.RemoveThisColumn;
                                mItem.Tag = ColumnOptions.RemoveColumn;
                                break;
                            }
                        case ColumnOptions.FitColumnSize:
                            {
                                mItem.Header = Messages.AdjustSize;
                                mItem.Tag = ColumnOptions.FitColumnSize;
                                break;
                            }
                        case ColumnOptions.ColumnSelection:
                            {
                                mItem.Header = Messages.ColumnSelection;
                                mItem.Tag = ColumnOptions.ColumnSelection;

                                mItemIcon = new Image();
                                mItemIcon.Source = Images.Fieldselection16;
                                break;
                            }
                    }

                    if (mItemIcon != null)
                    {
                        mItem.Icon = mItemIcon;
                    }

                    result.Items.Add(mItem);
                }

                // When the menu opens, ColumnHeaderOptionsContextMenu_Opened sets the sort check
                // marks from selectedColumn, which the right mouse button down on a header has
                // just set.
                result.Opened -= ColumnHeaderOptionsContextMenu_Opened;
                result.Opened += ColumnHeaderOptionsContextMenu_Opened;

                return result;
            }
        }

        /// <summary>
        /// Builds a new collection on every access from the SfgColumns currently in the GridView
        /// that have a non-null ColumnFilter. Hidden columns therefore contribute no filter. Errors
        /// are logged and whatever was collected so far is returned.
        /// </summary>
        protected ObservableCollection<IListViewClmnValuesFilter> ColumnFilters
        {
            get
            {
                ObservableCollection<IListViewClmnValuesFilter> result = new ObservableCollection<IListViewClmnValuesFilter>();

                try
                {
                    GridView gridView = GetGridView();
                    bool isGridViewLoaded = gridView != null && gridView.Columns != null;

                    if (isGridViewLoaded)
                    {
                        foreach (GridViewColumn column in gridView.Columns)
                        {
                            if (column is SfgColumn)
                            {
                                SfgColumn sfgColumn = column as SfgColumn;

                                if (sfgColumn.ColumnFilter != null)
                                {
                                    result.Add(sfgColumn.ColumnFilter);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.LogError("Loading filter conditions failed.", ex);
                }

                return result;
            }
        }

        /// <summary>
        /// Written by ListViewScrollViewer_ScrollChanged. When set from outside, the scroll viewer
        /// is moved after its next layout pass.
        /// </summary>
        public double HorizontalScrollOffset
        {
            get
            {
                return (double)GetValue(HorizontalScrollOffsetProperty);
            }

            set
            {
                SetValue(HorizontalScrollOffsetProperty, value);
            }
        }

        /// <summary>
        /// Unlike the horizontal offset, outside writes are applied to the scroll viewer
        /// immediately.
        /// </summary>
        public double VerticalScrollOffset
        {
            get
            {
                return (double)GetValue(VerticalScrollOffsetProperty);
            }

            set
            {
                SetValue(VerticalScrollOffsetProperty, value);
            }
        }
        #endregion

        #region Private static callbacks
        #region ScrollOffsetProperty
        /// <summary>
        /// Mirrors an outside HorizontalScrollOffset write into the scroll viewer, but only after
        /// the next LayoutUpdated, so the offset is applied once the content has been measured.
        /// </summary>
        private static void HorizontalScrollOffsetChanged(DependencyObject dpObject, DependencyPropertyChangedEventArgs e)
        {
            var control = dpObject as SfgListView;

            // InEvent means the change came from ListViewScrollViewer_ScrollChanged copying the
            // viewer's own offset; applying it back would only echo the same scroll.
            if (control != null && control._scrollEventState != DependencyPropertyEventState.InEvent)
            {
                // Delay the updating of the scroll offsets, because the control could be not loaded yet.
                control.UpdateScrollViewerLayout().ContinueWith(t =>
                {
                    // The continuation can run off the UI thread, so the scroll call is marshalled
                    // back through the dispatcher.
                    control.Dispatcher.Invoke(() =>
                    {
                        // Disabled makes ListViewScrollViewer_ScrollChanged return early for any
                        // scroll event raised during this call. The previous state is restored in
                        // finally even if scrolling throws.
                        var lastState = control._scrollEventState;
                        control._scrollEventState = DependencyPropertyEventState.Disabled;

                        try
                        {
                            if (control.listViewScrollViewer != null)
                            {
                                // e.NewValue was captured when the change occurred, so each
                                // pending continuation applies the value of the change that
                                // scheduled it, in scheduling order.
                                control.listViewScrollViewer.ScrollToHorizontalOffset((double)e.NewValue);
                            }
                        }
                        finally
                        {
                            control._scrollEventState = lastState;
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Returns a task that completes on the next LayoutUpdated of the scroll viewer, or of the
        /// control itself when the part has not been found yet. The handler detaches itself before
        /// SetResult, so the task is completed once only. If no layout pass ever happens, the task
        /// never completes.
        /// </summary>
        private Task UpdateScrollViewerLayout()
        {
            var tcs = new TaskCompletionSource<object>();
            EventHandler handler = null;
            // The target is chosen when the method is called; a scroll viewer found later does not
            // change which element is being watched.
            UIElement target = listViewScrollViewer ?? (UIElement)this;

            handler = (sender, args) =>
            {
                target.LayoutUpdated -= handler;

                tcs.SetResult(null);
            };

            target.LayoutUpdated += handler;

            return tcs.Task;
        }

        /// <summary>
        /// Same echo and feedback protection as the horizontal callback, but the offset is applied
        /// at once. Before the template is applied, listViewScrollViewer is null and the value is
        /// only stored.
        /// </summary>
        private static void VerticalScrollOffsetChanged(DependencyObject dpObject, DependencyPropertyChangedEventArgs e)
        {
            if (dpObject is SfgListView control && control._scrollEventState != DependencyPropertyEventState.InEvent)
            {
                var lastState = control._scrollEventState;
                control._scrollEventState = DependencyPropertyEventState.Disabled;

                try
                {
                    control.listViewScrollViewer?.ScrollToVerticalOffset((double)e.NewValue);
                }
                finally
                {
                    control._scrollEventState = lastState;
                }
            }
        }
        #endregion

        /// <summary>
        /// Exceptions from applying the new data are logged rather than thrown back into the
        /// property system.
        /// </summary>
        private static void OnSfgDataChanged(DependencyObject dpObject, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (dpObject is SfgListView control)
                {
                    control.ApplySfgData(e.OldValue as SfgData, e.NewValue as SfgData);
                }
            }
            catch (Exception ex)
            {
                dpObject.LogError($"An exception was thrown while the sfg data was changed.", ex);
            }
        }
        #endregion

        #region Sorting and grouping switches
        /// <summary>
        /// Bound to IsEnabled of the column items in the list context menu's sorting submenu.
        /// Header clicks and the header options menu do not read it.
        /// </summary>
        public static readonly DependencyProperty IsSortingEnabledProperty =
            DependencyProperty.Register("IsSortingEnabled", typeof(bool), typeof(SfgListView), new PropertyMetadata(true));

        /// <summary>
        /// Bound to IsEnabled of the column items in the grouping submenu. Like IsSortingEnabled it
        /// does not affect the header options menu.
        /// </summary>
        public static readonly DependencyProperty IsGroupingEnabledProperty =
            DependencyProperty.Register("IsGroupingEnabled", typeof(bool), typeof(SfgListView), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets whether the sorting entries of the context menu can be used.
        /// </summary>
        public bool IsSortingEnabled
        {
            get { return (bool)GetValue(IsSortingEnabledProperty); }
            set { SetValue(IsSortingEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the grouping entries of the context menu can be used.
        /// </summary>
        public bool IsGroupingEnabled
        {
            get { return (bool)GetValue(IsGroupingEnabledProperty); }
            set { SetValue(IsGroupingEnabledProperty, value); }
        }
        #endregion

        #region Public object methods

        /// <summary>
        /// Called with both values of an SfgData change. It unsubscribes from the old object,
        /// subscribes to the new one and applies the new one completely. A null new value detaches
        /// without changing the list.
        /// </summary>
        protected virtual void ApplySfgData(SfgData oldData, SfgData newData)
        {
            if (oldData != null)
            {
                oldData.PropertyChanged -= SfgData_PropertyChanged;
            }

            if (newData != null)
            {
                // Removing before adding keeps at most one subscription even if the same object
                // ends up here more than once.
                newData.PropertyChanged -= SfgData_PropertyChanged;
                newData.PropertyChanged += SfgData_PropertyChanged;
            }

            ApplySfgData(newData);
        }

        /// <summary>
        /// Pushes SfgData into the list. A null property applies sorting, grouping and filtering. A
        /// property name applies only the matching section, as raised by SfgData_PropertyChanged.
        /// Null data changes nothing, so the current view state stays as it is.
        /// </summary>
        protected virtual void ApplySfgData(SfgData data, string property = null)
        {
            if (data != null)
            {
                var columns = GetColumns();
                // The lookup is keyed by ObjectPropertyName. Several columns may share a name, and
                // a name without a column yields an empty sequence instead of throwing.
                var columnLookup = columns.ToLookup(c => c.ObjectPropertyName);

                // Sorting from data needs a Comparer; without one the stored SortDirections are
                // ignored here.
                if (property == null || property == nameof(data.SortDirections))
                {
                    if (Comparer != null)
                    {
                        // The comparer and all column header templates are cleared first, so
                        // directions missing from the data end up unsorted.
                        Comparer.ClearSort();

                        foreach (var column in columns)
                        {
                            SetSortDirectionTemplateForColumn(column, SortDirection.None);
                        }

                        // Entries are added to the comparer in list order. Each matching column
                        // also gets its header template, but its SortDirection property is not
                        // changed here.
                        foreach (var sortDirection in data.SortDirections)
                        {
                            Comparer.AddSortBy(sortDirection.ColumnName, GetListSortDirectionFrom(sortDirection.SortDirection));
                            foreach (var column in columnLookup[sortDirection.ColumnName])
                            {
                                SetSortDirectionTemplateForColumn(column, sortDirection.SortDirection);
                            }
                        }

                        // The comparer is only handed to the view by the debounced refresh, not
                        // immediately.
                        BeginSorting();
                    }
                }

                if (property == null || property == nameof(data.GroupInfos))
                {
                    // Existing grouping is removed at once, even when GroupInfos is empty, so
                    // empty data leaves the list ungrouped.
                    RemoveItemsGrouping();

                    // Both loops break after one pass, so only the first GroupInfos entry is used.
                    // If that entry names no visible column, the list stays ungrouped.
                    foreach (var group in data.GroupInfos)
                    {
                        foreach (var column in columnLookup[group.ColumnName])
                        {
                            var description = GetGroupDescriptionFor(column);
                            BeginGrouping(description);
                            break;
                        }

                        break;
                    }
                }

                // Filters are reconciled for every visible column, not just those named in
                // FilterInfos.
                if (property == null || property == nameof(data.FilterInfos))
                {
                    bool changed = false;

                    foreach (var column in columns)
                    {
                        // Matching is an ordinal comparison between the info's ColumnName and the
                        // column's ObjectPropertyName, and the first match wins.
                        var filter = data.FilterInfos.FirstOrDefault(fi => string.Equals(fi.ColumnName, column.ObjectPropertyName));

                        if (filter != null)
                        {
                            // The change results are ORed together, so one refresh covers all
                            // columns. For example, with three columns where only the second
                            // reports a change, changed ends true and BeginFiltering runs once.
                            changed |= column.ColumnFilter.SetFilterData(filter.FilterData);
                        }
                        else
                        {
                            // Columns without an entry get null filter data, which clears any
                            // filter they had.
                            changed |= column.ColumnFilter.SetFilterData(null);
                        }
                    }

                    if (changed)
                    {
                        BeginFiltering();
                    }
                }
            }
        }

        /// <summary>
        /// Re-applies the current SfgData property, not the sender, limited to the section named in
        /// the event. Null event args or a null name re-apply everything. Errors are logged.
        /// </summary>
        protected void SfgData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                ApplySfgData(SfgData, e?.PropertyName);
            }
            catch (Exception ex)
            {
                this.LogError($"An exception was thrown while applying the sfg data.", ex);
            }
        }

        /// <summary>
        /// Apply selected context menu options on a column.
        /// </summary>
        /// <param name="clmnOption">Option to apply.</param>
        /// <param name="column">Listview column on which the option is applied.</param>
        internal virtual void ApplyColumnOption(ColumnOptions clmnOption, SfgColumn column)
        {
            // The null check sits before the try, so a null column throws to the caller, while
            // every later failure is only logged.
            if (column == null)
            {
                throw new ArgumentNullException(nameof(column));
            }

            try
            {
                // _lastItemsSourceList is written only by Source_PropertyValueChanged. Options
                // requested before the first Source are therefore queued and replayed from there,
                // in the same order.
                if (_lastItemsSourceList == null)
                {
                    _optionsAppliedBeforeItemsSourceIsLoaded.Add(new Tuple<ColumnOptions, SfgColumn>(clmnOption, column));
                }
                else
                {
                    ApplyColumnOptionInternal(clmnOption, column);
                }
            }
            catch (Exception ex)
            {
                this.LogError("While applying a selected listview column option an error has occured.", ex);
            }
        }

        /// <summary>
        /// Carries out an option immediately, with no queueing. The list and header context menus,
        /// header clicks and the replay of queued options all come here.
        /// </summary>
        protected virtual void ApplyColumnOptionInternal(ColumnOptions clmnOption, SfgColumn column)
        {
            if (column == null)
            {
                throw new ArgumentNullException(nameof(column));
            }

            try
            {
                switch (clmnOption)
                {
                    //Change sorting direction of listview items based on given column
                    case ColumnOptions.AscendingColumnSort:
                    case ColumnOptions.DescendingColumnSort:
                    case ColumnOptions.DisableSorting:
                        {
                            // Options on a column with IsSortable false are ignored silently.
                            if (column.IsSortable)
                            {
                                SortDirection sortDirection = SortDirection.None;

                                if (clmnOption == ColumnOptions.AscendingColumnSort)
                                {
                                    sortDirection = SortDirection.Ascending;
                                }
                                else if (clmnOption == ColumnOptions.DescendingColumnSort)
                                {
                                    sortDirection = SortDirection.Descending;
                                }
                                else if (clmnOption == ColumnOptions.DisableSorting)
                                {
                                    sortDirection = SortDirection.None;
                                }

                                Sort(column, sortDirection);
                            }

                            break;
                        }
                    //Group listview items based on values of given column
                    case ColumnOptions.GroupingByThisColumn:
                        {
                            if (column.IsGroupable)
                            {
                                // Only a converter implementing IGroupNameConverter is told which
                                // column is grouped; other converters are used as they are.
                                if (GroupNamesConverter is IGroupNameConverter)
                                {
                                    SetColumnInfosInGroupNamesConverter(column);
                                }
                                
                                //Prepare options in contextmenu for grouping operations
                                UpdateContextMenu(updateGrouping: true, extraData: column);

                                // The view grouping is only queued here; the debounced refresh
                                // applies it on the UI thread.
                                var description = GetGroupDescriptionFor(column);
                                BeginGrouping(description);

                                // Assigning a new SfgData runs OnSfgDataChanged, which re-applies
                                // the new object at once, before this grouping is written into it.
                                if (SfgData == null)
                                {
                                    SfgData = new SfgData();
                                }

                                using (SfgData.DeferPropertyChanged())
                                {
                                    // Grouping in SfgData is replaced, not added: previous groups
                                    // are cleared and only this column's property name is stored.
                                    SfgData.ClearGrouping();
                                    SfgData.SetGrouping(column.ObjectPropertyName, true);
                                }
                            }

                            break;
                        }
                    //Do listview items grouping based on values of given column will be deactivated
                    case ColumnOptions.DeactivateGrouping:
                        {
                            // Removes whatever grouping is active, regardless of which column it
                            // was on, and clears it from SfgData when one exists.
                            if (column.IsGroupable)
                            {
                                RemoveItemsGrouping();
                                SfgData?.ClearGrouping();
                            }

                            break;
                        }
                    //Delete the selected column
                    case ColumnOptions.RemoveColumn:
                        {
                            // RemoveColumn refuses AlwaysVisible columns with a message box, and
                            // otherwise moves the column to the hidden set.
                            RemoveColumn(column);
                            break;
                        }
                    //Optimize width of selected column
                    case ColumnOptions.FitColumnSize:
                        {
                            // Resizes every column of the grid, not just the column the menu was
                            // opened on.
                            FitColumnSizes();
                            break;
                        }
                    //Show selection window to choose columns, which should be displayed in listview grid
                    case ColumnOptions.ColumnSelection:
                        {
                            //set settings
                            var settings = GetListViewSettings();
                            // The window receives a snapshot built by GetListViewSettings. That
                            // snapshot is null if building it failed.
                            SfgListViewColumnSelectionWindow selectionWindow = new SfgListViewColumnSelectionWindow() { BusinessLayer = BusinessLayer, Setting = settings };

                            // The owner is set before the modal ShowDialog so the dialog stays
                            // attached to the application window.
                            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(selectionWindow);

                            selectionWindow.ShowDialog();

                            // Only an explicit true result applies the chosen columns; cancelling
                            // leaves the grid unchanged. A Setting that is not an
                            // SfgListViewSetting becomes null, SetListViewSettings then throws,
                            // and the catch below logs it.
                            if (selectionWindow.DialogResult.HasValue)
                            {
                                if (selectionWindow.DialogResult.Value)
                                {
                                    //apply settings
                                    SetListViewSettings(selectionWindow.Setting as SfgListViewSetting);
                                }
                            }

                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                this.LogError("While applying a selected listview column option an error has occured.", ex);
            }
        }

        /// <summary>
        /// Show a progress bar in the listview.
        /// </summary>
        public virtual void ShowProgressBar()
        {
            // Does nothing until GetInnnerElementReferences has found the progress bar part.
            try
            {
                if (progressBar != null)
                {
                    progressBar.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                this.LogError("Showing progressbar in listview failed.", ex);
            }
        }

        /// <summary>
        /// Hides the progress bar in the listview.
        /// </summary>
        public virtual void HideProgressBar()
        {
            try
            {
                if (progressBar != null)
                {
                    // Hidden, not Collapsed, so the bar keeps its layout space while invisible.
                    progressBar.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                this.LogError("Hiding progressbar of listview failed.", ex);
            }
        }

        /// <summary>
        /// Set columns of listview with given ones.
        /// </summary>
        /// <param name="visibleColumns">Collection of all columns, which should be displayed in listview.</param>
        /// <param name="hiddenColumns">Collection of all columns, which should be hidden in listview.</param>
        public virtual void SetColumns(
            IEnumerable<GridViewColumn> visibleColumns,
            IEnumerable<GridViewColumn> hiddenColumns)
        {
            // Both arguments are checked before the try, so null throws to the caller. A column
            // that is not an SfgColumn makes the cast below throw, which is logged before any
            // state has changed.
            if (visibleColumns == null)
            {
                throw new ArgumentNullException(nameof(visibleColumns));
            }
            if (hiddenColumns == null)
            {
                throw new ArgumentNullException(nameof(hiddenColumns));
            }

            try
            {
                ICollectionView listViewItemsCollectionView = null;
                // The default view of ItemsSource is preferred, otherwise that of Items, so sort,
                // group and filter cleanup hits the same view the list displays.
                if (ItemsSource != null)
                {
                    listViewItemsCollectionView = CollectionViewSource.GetDefaultView(ItemsSource);
                }
                else if (Items != null)
                {
                    listViewItemsCollectionView = CollectionViewSource.GetDefaultView(Items);
                }

                if (listViewItemsCollectionView == null)
                {
                    // Without a view or a GridView the method returns before the dictionaries are
                    // cleared, leaving everything unchanged.
                    return;
                }

                GridView gridView = GetGridView();

                if (gridView == null)
                {
                    return;
                }

                // Visible columns come first, so for them the loop index i is also their target
                // position in the grid. Hidden columns follow and are only ever removed.
                List<Tuple<SfgColumn, bool>> columns = new List<Tuple<SfgColumn, bool>>();
                foreach (var col in visibleColumns)
                {
                    columns.Add(Tuple.Create((SfgColumn)col, true));
                }
                foreach (var col in hiddenColumns)
                {
                    columns.Add(Tuple.Create((SfgColumn)col, false));
                }

                // Both dictionaries are rebuilt from the arguments. If two columns share a
                // ColumnName, the later one wins.
                _visibleListViewClmnsDictionary.Clear();
                _hiddenListViewClmnsDictionary.Clear();

                var columnsInGridView = gridView.Columns;

                // All view changes in the loop cause a single refresh when the block ends.
                using (listViewItemsCollectionView.DeferRefresh())
                {
                    bool filterWasActive = false;

                    for (int i = 0; i < columns.Count; i++)
                    {
                        var col = columns[i];
                        var column = col.Item1;
                        var isVisible = col.Item2;

                        // The index is looked up again on each pass because earlier inserts, moves
                        // and removes shift positions. For grid [A,B,C] with visible [C,A] and
                        // hidden [B]: C moves from 2 to 0 giving [C,A,B], A already sits at 1, and
                        // B at 2 is removed, leaving [C,A].
                        int oldIndex = columnsInGridView.IndexOf(column);

                        bool isNew = oldIndex == -1;
                        bool exists = oldIndex >= 0;

                        if (isNew)
                        {
                            // New columns get their header handlers, options menu, header template
                            // and filter handlers even when they start out hidden.
                            PrepareColumn(column);
                        }

                        if (isVisible)
                        {
                            _visibleListViewClmnsDictionary[column.ColumnName] = column;
                        }
                        else
                        {
                            _hiddenListViewClmnsDictionary[column.ColumnName] = column;
                        }

                        if (!exists && isVisible)
                        {
                            columnsInGridView.Insert(i, column);

                            // A newly shown column is widened to its header's MinWidth when its
                            // current width is smaller.
                            if (column.Header is SfgColumnHeader && (column.Header as SfgColumnHeader).MinWidth > column.Width)
                            {
                                column.Width = (column.Header as SfgColumnHeader).MinWidth;
                            }
                        }
                        else if (exists && !isVisible)
                        {
                            columnsInGridView.RemoveAt(oldIndex);

                            //Remove sorting options if column to hide is active
                            if (column.SortDirection != 0)
                            {
                                // When the hidden column has a nonzero sort direction, every sort
                                // description of the view is cleared, not just this column's.
                                // CustomSort and the Comparer are not touched here.
                                listViewItemsCollectionView.SortDescriptions.Clear();
                                column.SortDirection = SortDirection.None;
                            }

                            //Remove grouping option if column to hide is active
                            if (listViewItemsCollectionView.GroupDescriptions.Count > 0)
                            {
                                // Only the first group description is checked, matching
                                // ApplySfgData and InternalApplyGrouping, which keep at most one.
                                GroupDescription currentListViewItemsGroupDescription = listViewItemsCollectionView.GroupDescriptions[0];

                                if (currentListViewItemsGroupDescription is PropertyGroupDescription)
                                {
                                    PropertyGroupDescription propertyGrpDesc = (PropertyGroupDescription)currentListViewItemsGroupDescription;

                                    if (propertyGrpDesc.PropertyName == column.ObjectPropertyName)
                                    {
                                        listViewItemsCollectionView.GroupDescriptions.Clear();
                                    }
                                }
                                else if (currentListViewItemsGroupDescription is SpecialPropertyGroupDescription)
                                {
                                    SpecialPropertyGroupDescription spGrpDesc = (SpecialPropertyGroupDescription)currentListViewItemsGroupDescription;

                                    // For special descriptions, the field name with a leading # is
                                    // compared against the column's property name.
                                    if ("#" + spGrpDesc.FieldName == column.ObjectPropertyName)
                                    {
                                        listViewItemsCollectionView.GroupDescriptions.Clear();
                                    }
                                }
                            }

                            //Remove column filter if it is active
                            if (column.ColumnFilter.IsFilterEnabled)
                            {
                                // A hidden column's filter is reset so hidden columns never filter
                                // the items. The refresh runs once after the loop.
                                column.ColumnFilter.Reset();
                                filterWasActive = true;
                            }
                        }
                        else if (exists && oldIndex != i)
                        {
                            columnsInGridView.Move(oldIndex, i);
                        }
                    }

                    if (filterWasActive)
                    {
                        BeginFiltering();
                    }
                }

                // Only the grouping and sorting submenus are rebuilt, since the set of columns may
                // have changed; view modes are left alone.
                InitializeContextMenu(false, true, true);
            }
            catch (Exception ex)
            {
                this.LogError("While setting columns of listview an error has occured.", ex);
            }
        }

        public virtual double GetScrollViewerVerticalOffset()
        {
            // Returns 0 before the template has been applied and the scroll viewer found.
            if (listViewScrollViewer != null)
            {
                return listViewScrollViewer.VerticalOffset;
            }

            return 0.0;
        }

        public virtual void SetScrollViewerVerticalOffset(double verticalOffset)
        {
            // Ignored until the scroll viewer part has been found.
            if (listViewScrollViewer != null)
            {
                listViewScrollViewer.ScrollToVerticalOffset(verticalOffset);
            }
        }

        /// <summary>
        /// Gets GridView instance of SfgListView depending on used view.
        /// </summary>
        /// <returns>GridView instance of SfgListView</returns>
        public virtual GridView GetGridView()
        {
            if (View is GridView)
            {
                return (GridView)View;
            }
            else
            {
                // When View is not a GridView, the first GridView among the view modes is used, so
                // column operations still work while another view mode is shown.
                bool viewModesWasReceived = ViewModes != null && ViewModes.Count > 0;

                if (viewModesWasReceived)
                {
                    foreach (ViewMode viewMode in ViewModes)
                    {
                        if (viewMode.View is GridView)
                        {
                            return (GridView)viewMode.View;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets all available columns in gridview of listview.
        /// </summary>
        /// <returns>All columns of type SfgColumn in the gridview.</returns>
        public virtual IList<SfgColumn> GetColumns()
        {
            // Only SfgColumn instances are returned, in display order. Errors are logged and the
            // list collected so far is returned.
            IList<SfgColumn> columns = new List<SfgColumn>();

            try
            {
                GridView gridView = GetGridView();
                if (gridView != null && gridView.Columns != null)
                {
                    foreach (GridViewColumn col in gridView.Columns)
                    {
                        if (col is SfgColumn)
                        {
                            columns.Add((SfgColumn)col);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError("While loading all visible columns of listview an error has occured.", ex);
            }

            return columns;
        }
        #endregion

        #region Protected object methods

        /// <summary>
        /// Overriding OnApplyTemplate to load all references to controls in control template. Attaching event handlers...
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Initialize runs on every template application, which is why it first detaches
            // handlers from the previous parts.
            base.OnApplyTemplate();
            Initialize();
        }

        public void ResetAll()
        {
            // Calls Reset with sourceChanged false, so sorting, filtering and grouping are all
            // cleared regardless of the reset flags.
            Reset();
        }

        #endregion

        #region Protected object methods (Own)

        /// <summary>
        /// Wires the control to its template in a fixed order. It detaches old handlers, reads
        /// template parts, rebuilds the visible column dictionary and menus, attaches handlers,
        /// fills missing header templates, then applies SfgData and dynamic columns. SfgData is
        /// applied last, so header templates and column handlers already exist when the sort and
        /// filter state is applied.
        /// </summary>
        protected virtual void Initialize()
        {
            try
            {
                // Detaching must come before the parts are looked up again, because it uses the
                // old listViewScrollViewer reference to remove the ScrollChanged handler.
                RemoveEventHandlers();
                GetInnnerElementReferences();

                // With no items the header scroll viewer shows its own horizontal scroll bar. With
                // items it is hidden; OnItemsChanged keeps this rule up to date later.
                if (Items != null)
                {
                    if (Items.Count == 0)
                    {
                        if (headerScrollViewer != null)
                        {
                            headerScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                        }
                    }
                    else if (headerScrollViewer != null)
                    {
                        headerScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                    }
                }

                // The visible dictionary is replaced from the current grid. The hidden dictionary
                // is kept as it is.
                _visibleListViewClmnsDictionary = GetListViewColumns();

                if (ViewModes == null)
                {
                    ViewModes = new ViewModeCollection();
                }

                InitializeContextMenu();
                SetColumnsOptionContextMenu();

                if (IsProgressBarShown)
                {
                    ShowProgressBar();
                }

                SetEventHandlers();

                // The default header templates are loaded from this assembly by pack URI, built
                // from the executing assembly's name. Templates assigned from outside are kept.
                ResourceDictionary listViewTemplatesResourceDictionary =
                    new ResourceDictionary()
                    {
                        Source =
                            new Uri(
                                $"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Common/DataTemplates/SfgListViewDataTemplates.xaml")
                    };

                if (AscendingSortedColumnHeaderTemplate == null)
                {
                    AscendingSortedColumnHeaderTemplate =
                        listViewTemplatesResourceDictionary["AscendingSortDirectionColumnHeaderTemplate"] as DataTemplate;
                }

                if (DescendingSortedColumnHeaderTemplate == null)
                {
                    DescendingSortedColumnHeaderTemplate =
                        listViewTemplatesResourceDictionary["DescendingSortDirectionColumnHeaderTemplate"] as DataTemplate;
                }

                if (UnsortedColumnHeaderTemplate == null)
                {
                    UnsortedColumnHeaderTemplate =
                        listViewTemplatesResourceDictionary["UnsortedColumnHeaderTemplate"] as DataTemplate;
                }

                // Only columns with string content and no template of their own get the unsorted
                // template. Columns with other content keep rendering their own header.
                if (UnsortedColumnHeaderTemplate != null)
                {
                    foreach (GridViewColumn column in _visibleListViewClmnsDictionary.Values)
                    {
                        if (column is SfgColumn && (column as SfgColumn).Content is string && column.HeaderTemplate == null)
                        {
                            column.HeaderTemplate = UnsortedColumnHeaderTemplate;
                        }
                    }
                }

                // Applied here as well, because earlier applications may have run before the
                // columns and templates were ready.
                ApplySfgData(SfgData);

                UpdateDynamicColumns();
            }
            catch (System.Exception ex)
            {
                this.LogError("While initialization of listview an error has occured.", ex);
            }
        }

        /// <summary>
        /// Brings the columns supplied by ColumnProvider into the grid and dictionaries. It is
        /// called on template application, when the provider is replaced and when it reports
        /// ColumnsChanged. Without a provider it does nothing.
        /// </summary>
        protected void UpdateDynamicColumns()
        {
            if (ColumnProvider != null)
            {
                try
                {
                    // A provider is initialized once with this list view. If that throws, the
                    // method returns, and the next call from Initialize, a provider swap or
                    // ColumnsChanged tries again.
                    if (!ColumnProvider.IsInitialized)
                    {
                        // Initialize the provider to get the columns.
                        ColumnProvider.Initialize(this);
                    }
                }
                catch (Exception)
                {
                    // Could not initialize it now. Try later again.
                    this.LogDebug($"Initialization of column provider failed. Will try later again.", null);
                    return;
                }

                var gridView = GetGridView();
                // Compares the columns added so far with the provider's current columns. Columns
                // in the Removed set are taken out and those in the Added set are put in, so
                // repeated calls only apply the differences.
                var columnChanges = Changeset.Create(_dynamicColumns, ColumnProvider.Columns);

                // Only SfgColumn entries are handled. A removed column leaves both dictionaries
                // and the grid, whichever set it was in.
                foreach (var removedColumn in columnChanges.Removed)
                {
                    if (removedColumn is SfgColumn column)
                    {
                        _dynamicColumns.Remove(removedColumn);
                        _visibleListViewClmnsDictionary.Remove(column.ColumnName);
                        _hiddenListViewClmnsDictionary.Remove(column.ColumnName);

                        gridView?.Columns.Remove(column);
                    }
                }

                // Added columns are prepared like other new columns, registered as visible and
                // appended at the end of the grid.
                foreach (var addedColumn in columnChanges.Added)
                {
                    if (addedColumn is SfgColumn column)
                    {
                        PrepareColumn(column);
                        
                        _dynamicColumns.Add(addedColumn);
                        _visibleListViewClmnsDictionary.Add(column.ColumnName, column);

                        gridView?.Columns.Add(column);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the scroll viewer in the list view's template, then forces the scroll viewer's own
        /// template to apply so the progress bar and header scroll viewer inside it can be found.
        /// Parts that are missing stay null, and every user checks for null.
        /// </summary>
        protected virtual void GetInnnerElementReferences()
        {
            try
            {
                if (Template != null)
                {
                    // Get scroll viewer within listview control template
                    listViewScrollViewer = Template.FindName("PART_ScrollViewer", this) as ScrollViewer;

                    if (listViewScrollViewer != null)
                    {
                        // Apply control template of scroll viewer control
                        listViewScrollViewer.ApplyTemplate();

                        // Get progress bar within scroll viewer control template
                        progressBar = listViewScrollViewer.Template.FindName("PART_ProgressBar", listViewScrollViewer) as FrameworkElement;

                        // Get scroll viewer for gridview header parts
                        headerScrollViewer = listViewScrollViewer.Template
                            .FindName("PART_ListViewHeaderScrollViewer", listViewScrollViewer) as ScrollViewer;
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError("While loading references to controls within listview control template an error has occured.", ex);
            }
        }

        protected virtual void RemoveEventHandlers()
        {
            //Thumb_DragDelta
            RemoveHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta));

            // Uses the current grid and scroll viewer references, which is why Initialize calls
            // this before GetInnnerElementReferences replaces them.
            GridView gridView = GetGridView();
            if (gridView != null && gridView.Columns != null && gridView.Columns.Count > 0)
            {
                foreach (GridViewColumn column in gridView.Columns)
                {
                    if (column.Header is GridViewColumnHeader)
                    {
                        ((GridViewColumnHeader)column.Header).PreviewMouseRightButtonDown -= GridViewColumnHeader_PreviewMouseRightButtonDown;
                        ((GridViewColumnHeader)column.Header).Click -= ColumnHeader_Click;
                    }
                    if (column is SfgColumn)
                    {
                        SfgColumn sfgColumn = column as SfgColumn;

                        sfgColumn.FilterInputChanged -= SfgColumn_FilterInputChanged;
                        sfgColumn.FilterPopupOpening -= SfgColumn_FilterPopupOpening;
                    }
                }
            }

            // Loaded and Unloaded also manage this subscription. Removing it here keeps a template
            // re-application from leaving it attached twice.
            if (ContextMenu != null)
            {
                ContextMenu.Opened -= ContextMenu_Opened;
            }

            if (listViewScrollViewer != null)
            {
                listViewScrollViewer.ScrollChanged -= ListViewScrollViewer_ScrollChanged;
            }
        }

        /// <summary>
        /// Attaches all handlers Initialize needs. Every subscription is removed first and then
        /// added, so repeated template applications never attach a handler twice.
        /// </summary>
        protected virtual void SetEventHandlers()
        {
            //Thumb_DragDelta
            RemoveHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta));
            // The final true asks WPF to call Thumb_DragDelta even when the header has already
            // handled the drag, so the width limits are always enforced.
            AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta), true);

            GridView gridView = GetGridView();
            if (gridView != null && gridView.Columns != null && gridView.Columns.Count > 0)
            {
                foreach (GridViewColumn column in gridView.Columns)
                {
                    if (column.Header is GridViewColumnHeader)
                    {
                        ((GridViewColumnHeader)column.Header).PreviewMouseRightButtonDown -=
                            GridViewColumnHeader_PreviewMouseRightButtonDown;

                        ((GridViewColumnHeader)column.Header).PreviewMouseRightButtonDown +=
                            GridViewColumnHeader_PreviewMouseRightButtonDown;

                        ((GridViewColumnHeader)column.Header).Click -= ColumnHeader_Click;

                        ((GridViewColumnHeader)column.Header).Click += ColumnHeader_Click;
                    }
                    if (column is SfgColumn)
                    {
                        SfgColumn sfgColumn = column as SfgColumn;

                        sfgColumn.FilterInputChanged -= SfgColumn_FilterInputChanged;
                        sfgColumn.FilterInputChanged += SfgColumn_FilterInputChanged;

                        sfgColumn.FilterPopupOpening -= SfgColumn_FilterPopupOpening;
                        sfgColumn.FilterPopupOpening += SfgColumn_FilterPopupOpening;
                    }
                }
                // Any change to the grid's columns re-applies SfgData so added or moved columns
                // pick up their sort templates and filter data.
                gridView.Columns.CollectionChanged -= GridView_ColumnsChanged;
                gridView.Columns.CollectionChanged += GridView_ColumnsChanged;
            }

            if (ContextMenu != null)
            {
                ContextMenu.Opened -= ContextMenu_Opened;
                ContextMenu.Opened += ContextMenu_Opened;
            }

            if (listViewScrollViewer != null)
            {
                listViewScrollViewer.ScrollChanged -= ListViewScrollViewer_ScrollChanged;
                listViewScrollViewer.ScrollChanged += ListViewScrollViewer_ScrollChanged;
            }
        }

        /// <summary>
        /// Wires a column that joins the grid after Initialize (from SetColumns or the column
        /// provider). VerifyAccess throws when it is called off the UI thread, because header and
        /// template objects belong to the dispatcher.
        /// </summary>
        protected virtual void PrepareColumn([NotNull] SfgColumn column)
        {
            VerifyAccess();

            if (column == null)
            {
                throw new ArgumentNullException(nameof(column));
            }

            // Only header objects that are GridViewColumnHeader get the click handlers and a
            // freshly built options menu, which replaces any menu they had. Unlike
            // SetColumnsOptionContextMenu, an existing menu is overwritten here.
            if (column.Header is GridViewColumnHeader)
            {
                ((GridViewColumnHeader)column.Header).PreviewMouseRightButtonDown -=
                    GridViewColumnHeader_PreviewMouseRightButtonDown;

                ((GridViewColumnHeader)column.Header).PreviewMouseRightButtonDown +=
                    GridViewColumnHeader_PreviewMouseRightButtonDown;

                ((GridViewColumnHeader)column.Header).Click -= ColumnHeader_Click;
                ((GridViewColumnHeader)column.Header).Click += ColumnHeader_Click;

                ((GridViewColumnHeader)column.Header).ContextMenu = ColumnHeaderOptionsCMenu;
            }

            // A template set from outside is kept; only columns without one get the unsorted
            // template.
            if (column.HeaderTemplate == null)
            {
                column.HeaderTemplate = UnsortedColumnHeaderTemplate;
            }

            column.FilterInputChanged -= SfgColumn_FilterInputChanged;
            column.FilterInputChanged += SfgColumn_FilterInputChanged;

            column.FilterPopupOpening -= SfgColumn_FilterPopupOpening;
            column.FilterPopupOpening += SfgColumn_FilterPopupOpening;
        }

        /// <summary>
        /// Initializes the context menu of listview.
        /// </summary>
        /// <param name="initViewModes">Flag to determine if view modes should be initialized.</param>
        /// <param name="initGrouping">Flag to determine if grouping should be initialized.</param>
        /// <param name="initSorting">Flag to determine if sorting should be initialized.</param>
        protected virtual void InitializeContextMenu(bool initViewModes = true,
            bool initGrouping = true, bool initSorting = true)
        {
            try
            {
                // The list context menu is supplied from outside. Its top-level items tagged with
                // the three tag constants get generated submenus, and without such items nothing
                // is built.
                if (ContextMenu != null)
                {
                    MenuItem viewMode = null;
                    MenuItem grouping = null;
                    MenuItem sorting = null;

                    // The scan stops once all three tagged items are found. Before that, a later
                    // item with the same tag replaces an earlier one.
                    foreach (object itemObj in ContextMenu.Items)
                    {
                        MenuItem item = itemObj as MenuItem;

                        if (item != null)
                        {
                            if (SORTINGMENUITEM_TAG.Equals(item.Tag))
                            {
                                sorting = item;
                            }
                            else if (GROUPINGMENUITEM_TAG.Equals(item.Tag))
                            {
                                grouping = item;
                            }
                            else if (VIEWMODESMENUITEM_TAG.Equals(item.Tag))
                            {
                                viewMode = item;
                            }

                            if (sorting != null && grouping != null && viewMode != null)
                            {
                                break;
                            }
                        }
                    }

                    if (initSorting && sorting != null)
                    {
                        bool sortingMenuItemHasSubItems = sorting.Items.Count > 0;
                        if (sortingMenuItemHasSubItems)
                        {
                            foreach (object item in sorting.Items)
                            {
                                if (item is MenuItem)
                                {
                                    ((MenuItem)item).Click -= ContextMenu_SortingMenuItem_Click;
                                }
                            }

                            // Old sub-items are unsubscribed before being cleared, so dropped
                            // items do not keep sorting through their Click handler.
                            sorting.Items.Clear();
                        }

                        var columns = GetColumns();
                        if (columns != null && columns.Count > 0)
                        {
                            sorting.Visibility = Visibility.Visible;
                            foreach (SfgColumn columnHeader in columns)
                            {
                                if (columnHeader.IsSortable)
                                {
                                    MenuItem item = new MenuItem();
                                    item.IsCheckable = true;
                                    // Each column item stays enabled only while IsSortingEnabled
                                    // is true, and its header shows the column's ColumnName
                                    // through the DataContext binding.
                                    item.SetBinding(IsEnabledProperty, new Binding("IsSortingEnabled") { Source = this });
                                    item.SetBinding(HeaderedItemsControl.HeaderProperty, new Binding("ColumnName"));
                                    item.DataContext = columnHeader;
                                    item.Click += ContextMenu_SortingMenuItem_Click;
                                    sorting.Items.Add(item);
                                }
                            }

                            // The separator and the two direction items must remain the last three
                            // entries: GetSortDirectionMenuItem finds the direction items by their
                            // position from the end.
                            sorting.Items.Add(new Separator());

                            // Ascending starts out checked; ContextMenu_SortingMenuItem_Click
                            // reads this check to choose the direction for a column item.
                            MenuItem sortDirectinoAsc = new MenuItem()
                            {
                                Header = Messages.SortAscending,
                                DataContext = SortDirection.Ascending,
                                IsCheckable = true,
                                IsChecked = true
                            };
                            MenuItem sortDirectinoDesc = new MenuItem()
                            {
                                Header = Messages.SortDescending,
                                DataContext = SortDirection.Descending,
                                IsCheckable = true,
                                IsChecked = false
                            };

                            sortDirectinoAsc.Click += ContextMenu_SortingDirectionItem_Click;
                            sorting.Items.Add(sortDirectinoAsc);

                            sortDirectinoDesc.Click += ContextMenu_SortingDirectionItem_Click;
                            sorting.Items.Add(sortDirectinoDesc);
                        }
                        else
                        {
                            // Without any SfgColumns the whole sorting entry is collapsed. With
                            // columns but none sortable, it shows only the separator and the
                            // direction items.
                            sorting.Visibility = Visibility.Collapsed;
                        }
                    }

                    if (initGrouping && grouping != null)
                    {
                        bool groupingMenuItemHasSubItems = grouping.Items.Count > 0;
                        if (groupingMenuItemHasSubItems)
                        {
                            foreach (object item in grouping.Items)
                            {
                                MenuItem groupingItem = item as MenuItem;
                                if (groupingItem != null)
                                {
                                    groupingItem.Click -= ContextMenu_GroupingMenuItem_Click;
                                }
                            }
                            grouping.Items.Clear();
                        }

                        var columns = GetColumns();
                        // The entry is shown whenever the grid has SfgColumns, even if none of
                        // them is groupable.
                        if (columns.Count > 0)
                        {
                            grouping.Visibility = Visibility.Visible;

                            foreach (SfgColumn columnHeader in columns)
                            {
                                if (columnHeader.IsGroupable)
                                {
                                    MenuItem item = new MenuItem();
                                    item.IsCheckable = true;
                                    item.SetBinding(IsEnabledProperty, new Binding("IsGroupingEnabled") { Source = this });
                                    item.SetBinding(HeaderedItemsControl.HeaderProperty,
                                        new Binding("ColumnName"));

                                    item.DataContext = columnHeader;
                                    item.Click += ContextMenu_GroupingMenuItem_Click;
                                    grouping.Items.Add(item);
                                }
                            }
                        }
                        else
                        {
                            grouping.Visibility = Visibility.Collapsed;
                        }
                    }

                    if (initViewModes && viewMode != null)
                    {
                        bool viewModesMenuItemHasSubItems = viewMode.Items.Count > 0;
                        if (viewModesMenuItemHasSubItems)
                        {
                            foreach (object item in viewMode.Items)
                            {
                                MenuItem viewModeItem = item as MenuItem;
                                if (viewModeItem != null)
                                {
                                    viewModeItem.Click -= ContextMenu_ViewModeMenuItem_Click;
                                }
                            }
                            viewMode.Items.Clear();
                        }

                        bool allViewModesWasLoaded = ViewModes != null && ViewModes.Count > 0;
                        if (allViewModesWasLoaded)
                        {
                            viewMode.Visibility = Visibility.Visible;
                            foreach (var vm in ViewModes)
                            {
                                MenuItem item = new MenuItem();
                                item.IsCheckable = true;
                                // Each view mode item shows the mode's Name;
                                // ContextMenu_ViewModeMenuItem_Click reads the mode back from its
                                // DataContext.
                                item.SetBinding(HeaderedItemsControl.HeaderProperty, new Binding("Name"));
                                item.DataContext = vm;
                                item.Click += ContextMenu_ViewModeMenuItem_Click;
                                viewMode.Items.Add(item);
                            }
                        }
                        else
                        {
                            viewMode.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.LogError("While initialization of context menu in listview an error has occured.", ex);
            }
        }

        /// <summary>
        /// Updates only check marks on the existing submenus; nothing is rebuilt. extraData is the
        /// column that sorting and grouping marks refer to.
        /// </summary>
        protected virtual void UpdateContextMenu(
            bool updateViewMode = false,
            bool updateGrouping = false,
            bool updateSorting = false,
            object extraData = null)
        {
            try
            {
                if (updateViewMode)
                {
                    MenuItem viewMode = GetContextMenuItem(VIEWMODESMENUITEM_TAG);
                    if (viewMode != null)
                    {
                        foreach (var subItem in viewMode.Items)
                        {
                            MenuItem subMenuItem = subItem as MenuItem;
                            if (subMenuItem != null)
                            {
                                // Reference equality: only the item whose DataContext is the
                                // current ViewMode object is checked.
                                subMenuItem.IsChecked = ViewMode == subMenuItem.DataContext;
                            }
                        }
                    }
                }

                if (updateSorting)
                {
                    MenuItem sorting = GetContextMenuItem(SORTINGMENUITEM_TAG);
                    if (sorting != null)
                    {
                        var column = extraData as SfgColumn;

                        foreach (object item in sorting.Items)
                        {
                            MenuItem menuItem = item as MenuItem;
                            if (menuItem != null)
                            {
                                if (menuItem.DataContext is SfgColumn)
                                {
                                    // A column item is checked only for the given column, and only
                                    // while that column has a sort direction.
                                    menuItem.IsChecked = column == menuItem.DataContext && column.SortDirection != SortDirection.None;
                                }
                                else if (column.SortDirection != SortDirection.None && menuItem.DataContext is SortDirection)
                                {
                                    // Direction items follow the column's direction. If the column
                                    // is unsorted they keep their previous check, which later
                                    // becomes the default direction for
                                    // ContextMenu_SortingMenuItem_Click.
                                    menuItem.IsChecked = column.SortDirection == (SortDirection)menuItem.DataContext;
                                }
                            }
                        }
                    }
                }

                if (updateGrouping)
                {
                    MenuItem grouping = GetContextMenuItem(GROUPINGMENUITEM_TAG);
                    if (grouping != null)
                    {
                        var column = extraData as SfgColumn;

                        foreach (object item in grouping.Items)
                        {
                            MenuItem menuItem = item as MenuItem;
                            if (menuItem != null)
                            {
                                // Only the item for the given column is checked; a null extraData
                                // unchecks all grouping items.
                                menuItem.IsChecked = column == menuItem.DataContext;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.LogError("While updating menu items in context menu of listview an error has occured.", ex);
            }
        }

        /// <summary>
        /// Builds a settings snapshot for the column selection window. Visible columns come from
        /// the grid in display order and hidden ones from the hidden dictionary. Each setting's Tag
        /// holds the column instance, so SetListViewSettings can use the same objects again. Any
        /// error yields null.
        /// </summary>
        protected virtual SfgListViewSetting GetListViewSettings()
        {
            SfgListViewSetting result = null;

            try
            {
                var gridView = GetGridView();
                if (gridView == null)
                {
                    return result;
                }

                // Each call creates a new GUID as the id, with empty name and description.
                result = new SfgListViewSetting(Guid.NewGuid().ToString(), string.Empty, string.Empty);

                int count = 0;
                foreach (var col in VisibleColumns)
                {
                    var columnSetting = GetSettingsOfColumn(col, count);

                    result.GridViewColumnSettings.Add(columnSetting as GridViewColumnSetting);
                    count++;
                }

                // Hidden columns are numbered from 0 again, separately from the visible ones. For
                // example, three visible and two hidden columns get orders 0, 1, 2 and 0, 1.
                count = 0;
                foreach (var col in HiddenColumns)
                {
                    var columnSetting = GetSettingsOfColumn(col, count);

                    result.HiddenColumnsSettings.Add(columnSetting as GridViewColumnSetting);
                    count++;
                }
            }
            catch (System.Exception ex)
            {
                this.LogError("While loading settings of listview an error has occured.", ex);
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Turns one column into a setting with its current ActualWidth, the given order and the
        /// column itself in Tag. An SfgColumn yields an SfgColumnSetting named by ColumnName; other
        /// columns yield a GridViewColumnSetting named by their header text.
        /// </summary>
        protected virtual ISetting GetSettingsOfColumn(GridViewColumn column, int index)
        {
            if (column == null)
            {
                throw new ArgumentNullException(nameof(column));
            }
            if (index < 0)
            {
                throw new System.InvalidOperationException("Loading setting of given column failed. Index of column must be greater than or equal 0.");
            }

            ISetting result = null;

            if (column is SfgColumn)
            {
                var name = string.Empty;
                var originalName = string.Empty;
                var description = string.Empty;

                // A null ColumnName leaves name and original name as empty strings.
                if (((SfgColumn)column).ColumnName != null)
                {
                    name = ((SfgColumn)column).ColumnName;
                    originalName = ((SfgColumn)column).ColumnName;
                }

                result = new SfgColumnSetting(name, originalName, description)
                {
                    Width = column.ActualWidth,
                    AlwaysVisible = ((SfgColumn)column).AlwaysVisible,
                    Order = index,
                    Tag = column
                };
            }
            else if (column != null)
            {
                var header = string.Empty;
                var originalHeader = string.Empty;
                var description = string.Empty;

                // The header text is used only when the header is a GridViewColumnHeader with
                // string content; otherwise the names stay empty.
                if (column.Header != null && column.Header is GridViewColumnHeader && ((GridViewColumnHeader)column.Header).Content is string)
                {
                    header = ((GridViewColumnHeader)column.Header).Content as string;
                    originalHeader = ((GridViewColumnHeader)column.Header).Content as string;
                }

                result = new GridViewColumnSetting(header, originalHeader, description)
                {
                    Width = column.ActualWidth,
                    Order = index,
                    Tag = column
                };
            }
            else
            {
                throw new System.InvalidOperationException("Loading settings of given listview column failed. Column has unknown type.");
            }

            return result;
        }

        /// <summary>
        /// Applies a width from a setting. A stored width of 0 becomes NaN, which lets the
        /// GridViewColumn size itself to its content.
        /// </summary>
        protected virtual void SetSettingsOfColumn(GridViewColumn column, GridViewColumnSetting setting)
        {
            if (column == null)
            {
                throw new ArgumentNullException(nameof(column));
            }
            if (setting == null)
            {
                throw new ArgumentNullException(nameof(setting));
            }

            if (setting.Width == 0.0)
            {
                column.Width = double.NaN;
            }
            else if (column.Header is SfgColumnHeader && ((SfgColumnHeader)column.Header).MinWidth > column.Width)
            {
                column.Width = ((SfgColumnHeader)column.Header).MinWidth;
            }
            else
            {
                column.Width = setting.Width;
            }
        }

        /// <summary>
        /// Turns chosen settings back into columns. Visible and hidden settings are each sorted by
        /// Order. Columns come from Tag or are created from an SfgColumnSetting. The result is
        /// handed to SetColumns. Columns known before but named in neither list stay visible and
        /// are appended at the end.
        /// </summary>
        protected virtual void SetListViewSettings(SfgListViewSetting listViewSetting)
        {
            if (listViewSetting == null)
            {
                throw new ArgumentNullException(nameof(listViewSetting));
            }

            try
            {
                GridView gridView = GetGridView();
                if (gridView != null)
                {
                    List<GridViewColumn> visibleColumns = new List<GridViewColumn>();
                    List<GridViewColumn> hiddenColumns = new List<GridViewColumn>();

                    List<GridViewColumn> listViewColumns = new List<GridViewColumn>();
                    List<GridViewColumn> columnsAvailableAtStartup = new List<GridViewColumn>();

                    // Both dictionaries are copied to lists first, so SetColumns can rebuild them
                    // without disturbing this method's loops.
                    if (_visibleListViewClmnsDictionary != null)
                    {
                        listViewColumns = _visibleListViewClmnsDictionary.Values.ToList();
                    }
                    if (_hiddenListViewClmnsDictionary != null)
                    {
                        columnsAvailableAtStartup = _hiddenListViewClmnsDictionary.Values.ToList();
                    }

                    List<GridViewColumn> availableColumns = new List<GridViewColumn>();
                    availableColumns.AddRange(listViewColumns);
                    availableColumns.AddRange(columnsAvailableAtStartup);

                    if (listViewSetting.GridViewColumnSettings != null)
                    {
                        IEnumerable<GridViewColumnSetting> visibleColumnsSettings = listViewSetting.GridViewColumnSettings.OrderBy(x => x.Order);

                        foreach (GridViewColumnSetting columnSetting in visibleColumnsSettings)
                        {
                            // Tag normally holds the column instance from GetListViewSettings. A
                            // setting without a Tag is turned into a new column, and settings that
                            // are not SfgColumnSetting are skipped.
                            var columnFromSetting = columnSetting.Tag as GridViewColumn;
                            if (columnFromSetting == null)
                            {
                                columnFromSetting = CreateColumnFromSetting(columnSetting);
                            }

                            if (columnFromSetting != null)
                            {
                                visibleColumns.Add(columnFromSetting);

                                SetSettingsOfColumn(columnFromSetting, columnSetting);
                                // Every column that has been placed is removed from the leftover
                                // list.
                                availableColumns.Remove(columnFromSetting);
                            }
                        }
                    }

                    if (listViewSetting.HiddenColumnsSettings != null)
                    {
                        IEnumerable<GridViewColumnSetting> invisbleColumnsSettings = listViewSetting.HiddenColumnsSettings.OrderBy(x => x.Order);

                        foreach (GridViewColumnSetting columnSetting in invisbleColumnsSettings)
                        {
                            var columnFromSetting = columnSetting.Tag as GridViewColumn;
                            if (columnFromSetting == null)
                            {
                                columnFromSetting = CreateColumnFromSetting(columnSetting);
                            }

                            if (columnFromSetting != null)
                            {
                                hiddenColumns.Add(columnFromSetting);

                                if (availableColumns.Contains(columnFromSetting))
                                {
                                    availableColumns.Remove(columnFromSetting);
                                }
                            }
                        }
                    }

                    // Leftover columns are kept visible, after the ordered ones. For example,
                    // known columns A, B, C with settings visible [B] and hidden [A] give visible
                    // [B, C] and hidden [A].
                    if (availableColumns != null)
                    {
                        visibleColumns.AddRange(availableColumns);
                    }

                    SetColumns(visibleColumns, hiddenColumns);
                }
            }
            catch (Exception ex)
            {
                this.LogError("While loading settings into listview an error has occured.", ex);
            }
        }

        /// <summary>
        /// Creates a text column from an SfgColumnSetting, with filtering, grouping and sorting
        /// enabled. Any other setting type returns null, and SetListViewSettings skips it.
        /// </summary>
        protected virtual GridViewColumn CreateColumnFromSetting(GridViewColumnSetting columnSetting)
        {
            SfgColumnSetting setting = columnSetting as SfgColumnSetting;
            if (setting == null)
            {
                return null;
            }

            SfgColumn column = new SfgColumn();
            column.ObjectPropertyName = setting.PropertyName;
            column.SortDirection = setting.SortDirection;
            column.Content = setting.Name;
            column.IsFilterable = true;
            column.IsGroupable = true;
            column.IsSortable = true;
            column.ViewType = ColumnViewType.Text;
            column.ColumnName = setting.Name;

            // The settings observer ID is the fixed prefix followed by the property name, so two
            // custom columns for the same property share one ID.
            SettingsObserver.SetID(column, "Obsalin.CustomColumn." + setting.PropertyName);
            SettingsObserver.SetSettingName(column, setting.Name);
            SettingsObserver.SetSettingDescription(column, setting.Description);

            return column;
        }

        /// <summary>
        /// Returns the first top-level item of the list context menu whose Tag equals the given
        /// tag, or null when there is no menu or no such item.
        /// </summary>
        protected virtual MenuItem GetContextMenuItem(string tag)
        {
            if (tag == null)
            {
                throw new ArgumentNullException(nameof(tag));
            }

            if (ContextMenu != null && ContextMenu.Items != null)
            {
                foreach (object menuItem in ContextMenu.Items)
                {
                    MenuItem item = menuItem as MenuItem;
                    if (item != null && tag.Equals(item.Tag))
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Finds a direction item by its position: ascending is the second-to-last item and
        /// descending the last. For example, with three sortable columns the submenu holds 3 column
        /// items, a separator, ascending and descending, so their indices are 4 and 5. If the index
        /// is out of range, the exception is logged and null is returned.
        /// </summary>
        protected virtual MenuItem GetSortDirectionMenuItem(SortDirection direction)
        {
            MenuItem sortDirectionMenuItem = null;

            try
            {
                MenuItem sorting = GetContextMenuItem(SORTINGMENUITEM_TAG);
                if (sorting != null)
                {
                    switch (direction)
                    {
                        case SortDirection.Ascending:
                            //ascending order is the before last element
                            sortDirectionMenuItem = sorting.Items[sorting.Items.Count - 2] as MenuItem;
                            break;
                        case SortDirection.Descending:
                            //descending order is the last element
                            sortDirectionMenuItem = sorting.Items[sorting.Items.Count - 1] as MenuItem;
                            break;
                        // None has no menu item, so the result stays null.
                        case SortDirection.None:
                            break;
                        default:
                            sortDirectionMenuItem = null;
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.LogError("While loading reference to menu item from context menu for sorting listview an error has occured.", ex);
            }

            return sortDirectionMenuItem;
        }


        #endregion

        #region Private object methods (Own)
        #region callbacks of context menu items

        /// <summary>
        /// Event handler for ContextMenu.Opened to change the content of listview context menu before it will be shown for the user.
        /// </summary>
        /// <param name="sender">Reference to object which has raised the event.</param>
        /// <param name="e">Event parameter.</param>
        protected virtual void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            try
            {
                // Sorting check marks are refreshed only once Sort has run at least once; view
                // mode check marks are refreshed on every opening.
                bool column_sorting_enabled = false;
                if (lastSortedColumn != null)
                {
                    column_sorting_enabled = true;
                }

                UpdateContextMenu(true, false, column_sorting_enabled, lastSortedColumn);
            }
            catch (Exception ex)
            {
                this.LogError("An unexpected error has occured.", ex);
            }
        }

        /// <summary>
        /// Handles a click on a view mode item. Assigning ViewMode runs
        /// ViewModes_PropertyValueChanged, which applies the mode and unchecks the other items.
        /// </summary>
        protected virtual void ContextMenu_ViewModeMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem vmMenuItem = sender as MenuItem;

                bool validArgsPassed = vmMenuItem != null && vmMenuItem.DataContext is ViewMode;
                if (validArgsPassed)
                {
                    vmMenuItem.IsChecked = true;
                    ViewMode = (ViewMode)vmMenuItem.DataContext;
                }
            }
            catch (Exception ex)
            {
                this.LogError("While setting selected view mode in listview an error has occured.", ex);
            }
        }

        /// <summary>
        /// Handles a click on a column item in the sorting submenu. A checkable item toggles
        /// IsChecked before Click is raised, so IsChecked here is already the new state. Checked
        /// sorts in the direction marked by the ascending item; unchecked removes the sort.
        /// </summary>
        protected virtual void ContextMenu_SortingMenuItem_Click(object sender, RoutedEventArgs eventArgs)
        {
            try
            {
                MenuItem columnMenuItem = sender as MenuItem;

                bool validArgsPassed = columnMenuItem != null && columnMenuItem.DataContext is SfgColumn;
                if (validArgsPassed)
                {
                    MenuItem sortDirectionMenuItem = GetSortDirectionMenuItem(SortDirection.Ascending);

                    ColumnOptions sortingOption = ColumnOptions.DisableSorting;

                    // If the ascending item cannot be found, the column is sorted descending.
                    bool sortDirectionAsc = sortDirectionMenuItem != null && sortDirectionMenuItem.IsChecked;
                    if (columnMenuItem.IsChecked)
                    {
                        if (sortDirectionAsc)
                        {
                            sortingOption = ColumnOptions.AscendingColumnSort;
                        }
                        else
                        {
                            sortingOption = ColumnOptions.DescendingColumnSort;
                        }
                    }

                    ApplyColumnOptionInternal(sortingOption, (SfgColumn)columnMenuItem.DataContext);
                }
            }
            catch (System.Exception ex)
            {
                this.LogError("While sorting listview an error has occured.", ex);
            }
        }

        /// <summary>
        /// Handles a click on a grouping item. The item has already toggled, so checked groups by
        /// its column and unchecked removes the grouping.
        /// </summary>
        protected virtual void ContextMenu_GroupingMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem columnMenuItem = sender as MenuItem;

                bool validArgsPassed = columnMenuItem != null && columnMenuItem.DataContext is SfgColumn;
                if (validArgsPassed)
                {
                    if (columnMenuItem.IsChecked)
                    {
                        ApplyColumnOptionInternal(ColumnOptions.GroupingByThisColumn, (SfgColumn)columnMenuItem.DataContext);
                    }
                    else
                    {
                        ApplyColumnOptionInternal(ColumnOptions.DeactivateGrouping, (SfgColumn)columnMenuItem.DataContext);
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.LogError("While grouping listview an error has occured.", ex);
            }
        }

        /// <summary>
        /// Handles a click on a direction item. The clicked item has already toggled, and the other
        /// is set to the opposite so exactly one stays checked. The last sorted column is then
        /// sorted in the clicked item's direction, whatever its new check state. Nothing is sorted
        /// before Sort has run once.
        /// </summary>
        protected virtual void ContextMenu_SortingDirectionItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem sortDirectionMenuItem = sender as MenuItem;

                if (sortDirectionMenuItem != null)
                {
                    MenuItem sortDirectionAscMenuItem = GetSortDirectionMenuItem(SortDirection.Ascending);
                    MenuItem sortDirectionDescMenuItem = GetSortDirectionMenuItem(SortDirection.Descending);

                    if (sortDirectionAscMenuItem == sortDirectionMenuItem)
                    {
                        sortDirectionDescMenuItem.IsChecked = !sortDirectionAscMenuItem.IsChecked;

                        if (lastSortedColumn != null)
                        {
                            ApplyColumnOptionInternal(ColumnOptions.AscendingColumnSort, lastSortedColumn);
                        }

                    }
                    else
                    {
                        sortDirectionAscMenuItem.IsChecked = !sortDirectionDescMenuItem.IsChecked;

                        if (lastSortedColumn != null)
                        {
                            ApplyColumnOptionInternal(ColumnOptions.DescendingColumnSort, lastSortedColumn);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.LogError("While sorting listview an error has occured.", ex);
            }
        }
        #endregion

        #region callbacks of sfgcolumnheader context menu items

        /// <summary>
        /// Executes selected context menu item options on specific column.
        /// </summary>
        /// <param name="source">The clicked menu item.</param>
        /// <param name="e">Event parameter.</param>
        protected virtual void ColumnOptionMenuItem_Click(object source, RoutedEventArgs e)
        {
            // Handles every header options menu item. The option comes from the item's Tag and the
            // column from selectedColumn, which was set by the right mouse button down that opened
            // the menu. A null selectedColumn makes ApplyColumnOptionInternal throw, and that is
            // logged here.
            MenuItem columnMenuItem = source as MenuItem;
            bool isMenuItem = columnMenuItem != null;
            bool validArgsPassed = columnMenuItem != null && columnMenuItem.Tag != null && columnMenuItem.Tag is ColumnOptions;

            try
            {
                if (isMenuItem && validArgsPassed)
                {
                    ColumnOptions selectedOption = (ColumnOptions)columnMenuItem.Tag;
                    ApplyColumnOptionInternal(selectedOption, selectedColumn);
                }
            }
            catch (System.Exception ex)
            {
                this.LogError("While executing selected listview column option an error has occured.", ex);
            }
        }

        /// <summary>
        /// Changes behavior of this ContextMenu in SfgListView.
        /// </summary>
        /// <param name="sender">The opened context menu.</param>
        /// <param name="e">Event parameter.</param>
        protected virtual void ColumnHeaderOptionsContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Sets the check marks of the two sort items from the direction of the column the menu
            // was opened on; None leaves both unchecked. Nothing happens without a selected
            // column.
            try
            {
                ContextMenu columnHeaderCMenu = sender as ContextMenu;

                bool eventWasRaisedByContextMenu = columnHeaderCMenu != null;
                bool columnIsSelected = selectedColumn != null;

                if (eventWasRaisedByContextMenu && columnIsSelected)
                {
                    SortDirection columnSortDirection = selectedColumn.SortDirection;

                    switch (columnSortDirection)
                    {
                        case SortDirection.Ascending:
                            {
                                MenuItem mItemAscSortDirection =
                                    columnHeaderCMenu.FindName(ASCENDING_SORT_DIRCTION_MENUITEM_NAME) as MenuItem;

                                //Mark menu item option 'Sort Ascending' as selected
                                if (mItemAscSortDirection != null)
                                {
                                    mItemAscSortDirection.IsChecked = true;
                                }

                                MenuItem mItemDescSortDirection =
                                    columnHeaderCMenu.FindName(DESCENDING_SORT_DIRECTION_MENUITEM_NAME) as MenuItem;

                                //Mark menu item option 'Sort Descending' as unselected
                                if (mItemDescSortDirection != null)
                                {
                                    mItemDescSortDirection.IsChecked = false;
                                }

                                break;
                            }
                        case SortDirection.Descending:
                            {
                                MenuItem mItemAscSortDirection =
                                    columnHeaderCMenu.FindName(ASCENDING_SORT_DIRCTION_MENUITEM_NAME) as MenuItem;

                                //Mark menu item option 'Sort Ascending' as unselected
                                if (mItemAscSortDirection != null)
                                {
                                    mItemAscSortDirection.IsChecked = false;
                                }

                                MenuItem mItemDescSortDirection =
                                    columnHeaderCMenu.FindName(DESCENDING_SORT_DIRECTION_MENUITEM_NAME) as MenuItem;

                                //Mark menu item option 'Sort Descending' as selected
                                if (mItemDescSortDirection != null)
                                {
                                    mItemDescSortDirection.IsChecked = true;
                                }

                                break;
                            }
                        case SortDirection.None:
                            {
                                //Unmark both menu item options 'Sort Ascending' and 'Descending' because 
                                //sorting is disabled

                                MenuItem mItemAscSortDirection =
                                    columnHeaderCMenu.FindName(ASCENDING_SORT_DIRCTION_MENUITEM_NAME) as MenuItem;

                                //Mark menu item option 'Sort Ascending' as unselected
                                if (mItemAscSortDirection != null)
                                {
                                    mItemAscSortDirection.IsChecked = false;
                                }

                                MenuItem mItemDescSortDirection =
                                    columnHeaderCMenu.FindName(DESCENDING_SORT_DIRECTION_MENUITEM_NAME) as MenuItem;

                                //Mark menu item option 'Sort Descending' as unselected
                                if (mItemDescSortDirection != null)
                                {
                                    mItemDescSortDirection.IsChecked = false;
                                }

                                break;
                            }
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.LogError("While mark specific menuitems as selected in columnheader contextmenu an error has occured.", ex);
            }
            finally
            {
                // Marking the event handled stops Opened from routing further, even when an error
                // was logged.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sets all necessary references to context menu in SfgColumnHeader.
        /// </summary>
        protected virtual void SetColumnsOptionContextMenu()
        {
            // Gives a fresh options menu to each GridViewColumnHeader that has none yet. Headers
            // that already have a menu keep it.
            GridView gridView = GetGridView();
            bool gridViewWasReceived = gridView != null && gridView.Columns != null && gridView.Columns.Count > 0;

            if (gridViewWasReceived)
            {
                foreach (GridViewColumn column in gridView.Columns)
                {
                    if (column.Header != null && column.Header is GridViewColumnHeader)
                    {
                        GridViewColumnHeader columnHeader = column.Header as GridViewColumnHeader;

                        if (columnHeader.ContextMenu == null)
                        {
                            columnHeader.ContextMenu = ColumnHeaderOptionsCMenu;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps ColumnName to column for the SfgColumns currently in the grid. Columns with an
        /// empty name are left out, and with duplicate names the first one wins.
        /// </summary>
        protected virtual Dictionary<string, GridViewColumn> GetListViewColumns()
        {
            Dictionary<string, GridViewColumn> result = new Dictionary<string, GridViewColumn>();

            GridView gridView = GetGridView();
            bool gridViewIsInitialized = gridView != null && gridView.Columns != null && gridView.Columns.Count > 0;

            if (gridViewIsInitialized)
            {
                foreach (GridViewColumn column in gridView.Columns)
                {
                    if (column is SfgColumn)
                    {
                        SfgColumn sfgColumn = column as SfgColumn;

                        bool isValidColumn = !string.IsNullOrEmpty(sfgColumn.ColumnName);

                        if (isValidColumn && !result.ContainsKey(sfgColumn.ColumnName))
                        {
                            result.Add(sfgColumn.ColumnName, column);
                        }
                    }
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Clears view state. With sourceChanged false everything is reset. With true, only the
        /// aspects whose Reset*OnSourceChange flag is set are reset. It works on the current
        /// ItemsSource, which is still the old source when Source_PropertyValueChanged calls it.
        /// </summary>
        protected virtual void Reset(bool sourceChanged = false)
        {
            try
            {
                // ResetColumns runs first, so column sort templates and filters are cleared under
                // the same flag rules as the view.
                HideProgressBar();
                ResetColumns(sourceChanged);

                ICollectionView collectionView = null;

                if (ItemsSource != null)
                {
                    collectionView = CollectionViewSource.GetDefaultView(ItemsSource);
                }

                if (collectionView != null)
                {
                    // All view changes below cause a single refresh when the block ends.
                    using (collectionView.DeferRefresh())
                    {
                        if (!sourceChanged || this.ResetFilteringOnSourceChange)
                        {
                            collectionView.Filter = null;
                        }

                        if (!sourceChanged || this.ResetGroupingOnSourceChange)
                        {
                            if (collectionView.GroupDescriptions != null)
                            {
                                collectionView.GroupDescriptions.Clear();
                            }

                            // The tracked description is kept when grouping is kept, so
                            // Source_PropertyValueChanged can apply it to the new source.
                            this._currentListViewItemsGroupDescription = null;
                        }

                        if (!sourceChanged || this.ResetSortingOnSourceChange)
                        {
                            if (collectionView.SortDescriptions != null)
                            {
                                collectionView.SortDescriptions.Clear();
                            }
                            if (collectionView is ListCollectionView)
                            {
                                ListCollectionView listView = collectionView as ListCollectionView;

                                if (listView != null)
                                {
                                    // Clearing CustomSort detaches the Comparer from this view;
                                    // the Comparer's own sort keys are not cleared.
                                    listView.CustomSort = null;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.LogError("While reseting listview an error has occured.", ex);
            }
        }

        /// <summary>
        /// Resets the SortDirection, header template and filter of each SfgColumn in the grid,
        /// following the same flag rules as Reset. Errors are logged.
        /// </summary>
        protected virtual void ResetColumns(bool sourceChanged)
        {
            try
            {
                GridView gridView = GetGridView();

                bool gridViewWasReceived = gridView != null && gridView.Columns != null && gridView.Columns.Count > 0;
                if (gridViewWasReceived)
                {
                    foreach (GridViewColumn column in gridView.Columns)
                    {
                        SfgColumn sfgColumn = column as SfgColumn;

                        if (sfgColumn != null)
                        {
                            if (!sourceChanged || this.ResetSortingOnSourceChange)
                            {
                                sfgColumn.SortDirection = SortDirection.None;

                                this.SetSortDirectionTemplateForColumn(sfgColumn, SortDirection.None);
                            }

                            if (!sourceChanged || this.ResetFilteringOnSourceChange)
                            {
                                if (sfgColumn.ColumnFilter != null)
                                {
                                    sfgColumn.ColumnFilter.Reset();
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.LogError("While reseting listview columns an error has occured.", ex);
            }
        }

        /// <summary>
        /// Clears the selection and starts filtering the items with the current filter conditions of the columns.
        /// </summary>
        protected virtual void ApplyFilterOnItems()
        {
            try
            {
                // The selection is cleared immediately, while the filtering itself waits for the
                // debounced refresh.
                this.UnselectAll();

                BeginFiltering();
            }
            catch (System.Exception ex)
            {
                this.LogError("While applying custom filter on listview data a following failure has occured.", ex);
            }
        }

        /// <summary>
        /// Sorts by a single column. With a Comparer the sort key replaces any previous keys and is
        /// applied by the debounced refresh. Without one, a SortDescription is set on the default
        /// view immediately. Either way SfgData records the direction, the previously sorted column
        /// loses its direction and template, and lastSortedColumn is updated.
        /// </summary>
        protected virtual void Sort(SfgColumn columnToSort, SortDirection sortDirection)
        {
            if (columnToSort == null)
            {
                throw new ArgumentNullException(nameof(columnToSort));
            }

            // The direction is stored on the column first, so it is set even when an empty
            // ObjectPropertyName prevents any actual sorting below.
            columnToSort.SortDirection = sortDirection;

            ListSortDirection listSortDirection = GetListSortDirectionFrom(sortDirection);

            if (this.Comparer != null)
            {
                if (sortDirection == SortDirection.None)
                {
                    // With None, SfgData's sort directions and the comparer's keys are both
                    // cleared.
                    this.SfgData?.ClearSortDirections();

                    this.Comparer.ClearSort();
                    BeginSorting();
                }
                else if (!string.IsNullOrEmpty(columnToSort.ObjectPropertyName))
                {
                    // Clearing before adding makes this a single-key sort; keys from earlier sorts
                    // or from SfgData are dropped.
                    this.Comparer.ClearSort();
                    this.Comparer.AddSortBy(columnToSort.ObjectPropertyName, listSortDirection);

                    // Assigning a new SfgData runs OnSfgDataChanged. That re-applies the new
                    // object, including Comparer.ClearSort and its SortDirections, before this
                    // sort direction is written into it.
                    if (this.SfgData == null)
                    {
                        this.SfgData = new SfgData();
                    }

                    using (this.SfgData.DeferPropertyChanged())
                    {
                        this.SfgData.ClearSortDirections();
                        this.SfgData.SetSortDirection(columnToSort.ObjectPropertyName, sortDirection);
                    }

                    BeginSorting();
                }
            }
            else
            {
                // Without a Comparer the sort applies at once, inside a single deferred refresh,
                // instead of going through BeginRefresh.
                ListCollectionView listCollectionView = CollectionViewSource.GetDefaultView(this.ItemsSource) as ListCollectionView;

                if (listCollectionView != null)
                {
                    using (listCollectionView.DeferRefresh())
                    {
                        listCollectionView.SortDescriptions.Clear();

                        // For None or an empty property name only the clearing remains, which
                        // leaves the items unsorted.
                        if (columnToSort.SortDirection != SortDirection.None && !string.IsNullOrEmpty(columnToSort.ObjectPropertyName))
                        {
                            SortDescription sortDesc = new SortDescription(columnToSort.ObjectPropertyName, listSortDirection);

                            listCollectionView.SortDescriptions.Add(sortDesc);
                        }

                        if (this.SfgData == null)
                        {
                            this.SfgData = new SfgData();
                        }

                        using (this.SfgData.DeferPropertyChanged())
                        {
                            this.SfgData.ClearSortDirections();
                            this.SfgData.SetSortDirection(columnToSort.ObjectPropertyName, sortDirection);
                        }
                    }
                }
            }

            // Only one column shows a sort at a time, so the previous column returns to None and
            // the unsorted template.
            if (lastSortedColumn != null && !ReferenceEquals(lastSortedColumn, columnToSort))
            {
                lastSortedColumn.SortDirection = SortDirection.None;
                SetSortDirectionTemplateForColumn(lastSortedColumn, SortDirection.None);
            }

            SetSortDirectionTemplateForColumn(columnToSort, sortDirection);

            // Updated even when the new direction is None; the list context menu uses it as the
            // target of the direction items.
            lastSortedColumn = columnToSort;
        }

        /// <summary>
        /// Maps the control's three-state direction onto ListSortDirection. None has no counterpart
        /// and maps to Ascending, so callers must handle None themselves.
        /// </summary>
        protected virtual ListSortDirection GetListSortDirectionFrom(SortDirection sortDirection)
        {
            ListSortDirection listSortDirection = ListSortDirection.Ascending;

            switch (sortDirection)
            {
                case SortDirection.Ascending:
                    {
                        listSortDirection = ListSortDirection.Ascending;
                        break;
                    }
                case SortDirection.Descending:
                    {
                        listSortDirection = ListSortDirection.Descending;
                        break;
                    }
            }

            return listSortDirection;
        }

        /// <summary>
        /// Switches the header template by direction. Only columns with string content get one of
        /// the three templates, and any of them may still be null before Initialize loads the
        /// defaults.
        /// </summary>
        protected virtual void SetSortDirectionTemplateForColumn(SfgColumn column, SortDirection sortDirection)
        {
            if (column == null)
            {
                throw new ArgumentNullException(nameof(column));
            }

            bool columnHeaderContainsStringAsContent = column.Content is string;
            if (columnHeaderContainsStringAsContent)
            {
                bool sortAscending = sortDirection == SortDirection.Ascending;
                if (sortAscending)
                {
                    //change column header template due to column content gets sorted ascending
                    column.HeaderTemplate = AscendingSortedColumnHeaderTemplate;
                }
                else
                {
                    bool sortDescending = sortDirection == SortDirection.Descending;
                    if (sortDescending)
                    {
                        //change column header template due to column content gets sorted descending
                        column.HeaderTemplate = DescendingSortedColumnHeaderTemplate;
                    }
                    else
                    {
                        //change column header template to default due to sorting is not active for column
                        column.HeaderTemplate = UnsortedColumnHeaderTemplate;
                    }
                }
            }
            else
            {
                // Non-string content gets no template, so the content is shown with its own
                // presentation instead of a sort template.
                column.HeaderTemplate = null;
            }
        }

        /// <summary>
        /// Resets every column and its header to automatic width.
        /// </summary>
        protected virtual void FitColumnSizes()
        {
            GridView gridView = GetGridView();
            bool gridViewWasReceived = gridView != null && gridView.Columns != null && gridView.Columns.Count > 0;

            if (gridViewWasReceived)
            {
                foreach (GridViewColumn column in gridView.Columns)
                {
                    // Setting Width to its current actual value and then to NaN changes the
                    // property twice. That forces a GridViewColumn already at NaN to measure its
                    // content again instead of ignoring an unchanged value.
                    column.Width = column.ActualWidth;
                    column.Width = double.NaN;

                    if (column.Header is GridViewColumnHeader header)
                    {
                        header.Width = double.NaN;
                    }
                }
            }
        }

        /// <summary>
        /// Hides a column instead of discarding it: its name moves to the hidden dictionary, it
        /// leaves the grid and ColumnRemoved is raised. AlwaysVisible columns only trigger an
        /// information message box and stay.
        /// </summary>
        protected virtual void RemoveColumn(SfgColumn column)
        {
            if (column == null)
            {
                throw new ArgumentNullException(nameof(column));
            }

            GridView gridView = GetGridView();
            if (gridView != null)
            {
                if (column != null && column.AlwaysVisible)
                {
                    var message = string.Format(Messages.ColumnCanNotBeRemovedFromTable, column.ColumnName);
                    CustomMessageBoxWindow.Show(Messages.InfoMessage_Title, Messages.RemovingColumn, message, MessageBoxImage.Information);
                    return;
                }

                // The column is moved from the visible to the hidden dictionary under its
                // ColumnName, so the column selection window still offers it.
                bool visibleColumnsDictContainsColumn = _visibleListViewClmnsDictionary != null && _visibleListViewClmnsDictionary.ContainsKey(column.ColumnName);
                if (visibleColumnsDictContainsColumn)
                {
                    _visibleListViewClmnsDictionary.Remove(column.ColumnName);
                }
                if (_hiddenListViewClmnsDictionary != null)
                {
                    _hiddenListViewClmnsDictionary.Add(column.ColumnName, column);
                }

                bool columnsWasReceivedAndCanBeRemoved = gridView.Columns != null && gridView.Columns.Count > 0;
                // ColumnRemoved is raised only when the grid had columns to remove from.
                if (columnsWasReceivedAndCanBeRemoved)
                {
                    gridView.Columns.Remove(column);
                    OnColumnRemoved(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Clears grouping on the ItemsSource's default view right away, not through the debounced
        /// refresh, and forgets the tracked description. Without an ItemsSource or a
        /// ListCollectionView nothing changes.
        /// </summary>
        protected virtual void RemoveItemsGrouping()
        {
            ListCollectionView listCollectionView = null;

            if (ItemsSource != null)
            {
                listCollectionView = CollectionViewSource.GetDefaultView(ItemsSource) as ListCollectionView;
            }

            if (listCollectionView != null)
            {
                using (listCollectionView.DeferRefresh())
                {
                    listCollectionView.GroupDescriptions.Clear();

                    this._currentListViewItemsGroupDescription = null;
                }
            }
        }

        /// <summary>
        /// Gets instance of GroupDescription of wpf framework based on given column for item grouping of listview.
        /// </summary>
        protected virtual GroupDescription GetGroupDescriptionFor(SfgColumn column)
        {
            if (column == null)
            {
                throw new ArgumentNullException(nameof(column));
            }
            // A column without ObjectPropertyName cannot be grouped, and this throws
            // ArgumentException instead of building an empty description.
            if (column.ObjectPropertyName == null)
            {
                throw new ArgumentException(
                    "Creating an instance of GroupDescription class to group items of given column failed. No property name was assigned to given column.");
            }

            GroupDescription result = null;

            // Names starting with # or ! get a SpecialPropertyGroupDescription; all other names
            // are grouped by ordinary property path.
            if (column.ObjectPropertyName.StartsWith("#")
                || column.ObjectPropertyName.StartsWith(@"!"))
            {
                result = new SpecialPropertyGroupDescription(column.ObjectPropertyName, this.GroupNamesConverter);
            }
            else
            {
                // Grouping with OrdinalIgnoreCase puts values that differ only in letter case,
                // such as Alpha and ALPHA, into the same group.
                result = new PropertyGroupDescription(column.ObjectPropertyName, this.GroupNamesConverter, StringComparison.OrdinalIgnoreCase);
            }

            return result.Optimize(StringComparison.Ordinal);
        }

        /// <summary>
        /// Tells the group name converter which property and column are being grouped. It throws
        /// when the converter is not an IGroupNameConverter, which is why ApplyColumnOptionInternal
        /// checks first.
        /// </summary>
        protected virtual void SetColumnInfosInGroupNamesConverter(SfgColumn column)
        {
            if (column == null)
            {
                throw new ArgumentNullException(nameof(column));
            }

            bool converterIsGroupNameConverter = GroupNamesConverter is IGroupNameConverter;
            if (!converterIsGroupNameConverter)
            {
                throw new InvalidOperationException(
                    @"Setting necessary infos about column in items group converter is not possible. Reference to converter is null or converter does not implement IGroupNameConverter interface.");
            }

            ((IGroupNameConverter)GroupNamesConverter).GroupingByProperty = column.ObjectPropertyName;
            ((IGroupNameConverter)GroupNamesConverter).GroupingForColumn = column.ColumnName;
        }
        #endregion

        #region Callbacks of SfgListView
        /// <summary>
        /// Records a column's new filter data in SfgData under its ObjectPropertyName and, once the
        /// template exists, clears the selection and queues filtering.
        /// </summary>
        protected virtual void SfgColumn_FilterInputChanged(object source, FilterRoutedEventArgs e)
        {
            try
            {
                if (source is SfgColumn column)
                {
                    var filterValue = e.Filter.GetFilterData();

                    // When there is no SfgData yet, the new object is filled before it is
                    // assigned. OnSfgDataChanged then applies it with this filter already present.
                    if (this.SfgData == null)
                    {
                        var data = new SfgData();
                        data.SetFilterData(column.ObjectPropertyName, filterValue);
                        this.SfgData = data;
                    }
                    else
                    {
                        this.SfgData.SetFilterData(column.ObjectPropertyName, filterValue);
                    }
                }

                // Before the template is applied, the filter is only recorded; Initialize applies
                // SfgData later.
                if (this.Template != null)
                {
                    ApplyFilterOnItems();
                }
            }
            finally
            {
                // The routed event is always marked handled, even if recording throws, so it does
                // not bubble to outer elements.
                e.Handled = true;
            }
        }

        protected virtual void GridView_ColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or move in the grid's columns re-applies the whole SfgData.
            ApplySfgData(SfgData);
        }

        protected virtual void SfgColumn_FilterPopupOpening(object source, FilterRoutedEventArgs e)
        {
            // Opening a column's filter popup clears the row selection.
            UnselectAll();
        }

        /// <summary>
        /// Remembers the column under the right mouse button before the header's context menu
        /// opens. ColumnOptionMenuItem_Click and ColumnHeaderOptionsContextMenu_Opened act on it. A
        /// header without an SfgColumn sets it to null.
        /// </summary>
        protected virtual void GridViewColumnHeader_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            GridViewColumnHeader columnHeader = sender as GridViewColumnHeader;

            if (columnHeader != null)
            {
                selectedColumn = columnHeader.Column as SfgColumn;
            }
        }

        /// <summary>
        /// Header clicks cycle a sortable column through unsorted, ascending, descending and back
        /// to unsorted. For example, clicking an ascending column requests DescendingColumnSort.
        /// </summary>
        protected virtual void ColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader columnHeader = e.OriginalSource as GridViewColumnHeader;

            try
            {
                if (columnHeader != null)
                {
                    SfgColumn column = columnHeader.Column as SfgColumn;

                    // Clicks on the padding header, which fills the space after the last column,
                    // are ignored.
                    if (column != null && column.IsSortable && columnHeader.Role != GridViewColumnHeaderRole.Padding)
                    {
                        ColumnOptions selectedOption = ColumnOptions.DisableSorting;

                        if (column.SortDirection == SortDirection.Ascending)
                        {
                            selectedOption = ColumnOptions.DescendingColumnSort;
                        }
                        else if (column.SortDirection == SortDirection.None)
                        {
                            selectedOption = ColumnOptions.AscendingColumnSort;
                        }
                        else if (column.SortDirection == SortDirection.Descending)
                        {
                            selectedOption = ColumnOptions.DisableSorting;
                        }

                        ApplyColumnOptionInternal(selectedOption, column);
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.LogError("While click on listview column header an error has occured.", ex);
            }
        }

        /// <summary>
        /// Copies the scroll viewer's offsets into the two offset properties. Setting InEvent first
        /// makes their callbacks skip scrolling the viewer back to the same position, and the
        /// previous state is restored in finally.
        /// </summary>
        private void ListViewScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // While an offset callback is scrolling the viewer, the state is Disabled and the
            // resulting scroll event is not copied back.
            if (_scrollEventState == DependencyPropertyEventState.Disabled)
            {
                return;
            }

            var lastState = _scrollEventState;
            _scrollEventState = DependencyPropertyEventState.InEvent;
            try
            {
                if (listViewScrollViewer != null)
                {
                    VerticalScrollOffset = listViewScrollViewer.VerticalOffset;
                    HorizontalScrollOffset = listViewScrollViewer.HorizontalOffset;
                }
            }
            catch (Exception ex)
            {
                this.LogError("An exception was thrown while handling the scroll change.", ex);
            }
            finally
            {
                _scrollEventState = lastState;
            }
        }
        #endregion

        #region Protected static methods

        #region Listview size changed
        /// <summary>
        /// Event handler for the ListView.SizeChanged event that corrects the size of the last
        /// column when the size of the ListView changes. Sometimes an unnecessary horizontal
        /// scrollbar is shown, this method gets rid of it in the last column of the Grid.
        /// </summary>
        protected static void ListView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ListView listView = sender as ListView;

            // Only a loaded list has valid ActualWidth values to work with.
            if (listView.IsLoaded)
            {
                SetColumnWidths(listView);
            }
        }

        /// <summary>
        /// Makes the columns fill the list width exactly by giving the difference to the last
        /// column. For example, a 500-wide list with columns 100, 150 and 200 gives 500 - 450 = 50,
        /// so the last column becomes 250.
        /// </summary>
        protected static void SetColumnWidths(ListView listView)
        {
            if (listView != null && listView.View != null && listView.View is GridView &&
                ((GridView)listView.View).Columns != null && ((GridView)listView.View).Columns.Count > 0)
            {
                double adjustWidthIgnoreLastCol = 0.0;
                double newLastColWidth = 0.0;

                GridView gv = listView.View as GridView;

                foreach (GridViewColumn col in gv.Columns)
                {
                    newLastColWidth += col.ActualWidth;
                }

                adjustWidthIgnoreLastCol = listView.ActualWidth - newLastColWidth;

                // The shrink is capped at the last column's width, so it never goes below 0. For
                // example, a 200-wide list with the same columns gives -250, capped at -200, so
                // the last column becomes 0.
                if (adjustWidthIgnoreLastCol < 0.0)
                {
                    adjustWidthIgnoreLastCol = Math.Max(adjustWidthIgnoreLastCol, -1.0 * gv.Columns[gv.Columns.Count - 1].ActualWidth);
                }

                gv.Columns[gv.Columns.Count - 1].Width = gv.Columns[gv.Columns.Count - 1].ActualWidth + adjustWidthIgnoreLastCol;
            }
        }
        #endregion

        #region Property callbacks
        protected static void IsProgressBarShown_PropertyValueChanged(DependencyObject dpObject,
            DependencyPropertyChangedEventArgs e)
        {
            // Anything other than an SfgListView is ignored.
            SfgListView listView = dpObject as SfgListView;

            if (listView == null)
            {
                return;
            }

            bool progressBarIsShown = listView.IsProgressBarShown;
            if (progressBarIsShown)
            {
                listView.ShowProgressBar();
            }
            else
            {
                listView.HideProgressBar();
            }
        }
        #endregion

        /// <summary>
        /// Sets the attached DisableAlternation value on a view mode;
        /// ViewModes_PropertyValueChanged reads it when that mode is selected.
        /// </summary>
        public static void SetDisableAlternation(ViewMode target, bool value)
        {
            target.SetValue(DisableAlternationProperty, value);
        }

        public static bool GetDisableAlternation(ViewMode target)
        {
            return (bool)target.GetValue(DisableAlternationProperty);
        }

        /// <summary>
        /// Keeps the header scroll bar rule from Initialize up to date as items come and go.
        /// Exceptions here are swallowed so item updates are never interrupted.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            try
            {
                if (Items != null)
                {
                    if (Items.Count == 0)
                    {
                        if (headerScrollViewer != null)
                        {
                            headerScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                        }
                    }
                    else if (headerScrollViewer != null)
                    {
                        headerScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                    }
                }
            }
            catch { }
        }

        #region Callbacks
        /// <summary>
        /// A new comparer gets the stored sort directions by re-applying the whole SfgData.
        /// </summary>
        protected static void OnComparerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sfgListView = d as SfgListView;

            if (sfgListView != null)
            {
                sfgListView.ApplySfgData(sfgListView.SfgData);
            }
        }

        /// <summary>
        /// Runs whenever Source changes. A new non-null source resets the previous source's state
        /// according to the flags, becomes ItemsSource, and gets kept sorting, filtering and
        /// grouping re-applied immediately. Queued column options are replayed only for the first
        /// source. A null Source resets, detaches ItemsSource and drops queued options.
        /// </summary>
        protected static void Source_PropertyValueChanged(DependencyObject dpObject, DependencyPropertyChangedEventArgs e)
        {
            SfgListView sfgListView = dpObject as SfgListView;
            var enumerable = e.NewValue as IEnumerable;

            if (sfgListView != null)
            {
                if (enumerable != null)
                {
                    var previousOptions = false;

                    // Assigning the same collection again skips the reset, but ItemsSource is
                    // still set and queued options are discarded.
                    if (!ReferenceEquals(enumerable, sfgListView._lastItemsSourceList))
                    {
                        if (sfgListView._lastItemsSourceList != null)
                        {
                            // Reset runs before ItemsSource is replaced, so it clears the old
                            // source's view, keeping only what the flags protect.
                            sfgListView.Reset(true);
                        }
                        else
                        {
                            // There was no earlier source, so options queued by ApplyColumnOption
                            // are replayed below.
                            previousOptions = true;
                        }

                        sfgListView._lastItemsSourceList = enumerable;
                    }

                    // Set -new- items source
                    sfgListView.ItemsSource = enumerable;

                    // Apply sorting on items source if sfglistview is permitted to do this.
                    if (!sfgListView.ResetSortingOnSourceChange)
                    {
                        // Kept aspects are applied synchronously here, without the debounced
                        // refresh, so the new source appears already sorted.
                        sfgListView.InternalApplySorting();
                    }

                    // Apply filter on items source if sfglistview is permitted to do this.
                    if (!sfgListView.ResetFilteringOnSourceChange)
                    {
                        sfgListView.InternalApplyFilter();
                    }

                    // Apply grouping on items source if sfglistview is permitted to do this.
                    if (!sfgListView.ResetGroupingOnSourceChange)
                    {
                        // Re-applies the description remembered before the source change; Reset
                        // kept it because grouping is not being reset.
                        sfgListView.InternalApplyGrouping(sfgListView._currentListViewItemsGroupDescription);
                    }

                    if (previousOptions)
                    {
                        if (sfgListView._optionsAppliedBeforeItemsSourceIsLoaded != null)
                        {
                            try
                            {
                                // Apply options that should be applied to the source, were received but not available at this time.
                                sfgListView.ApplyOptionsOnSource(sfgListView._optionsAppliedBeforeItemsSourceIsLoaded);
                            }
                            finally
                            {
                                // The queue is emptied in finally, so a failing option is not
                                // replayed again with the next source.
                                sfgListView._optionsAppliedBeforeItemsSourceIsLoaded.Clear();
                            }
                        }
                    }
                    else if (sfgListView._optionsAppliedBeforeItemsSourceIsLoaded != null)
                    {
                        // Options queued before a later source are dropped, since they were only
                        // meant for the first one.
                        sfgListView._optionsAppliedBeforeItemsSourceIsLoaded.Clear();
                    }
                }
                else
                {
                    // Unset source
                    sfgListView.Reset(true);
                    // Reset(true) ran against the outgoing source; clearing the reference makes
                    // the next non-null Source count as a first load again.
                    sfgListView._lastItemsSourceList = null;
                    sfgListView.ItemsSource = null;

                    // Clear all items which should be applied to the source, but the source was removed.
                    sfgListView._optionsAppliedBeforeItemsSourceIsLoaded?.Clear();
                }
            }
        }

        /// <summary>
        /// Moves the ColumnsChanged subscription from the old provider to the new one, removing
        /// before adding so the handler is attached once, then synchronizes the dynamic columns.
        /// </summary>
        protected static void ColumnProvider_PropertyValueChanged(DependencyObject dpObject, DependencyPropertyChangedEventArgs e)
        {
            if (dpObject is SfgListView listView)
            {
                if (e.OldValue is IDynamicColumnProvider oldProvider)
                {
                    oldProvider.ColumnsChanged -= listView.ColumnsProvider_ColumnsChanged;
                }
                if (e.NewValue is IDynamicColumnProvider newProvider)
                {
                    newProvider.ColumnsChanged -= listView.ColumnsProvider_ColumnsChanged;
                    newProvider.ColumnsChanged += listView.ColumnsProvider_ColumnsChanged;
                }
                listView.UpdateDynamicColumns();
            }
        }

        /// <summary>
        /// A provider's ColumnsChanged re-runs the synchronization; a provider that failed to
        /// initialize is retried here too.
        /// </summary>
        protected virtual void ColumnsProvider_ColumnsChanged(object sender, EventArgs e)
        {
            UpdateDynamicColumns();
        }

        /// <summary>
        /// Callback of the ViewMode property. It handles row alternation for the new mode, lets the
        /// mode apply itself to the list and updates the view mode check marks. A null mode is
        /// ignored.
        /// </summary>
        protected static void ViewModes_PropertyValueChanged(DependencyObject dpObject, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                SfgListView orgViewMode = dpObject as SfgListView;
                var selectedViewMode = e.NewValue as ViewMode;

                var orgViewModeNotNull = orgViewMode != null;
                var selViewModeNotNull = selectedViewMode != null;

                if (orgViewModeNotNull && selViewModeNotNull)
                {
                    if (GetDisableAlternation(selectedViewMode))
                    {
                        // The list's own AlternationCount is saved only while the field is still
                        // 0. For example, a list with AlternationCount 2 switched to a mode with
                        // DisableAlternation saves 2 and sets 0; switching to a mode without it
                        // restores 2.
                        if (orgViewMode.alternationCount == 0)
                        {
                            orgViewMode.alternationCount = orgViewMode.AlternationCount;
                        }

                        orgViewMode.AlternationCount = 0;
                    }
                    else if (orgViewMode.AlternationCount == 0)
                    {
                        orgViewMode.AlternationCount = orgViewMode.alternationCount;
                    }

                    selectedViewMode.ApplyTo(orgViewMode);

                    orgViewMode.UpdateContextMenu(updateViewMode: true);
                }
            }
            catch (System.Exception ex)
            {
                // The callback is static, so errors are logged against the type.
                typeof(SfgListView).LogError("While changing viewmode in listview an error has occured.", ex);
            }
        }



        /// <summary>
        /// Detaches the Opened handler while the control is out of the tree.
        /// </summary>
        protected virtual void SfgListView_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.ContextMenu != null)
            {
                ContextMenu.Opened -= ContextMenu_Opened;
            }
        }

        /// <summary>
        /// Re-attaches on every load; removing first prevents a duplicate handler when Loaded fires
        /// again.
        /// </summary>
        protected virtual void SfgListView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.ContextMenu != null)
            {
                ContextMenu.Opened -= ContextMenu_Opened;
                ContextMenu.Opened += ContextMenu_Opened;
            }
        }

        #endregion


        #endregion

        #region Protected

        /// <summary>
        /// Apply new options on SfgListView.ItemsSource,
        /// if it is available, which could not be applied 
        /// due to ItemsSource is missing.
        /// </summary>
        /// <param name="optionsToApply">Options, which should be applied on ItemsSource</param>
        protected virtual void ApplyOptionsOnSource(List<Tuple<ColumnOptions, SfgColumn>> optionsToApply)
        {
            // Options are replayed in the order they were requested, through
            // ApplyColumnOptionInternal, so they cannot be queued a second time.
            if (optionsToApply != null)
            {
                foreach (Tuple<ColumnOptions, SfgColumn> selectedOption in optionsToApply)
                {
                    ApplyColumnOptionInternal(selectedOption.Item1, selectedOption.Item2);
                }
            }
        }

        protected virtual void OnColumnRemoved(EventArgs e)
        {
            // Raises ColumnRemoved when anyone is subscribed.
            this.ColumnRemoved?.Invoke(this, e);
        }

        /// <summary>
        /// Queues a sorting, filtering or grouping refresh. Flags accumulate under the lock. The
        /// first request starts the background task, and later ones signal it to wait again. For
        /// example, three BeginSorting calls 50 ms apart produce one sorting pass about 110 ms
        /// after the last call.
        /// </summary>
        protected virtual void BeginRefresh(RefreshFlags flags, GroupDescription groupDescription)
        {
            lock (locker)
            {
                _refreshFlags |= flags;

                // Only grouping requests replace the pending description, so the last grouping
                // request wins.
                if ((flags & RefreshFlags.Grouping) != 0)
                {
                    _newGroupDescription = groupDescription;
                }

                if (_refreshTask == null)
                {
                    _refreshTask = Task.Run(InternalAsyncRefresh);
                }
                else
                {
                    _refreshRestartEvent.Set();
                }
            }
        }
        /// <summary>
        /// Runs on the thread pool. It waits until 110 ms pass without a restart signal, takes the
        /// accumulated flags and description under the lock, then applies them on the UI thread.
        /// </summary>
        protected void InternalAsyncRefresh()
        {
            // The AutoResetEvent resets itself after each successful wait, so every new request
            // extends the wait by another 110 ms.
            while (_refreshRestartEvent.WaitOne(110))
            {
            }

            RefreshFlags refreshFlags = RefreshFlags.None;
            GroupDescription newGroupDescription = null;

            bool mustRestart;

            lock (locker)
            {
                // If in the meantime another refresh assignment was set, do a full restart again.
                mustRestart = _refreshRestartEvent.WaitOne(0);

                // A request that arrived just before the lock was taken makes the whole wait start
                // over, and the pending flags are left in place for that later pass.
                if (!mustRestart)
                {
                    refreshFlags = _refreshFlags;
                    _refreshFlags = RefreshFlags.None;
                    newGroupDescription = _newGroupDescription;
                    _newGroupDescription = null;
                    // Clearing the task reference means the next BeginRefresh starts a new task
                    // instead of only signalling.
                    _refreshTask = null;
                }
            }

            if (mustRestart)
            {
                // The restart runs on the same thread by recursion, after the lock has been
                // released.
                InternalAsyncRefresh();
                return;
            }

            // The InternalApply* methods require the UI thread and run in a fixed order: sorting,
            // then filtering, then grouping.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if ((refreshFlags & RefreshFlags.Sorting) != 0)
                {
                    InternalApplySorting();
                }

                if ((refreshFlags & RefreshFlags.Filtering) != 0)
                {
                    InternalApplyFilter();
                }

                if ((refreshFlags & RefreshFlags.Grouping) != 0)
                {
                    InternalApplyGrouping(newGroupDescription);
                }
            }));
        }

        protected virtual void BeginFiltering()
        {
            // Filtering needs no description; the filters are read from the columns when the
            // refresh runs.
            BeginRefresh(RefreshFlags.Filtering, null);
        }

        protected virtual void BeginGrouping(GroupDescription groupDescription)
        {
            // The description is remembered at once, so a Source change before the refresh can
            // still re-apply it.
            this._currentListViewItemsGroupDescription = groupDescription;
            BeginRefresh(RefreshFlags.Grouping, groupDescription);
        }

        protected virtual void BeginSorting()
        {
            BeginRefresh(RefreshFlags.Sorting, null);
        }

        /// <summary>
        /// Generate a new listViewItem.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Each row is generated as a CustomListViewItem container.
            return new CustomListViewItem();
        }

        /// <summary>
        /// Apply the filter conditions to the item source.
        /// </summary>
        protected virtual void InternalApplyFilter()
        {
            // Throws when called off the UI thread, which BeginRefresh's dispatcher call ensures.
            Dispatcher.VerifyAccess();

            if (CustomFilter != null && this.ItemsSource != null)
            {
                // The filter receives a new collection with the column filters visible right now,
                // so filters of columns hidden since then no longer apply.
                CustomFilter.FiltersToApply = ColumnFilters;

                ListCollectionView listCollectionView = CollectionViewSource.GetDefaultView(this.ItemsSource) as ListCollectionView;

                if (listCollectionView != null)
                {
                    using (listCollectionView.DeferRefresh())
                    {
                        // Assigning Filter inside DeferRefresh makes the view filter its items
                        // once, when the block ends.
                        listCollectionView.Filter = CustomFilter.FilterMethod;
                    }
                }
            }
        }

        /// <summary>
        /// Apply grouping of listview items based on the given group description.
        /// </summary>
        protected virtual void InternalApplyGrouping(GroupDescription groupDescription)
        {
            // Puts a single group description on the ItemsSource's default view. A null
            // description or missing source changes nothing, so this never removes grouping.
            Dispatcher.VerifyAccess();

            if (groupDescription != null && this.ItemsSource != null)
            {
                ListCollectionView listCollectionView =
                    CollectionViewSource.GetDefaultView(this.ItemsSource) as ListCollectionView;

                if (listCollectionView != null)
                {
                    bool groupingNeedsToBeApplied = true;
                    // If the one existing description already groups by the same property or field
                    // name (ordinal comparison), it is kept and the view is not regrouped.
                    if (listCollectionView.GroupDescriptions.Count == 1)
                    {
                        GroupDescription grpdDesc = listCollectionView.GroupDescriptions[0];
                        if (grpdDesc is PropertyGroupDescription && groupDescription is PropertyGroupDescription)
                        {
                            var propName1 = ((PropertyGroupDescription)grpdDesc).PropertyName;
                            var propName2 = ((PropertyGroupDescription)groupDescription).PropertyName;
                            if (string.Equals(propName1, propName2, StringComparison.Ordinal))
                            {
                                groupingNeedsToBeApplied = false;
                            }
                        }
                        else if (grpdDesc is SpecialPropertyGroupDescription && groupDescription is SpecialPropertyGroupDescription)
                        {
                            var fieldName1 = ((SpecialPropertyGroupDescription)grpdDesc).FieldName;
                            var fieldName2 = ((SpecialPropertyGroupDescription)groupDescription).FieldName;
                            if (string.Equals(fieldName1, fieldName2, StringComparison.Ordinal))
                            {
                                groupingNeedsToBeApplied = false;
                            }
                        }
                    }

                    if (groupingNeedsToBeApplied)
                    {
                        // Any other existing grouping is replaced, so at most one description
                        // remains.
                        using (listCollectionView.DeferRefresh())
                        {
                            listCollectionView.GroupDescriptions.Clear();
                            listCollectionView.GroupDescriptions.Add(groupDescription);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Apply a new sorting order from the current comparer object to the item source.
        /// </summary>
        protected virtual void InternalApplySorting()
        {
            // Hands the Comparer to the ItemsSource's default view as CustomSort. Grouping is
            // lifted while the sort changes, and without a Comparer nothing is changed.
            Dispatcher.VerifyAccess();

            ListCollectionView listCollectionView = null;

            if (this.ItemsSource != null)
            {
                listCollectionView = CollectionViewSource.GetDefaultView(this.ItemsSource) as ListCollectionView;
            }

            if (listCollectionView != null && Comparer != null)
            {
                List<GroupDescription> currentGroupDescription = null;

                // If there is currently any grouping available, temporary remove it.
                if (listCollectionView.GroupDescriptions?.Count > 0)
                {
                    // The current descriptions are copied before clearing, so exactly the same
                    // objects can be re-added in their original order.
                    currentGroupDescription = new List<GroupDescription>(listCollectionView.GroupDescriptions);
                    using (listCollectionView.DeferRefresh())
                    {
                        listCollectionView.GroupDescriptions?.Clear();
                    }
                }
                
                using (listCollectionView.DeferRefresh())
                {
                    // With no sort keys CustomSort is removed. The exception is the ActivityLine
                    // order type, which keeps the comparer installed even without keys.
                    if (Comparer.GetSortByList() == null ||
                        (Comparer.GetSortByList().Count == 0 && Comparer.ListViewItemsOrderType != ListViewItemsOrderType.ActivityLine))
                    {
                        listCollectionView.CustomSort = null;
                    }
                    else
                    {
                        listCollectionView.CustomSort = Comparer;
                    }
                }

                // Each deferred block refreshes the view when it ends; re-adding the groups here
                // rebuilds them over the newly sorted items.
                if (currentGroupDescription != null)
                {
                    // And re-add grouping if there was a grouping before the sorting was applied.
                    using (listCollectionView.DeferRefresh())
                    {
                        foreach (var grp in currentGroupDescription)
                        {
                            listCollectionView.GroupDescriptions.Add(grp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Is called while the user uses the grip thumb of a column header of listview to resize this column
        /// and keeps the width of the column within its minimum and maximum width.
        /// </summary>
        /// <param name="sender">Reference to object which raised the event.</param>
        /// <param name="e">Some information about this event.</param>
        protected virtual void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Runs for every thumb drag in the list, including drags already handled, and acts
            // only on the gripper thumb of a column header.
            Thumb thumb = e.OriginalSource as Thumb;

            bool validArgsPassed = thumb != null && thumb.TemplatedParent is GridViewColumnHeader;
            if (!validArgsPassed)
            {
                return;
            }

            GridViewColumnHeader columnHeader = thumb.TemplatedParent as GridViewColumnHeader;
            // Keeps a column within its header's limits. For example, with MinWidth 40 a drag down
            // to 30 sets the width back to 40.
            if (columnHeader.Column.ActualWidth < columnHeader.MinWidth)
            {
                columnHeader.Column.Width = columnHeader.MinWidth;
            }
            if (columnHeader.Column.ActualWidth > columnHeader.MaxWidth)
            {
                columnHeader.Column.Width = columnHeader.MaxWidth;
            }
        }
        #endregion

        #region Private object fields

        /// <summary>
        /// The last non-null Source seen. A null value means no source has arrived yet, and
        /// ApplyColumnOption then queues options.
        /// </summary>
        private IEnumerable _lastItemsSourceList;
        #endregion

        #region Protected object fields
        /// <summary>
        /// Column under the last right mouse button down on a header, used by the header options
        /// menu.
        /// </summary>
        protected SfgColumn selectedColumn = null;
        /// <summary>
        /// Column most recently passed to Sort. It is used to reset that column's template when
        /// another column is sorted, and as the target of the direction menu items.
        /// </summary>
        protected SfgColumn lastSortedColumn = null;

        /// <summary>
        /// Template parts found by GetInnnerElementReferences; they stay null until the template is
        /// applied or when a part is missing.
        /// </summary>
        protected FrameworkElement progressBar = null;
        protected ScrollViewer listViewScrollViewer = null;
        protected ScrollViewer headerScrollViewer;

        /// <summary>
        /// AlternationCount saved before a view mode disabled alternation; 0 means nothing has been
        /// saved yet.
        /// </summary>
        protected int alternationCount;

        /// <summary>
        /// Signalled by BeginRefresh while a refresh task is waiting, to make it start its 110 ms
        /// wait over.
        /// </summary>
        private readonly AutoResetEvent _refreshRestartEvent = new AutoResetEvent(false);
        /// <summary>
        /// Flags accumulated since the last refresh pass; read and cleared only under locker.
        /// </summary>
        private RefreshFlags _refreshFlags = RefreshFlags.None;
        /// <summary>
        /// The running debounce task, or null when none is pending; read and written only under
        /// locker.
        /// </summary>
        private Task _refreshTask = null;
        /// <summary>
        /// Description for the next grouping pass, handed over under locker and cleared once it has
        /// been taken.
        /// </summary>
        private GroupDescription _newGroupDescription;

        #endregion

        /// <summary>
        /// Coordinates the scroll viewer and the offset properties: InEvent while scroll events are
        /// copied into the properties, Disabled while property changes scroll the viewer, Active
        /// otherwise.
        /// </summary>
        private DependencyPropertyEventState _scrollEventState = DependencyPropertyEventState.Active;

    }
}
