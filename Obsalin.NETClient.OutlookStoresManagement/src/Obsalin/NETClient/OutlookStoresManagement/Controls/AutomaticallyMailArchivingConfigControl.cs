/*
 * A WPF control whose only state is a dependency property holding an
 * AutomaticallyMailArchivingManagementViewModel. Whenever that property changes, the previous view
 * model's command bindings are removed from the control and the new one's are added. Commands
 * raised inside the control's template therefore resolve against whichever view model is currently
 * assigned. The control takes its look from a default style keyed to its own type and is not a tab
 * stop.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.OutlookStoresManagement.Viewmodel;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Obsalin.NETClient.OutlookStoresManagement.Controls
{
    public class AutomaticallyMailArchivingConfigControl : Control, INotifyPropertyChanged
    {
        #region static constructor

        /// <summary>
        /// Assigned in the static constructor rather than inline, after the metadata overrides
        /// below.
        /// </summary>
        public static readonly DependencyProperty AutomaticallyMailArchivingManagementViewModelProperty;

        static AutomaticallyMailArchivingConfigControl()
        {
            // Overriding DefaultStyleKey makes WPF look up this control's theme style by this type
            // instead of Control's. IsTabStop false keeps keyboard focus on the child elements.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AutomaticallyMailArchivingConfigControl), new FrameworkPropertyMetadata(typeof(AutomaticallyMailArchivingConfigControl)));
            IsTabStopProperty.OverrideMetadata(typeof(AutomaticallyMailArchivingConfigControl), new FrameworkPropertyMetadata(false));

            var type = typeof(AutomaticallyMailArchivingConfigControl);
            // The default is null, and every change, including to or from null, is routed to the
            // callback that moves the command bindings.
            AutomaticallyMailArchivingManagementViewModelProperty = DependencyProperty.Register(nameof(AutomaticallyMailArchivingManagementViewModel), typeof(AutomaticallyMailArchivingManagementViewModel), type, new FrameworkPropertyMetadata(null, AutomaticallyMailArchivingManagementViewModel_PropertyChanged));
        }

        #endregion static constructor

        #region constructor(s)
        /// <summary>
        /// Constructor.
        /// </summary>
        public AutomaticallyMailArchivingConfigControl() : base()
        {

        }

        #endregion constructor(s)

        #region properties

        public AutomaticallyMailArchivingManagementViewModel AutomaticallyMailArchivingManagementViewModel
        {
            get { return (AutomaticallyMailArchivingManagementViewModel)GetValue(AutomaticallyMailArchivingManagementViewModelProperty); }
            set { SetValue(AutomaticallyMailArchivingManagementViewModelProperty, value); }
        }

        #endregion properties

        #region methods

        #region register binding

        /// <summary>
        /// Called when the value of the property <see cref="AutomaticallyMailArchivingManagementViewModelProperty"/> has changed.
        /// </summary>
        /// <param name="dpObject">The value of property <see cref="AutomaticallyMailArchivingManagementViewModelProperty"/> of this instance is <see cref="AutomaticallyMailArchivingConfigControl"/>.</param>
        /// <param name="e">The changed arguments.</param>
        private static void AutomaticallyMailArchivingManagementViewModel_PropertyChanged(DependencyObject dpObject, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (dpObject is AutomaticallyMailArchivingConfigControl elocontrol)
                {
                    // Only bindings the control actually holds are removed. A null collection on
                    // the old view model is skipped.
                    if (e.OldValue is AutomaticallyMailArchivingManagementViewModel oldViewModel && oldViewModel.CommandBindings != null)
                    {
                        foreach (CommandBinding oldCommand in oldViewModel.CommandBindings)
                        {
                            if (oldCommand != null && elocontrol.CommandBindings.Contains(oldCommand))
                            {
                                elocontrol.CommandBindings.Remove(oldCommand);
                            }
                        }
                    }
                    if (e.NewValue is AutomaticallyMailArchivingManagementViewModel newViewModel && newViewModel.CommandBindings != null)
                    {
                        foreach (CommandBinding newCommand in newViewModel.CommandBindings)
                        {
                            // The Contains check stops the same binding instance from being added
                            // twice when view models share bindings.
                            if (newCommand != null && !elocontrol.CommandBindings.Contains(newCommand))
                            {
                                elocontrol.CommandBindings.Add(newCommand);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The callback is static, so errors are logged against the type rather than an
                // instance. An exception can leave the bindings only partly moved.
                typeof(AutomaticallyMailArchivingConfigControl).LogError("An unexpected error has occured.", ex);
            }
        }

        #endregion register binding

        #endregion methods

        #region function

        #region INotifyPropertyChanged

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertName">Name of the propert.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertName = "")
        {
            // Raises the event with the caller's member name when no name is given.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertName));
            }
        }
        #endregion INotifyPropertyChanged

        #endregion function
    }
}
