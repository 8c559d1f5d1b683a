/*
 * Templated control that shows enableable functions in an SfgListView and supplies that list's
 * filtering, sorting and grouping. The constructor creates one filter, comparer and group-name
 * converter per instance. Each time the template is applied, the list view part is looked up by
 * name and given these three objects. Separately, as the DataContext changes, the command bindings
 * of an EnabledFunctionsOptionViewModel are moved onto the control.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Obsalin.NETClient.Common.Interfaces.Controls;
using Obsalin.NETClient.Controls.Common.Comparer;
using Obsalin.NETClient.Controls.Common.Converter.Groups;
using Obsalin.NETClient.Controls.Common.Filter;
using Obsalin.NETClient.Controls.CustomListView.View;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;
using Obsalin.NETClient.Options.ViewModels.OptionControls;
using Obsalin.NETClient.Controls.CustomListView;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
    [TemplatePart(Name = "PART_FunctionsSfgListView", Type = typeof(SfgListView))]
    [TemplatePart(Name = "PART_FunctionNameSfgColumn", Type = typeof(SfgColumn))]
    [TemplatePart(Name = "PART_EnableAllFunctionsButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_DisableAllFunctionsButton", Type = typeof(Button))]
  public class EnabledFunctionsOptionControl : Control
  {
    /// <summary>
    /// Reassigned on each template application. It stays null if the template lacks the part or the
    /// part is not an SfgListView, and then no filter, comparer or converter is attached.
    /// </summary>
    private SfgListView _functionsSfgListView;
    private readonly IListViewItemsCustomFilter _enableableFunctionViewModelFilter;
    private readonly ListViewItemsCustomComparer _enableableFunctionViewModelComparer;
    private readonly IValueConverter _enableableFunctionViewModelGroupNamesConverter;

    static EnabledFunctionsOptionControl()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(EnabledFunctionsOptionControl), new FrameworkPropertyMetadata(typeof(EnabledFunctionsOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(EnabledFunctionsOptionControl), new FrameworkPropertyMetadata(false));
    }

    /// <summary>
    /// The helpers are built before any template is applied, so each new template's list view
    /// receives the same instances.
    /// </summary>
    public EnabledFunctionsOptionControl()
    {
      _enableableFunctionViewModelFilter = new EnableableFunctionViewModelFilter();

      _enableableFunctionViewModelComparer =
          new EnableableFunctionViewModelCustomComparer();

      _enableableFunctionViewModelGroupNamesConverter =
        new EnableableFunctionViewModelGroupNamesConverter();

      DataContextChanged += EnabledFunctionsOptionControl_DataContextChanged;
    }

    #region methods

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        // Runs after base.OnApplyTemplate, so the template's parts already exist when they are
        // looked up by name.
        InitializeUI();
    }



    protected virtual void InitializeUI()
    {
      GetInnerElementReferences();

      if (_functionsSfgListView != null)
      {
        _functionsSfgListView.GroupNamesConverter =
          _enableableFunctionViewModelGroupNamesConverter;
        _functionsSfgListView.CustomFilter = _enableableFunctionViewModelFilter;
        _functionsSfgListView.Comparer = _enableableFunctionViewModelComparer;       
      }
    }



    protected virtual void GetInnerElementReferences()
    {
      // With no template, the lookup is skipped and the field keeps whatever it held before.
      if (Template != null)
      {
        _functionsSfgListView = Template.FindName("PART_FunctionsSfgListView", this) as SfgListView;
      }
    }


    /// <summary>
    /// The old view model's bindings are removed before the new ones are added. An object of
    /// another type on either side is skipped.
    /// </summary>
    private void EnabledFunctionsOptionControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      var viewModel = e.OldValue as EnabledFunctionsOptionViewModel;
      var newViewModel = e.NewValue as EnabledFunctionsOptionViewModel;
      if (viewModel != null)
      {
        foreach (var commandBinding in viewModel.CommandBindings)
        {
          CommandBindings.Remove(commandBinding);
        }
      }

      if (newViewModel != null)
      {
        foreach (var commandBinding in newViewModel.CommandBindings)
        {
          CommandBindings.Add(commandBinding);
        }
      }
    }

    #endregion
  }
}
