/*
 * Drives an options window built from template parts: a tree of option pages, an items control
 * listing options, a search box and a progress element. Initialize runs on every template
 * application; it detaches handlers from the previous parts, fetches the new parts, and subscribes
 * to them and to the view model in DataContext. Tree selection and the view model's SelectedPage
 * are kept in step in both directions. Typing in the search box shows the progress element and
 * starts a view model search, which hides the element again when it finishes or is cleared. The
 * option list is regrouped by GroupTitle after page changes and finished searches.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Controls;
using Obsalin.NETClient.Options.Common;

namespace Obsalin.NETClient.Options.Controls
{
  [TemplatePart(Name = "PART_OptionGroupsTreeView", Type = typeof (TreeView))]
  [TemplatePart(Name = "PART_OptionItemsCtrl", Type = typeof (ItemsControl))]
  [TemplatePart(Name = "PART_SearchBox", Type = typeof (SearchBox))]
  [TemplatePart(Name = "PART_ProgressBar", Type = typeof (FrameworkElement))]
  public class OptionsManagementControl : Control
  {
    /// <summary>
    /// Name of the property on each listed option item that UpdateGroupDescriptions groups the
    /// option list by.
    /// </summary>
    protected const string OPTION_PROPERTY_TO_GROUP_BY = "GroupTitle";

    /// <summary>
    /// Style for the tree's page items; defaults to null, and this class itself never reads it.
    /// </summary>
    public static readonly DependencyProperty OptionPageTreeViewItemStyleProperty =
      DependencyProperty.Register("OptionPageTreeViewItemStyle", typeof(Style), typeof(OptionsManagementControl),
        new PropertyMetadata(null));

    /// <summary>
    /// Template parts found by GetInnerElementReferences; each stays null before the template is
    /// applied or when the template lacks it, which is why every use checks for null.
    /// </summary>
    protected TreeView optionGroupsTreeView;
    protected ItemsControl optionItemsControl;
    protected FrameworkElement progressBar;
    protected SearchBox searchBox;

    static OptionsManagementControl()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof (OptionsManagementControl), new FrameworkPropertyMetadata(typeof (OptionsManagementControl)));
      IsTabStopProperty.OverrideMetadata(typeof(OptionsManagementControl), new FrameworkPropertyMetadata(false));
    }

    public OptionsManagementControl()
    {
    }

    /// <summary>
    /// Reads DataContext as the user option view model and yields null for any other type. Its
    /// events are subscribed in Initialize, so the view model should be in place before the
    /// template is applied for its events to reach this control.
    /// </summary>
    public Obsalin.NETClient.Options.ViewModels.UserOptionManagementViewModel ManagementViewModel
    {
      get { return DataContext as Obsalin.NETClient.Options.ViewModels.UserOptionManagementViewModel; }
      set { DataContext = value; }
    }

    public Style OptionPageTreeViewItemStyle
    {
      get { return (Style) GetValue(OptionPageTreeViewItemStyleProperty); }
      set { SetValue(OptionPageTreeViewItemStyleProperty, value); }
    }

    [SuppressMessage("ReSharper", "VirtualMemberNeverOverriden.Global")]
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      Initialize();
    }

    /// <summary>
    /// Puts text into the search box; before the template is applied there is no box, and the call
    /// does nothing.
    /// </summary>
    public void SetSearchText(string searchText)
    {
      if (searchBox != null)
      {
        searchBox.Text = searchText;
      }
    }

    protected virtual void Initialize()
    {
      try
      {
        // Detaching runs before the part fields are replaced, so it unsubscribes from the previous
        // template's parts and old handlers stop firing on them.
        RemoveEventHandlers();
        GetInnerElementReferences();
        SetEventHandlers();
      }
      catch (Exception ex)
      {
        this.LogError("While initialization of options management control an error has occured.", ex);
      }
    }

    protected virtual void GetInnerElementReferences()
    {
      try
      {
        if (Template != null)
        {
          optionGroupsTreeView = Template.FindName("PART_OptionGroupsTreeView", this) as TreeView;
          optionItemsControl = Template.FindName("PART_OptionItemsCtrl", this) as ItemsControl;
          searchBox = Template.FindName("PART_SearchBox", this) as SearchBox;
          progressBar = Template.FindName("PART_ProgressBar", this) as FrameworkElement;
        }
      }
      catch (Exception ex)
      {
        this.LogError("Loading references to controls inside wpf control an error has occured.", ex);
      }
    }

    protected virtual void SetEventHandlers()
    {
      try
      {
        if (ManagementViewModel != null)
        {
          // Each subscription is removed before it is added, so calling this repeatedly never
          // leaves a handler attached twice.
          ManagementViewModel.SearchFinished -= ManagementViewModelOnSearchFinished;
          ManagementViewModel.SearchFinished += ManagementViewModelOnSearchFinished;

          ManagementViewModel.SearchCleared -= ManagementViewModelOnSearchCleared;
          ManagementViewModel.SearchCleared += ManagementViewModelOnSearchCleared;

          ManagementViewModel.PropertyChanged -= ManagementViewModelOnPropertyChanged;
          ManagementViewModel.PropertyChanged += ManagementViewModelOnPropertyChanged;
        }

        if (optionGroupsTreeView != null)
        {
          optionGroupsTreeView.SelectedItemChanged -= OptionGroupsTreeView_SelectedItemChanged;
          optionGroupsTreeView.SelectedItemChanged += OptionGroupsTreeView_SelectedItemChanged;

          optionGroupsTreeView.ItemContainerGenerator.StatusChanged -= OptionGroupsTreeView_ItemContainerGeneratorStatusChanged;
          optionGroupsTreeView.ItemContainerGenerator.StatusChanged += OptionGroupsTreeView_ItemContainerGeneratorStatusChanged;
        }

        if (searchBox != null)
        {
          searchBox.SearchTextChanged -= SearchBox_SearchTextChanged;
          searchBox.SearchTextChanged += SearchBox_SearchTextChanged;
        }
      }
      catch (Exception ex)
      {
        this.LogError("While setting event handler for different events in options management control an error has occured.", ex);
      }
    }

    protected virtual void RemoveEventHandlers()
    {
      try
      {
        if (ManagementViewModel != null)
        {
          ManagementViewModel.SearchFinished -= ManagementViewModelOnSearchFinished;
          ManagementViewModel.SearchCleared -= ManagementViewModelOnSearchCleared;
          ManagementViewModel.PropertyChanged -= ManagementViewModelOnPropertyChanged;
        }

        if (optionGroupsTreeView != null)
        {
          optionGroupsTreeView.SelectedItemChanged -= OptionGroupsTreeView_SelectedItemChanged;
          optionGroupsTreeView.ItemContainerGenerator.StatusChanged -= OptionGroupsTreeView_ItemContainerGeneratorStatusChanged;
        }

        if (searchBox != null)
        {
          searchBox.SearchTextChanged -= SearchBox_SearchTextChanged;
        }
      }
      catch (Exception ex)
      {
        this.LogError("While removing event handler for different events in options management control an error has occured.", ex);
      }
    }
    
    private void UpdateGroupDescriptions()
    {
      try
      {
        ICollectionView itemsView = null;

        if (optionItemsControl != null)
        {
          // The default view of ItemsSource is the one an ItemsControl displays when it is given a
          // plain collection, so grouping that view changes what the list shows.
          itemsView = CollectionViewSource.GetDefaultView(optionItemsControl.ItemsSource);
        }

        if (optionItemsControl != null && itemsView != null)
        {
          // Clearing before adding leaves exactly one grouping by GroupTitle however often this
          // runs; without it, each call would nest another level of groups.
          itemsView.GroupDescriptions.Clear();
          itemsView.GroupDescriptions.Add(new PropertyGroupDescription(OPTION_PROPERTY_TO_GROUP_BY));

          optionItemsControl.Items.Refresh();
        }
      }
      catch (Exception ex)
      {
        this.LogDebug("An error occured while updating group descriptions for options ui: ", ex);
      }
    }
    
    /// <summary>
    /// Shows the progress element while a search runs; StopSearchAnimation collapses it, which also
    /// takes it out of layout.
    /// </summary>
    protected virtual void StartSearchAnimation()
    {
      try
      {
        if (progressBar != null)
        {
          progressBar.Visibility = Visibility.Visible;
        }
      }
      catch (Exception ex)
      {
        this.LogError("Starting progress animation in options management control failed.", ex);
      }
    }

    protected virtual void StopSearchAnimation()
    {
      try
      {
        if (progressBar != null)
        {
          progressBar.Visibility = Visibility.Collapsed;
        }
      }
      catch (Exception ex)
      {
        this.LogError("While stopping progress animation in options management control an error has occured.", ex);
      }
    }
    
    // Selects the page of the view model in the tree (its options are shown), as soon as the tree holds it.
    protected virtual void SelectPageInTreeView()
    {
      try
      {
        // Nothing happens when there is no view model, no selected page or no container yet.
        // ContainerFromItem on the tree's generator covers only the tree's top-level items, so a
        // page nested under another tree item is not found here.
        var page = ManagementViewModel != null ? ManagementViewModel.SelectedPage : null;
        var treeViewItem = optionGroupsTreeView != null && page != null ? optionGroupsTreeView.ItemContainerGenerator.ContainerFromItem(page) as TreeViewItem : null;
        if (treeViewItem != null)
        {
          treeViewItem.IsSelected = true;
        }
      }
      catch (Exception ex)
      {
        this.LogError("While selecting the option page in options management control an error has occured.", ex);
      }
    }

    /// <summary>
    /// Copies a page selected in the tree into the view model, then regroups the list on every
    /// selection change. The resulting SelectedPage notification sets IsSelected on an item that is
    /// already selected, so no further selection event follows and the two handlers do not loop.
    /// </summary>
    protected virtual void OptionGroupsTreeView_SelectedItemChanged(object source, RoutedPropertyChangedEventArgs<object> e)
    {
      if (ManagementViewModel != null && e.NewValue is OptionPage)
      {
        ManagementViewModel.SelectedPage = (OptionPage) e.NewValue;
      }
      UpdateGroupDescriptions();
    }

    private void OptionGroupsTreeView_ItemContainerGeneratorStatusChanged(object sender, EventArgs e)
    {
      // Containers do not exist until the generator reports ContainersGenerated, so a page set in
      // the view model before then is selected here once they exist.
      if (optionGroupsTreeView != null && optionGroupsTreeView.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
      {
        SelectPageInTreeView();
      }
    }

    private void ManagementViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "SelectedPage")
      {
        SelectPageInTreeView();
      }
    }

    /// <summary>
    /// The progress element stays visible until the view model raises SearchFinished or
    /// SearchCleared. searchBox is not null here, because this handler is only attached to an
    /// existing box.
    /// </summary>
    protected virtual void SearchBox_SearchTextChanged(object source, RoutedEventArgs e)
    {
      try
      {
        StartSearchAnimation();
        if (ManagementViewModel != null)
        {
          ManagementViewModel.Search(searchBox.Text, true);
        }
      }
      catch (Exception ex)
      {
        this.LogError("While starting asynchronous search for options and option groups an error has occured.", ex);
      }
    }

    private void ManagementViewModelOnSearchCleared(object sender, EventArgs e)
    {
      try
      {
        StopSearchAnimation();
      }
      catch (Exception ex)
      {
        this.LogError("Couldn't stop the search animation.", ex);
      }
    }

    /// <summary>
    /// Regroups the option list once results are in, in addition to hiding the progress element.
    /// </summary>
    private void ManagementViewModelOnSearchFinished(object sender, EventArgs e)
    {
      try
      {
        StopSearchAnimation();
        UpdateGroupDescriptions();
      }
      catch (Exception ex)
      {
        this.LogError("While search finished in options management control an error has occured.", ex);
      }
    }
  }
}
