/*
 * Hosts SearchFavoriteManagementUControl in a dialog window with OK and Cancel commands, where OK
 * is disabled while the view model reports IsEditing. On template application, Initialize replaces
 * the window's command bindings with the lazily built internal pair, registers Resources with the
 * theme manager and hooks Closing. The Closing handler unregisters those Resources again. The view
 * model passes straight through to the user control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Interaction logic for SearchFavoriteManagementWindow.xaml
    /// </summary>
    public partial class SearchFavoriteManagementWindow : Window
    {
        /// <summary>
        /// Built once on first access, so each later Initialize adds the same binding instances and
        /// the Contains check can detect them.
        /// </summary>
        private IList<CommandBinding> _internalCommandBindings;

        public SearchFavoriteManagementWindow()
        {
            InitializeComponent();
        }

        public IBusinessLayer BusinessLayer { get; set; }

        /// <summary>
        /// No event wiring happens here; the window reacts to the view model only through
        /// OkCommand_CanExecute.
        /// </summary>
        public SearchFavoriteManagementViewModel SearchFavoriteViewModel
        {
            get { return SearchFavoriteManagementUControl.SearchFavoriteManagementViewModel; }
            set { SearchFavoriteManagementUControl.SearchFavoriteManagementViewModel = value; }
        }

        protected IList<CommandBinding> InternalCommandBindings
        {
            get
            {
                if (_internalCommandBindings == null)
                {
                    _internalCommandBindings = new List<CommandBinding>();
                    // OK gets a CanExecute handler; Cancel has none, so Cancel stays enabled even
                    // during editing.
                    _internalCommandBindings.Add(new CommandBinding(WindowCommandsBase.Ok, OkCommand_Executed, OkCommand_CanExecute));
                    _internalCommandBindings.Add(new CommandBinding(WindowCommandsBase.Cancel, CancelCommand_Executed));
                }

                return _internalCommandBindings;
            }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Initialize();
        }

        protected virtual void Initialize()
        {
            try
            {
                // Removes every binding on the window, including any declared in XAML, so only the
                // internal OK and Cancel bindings remain afterwards.
                CommandBindings.Clear();

                if (InternalCommandBindings != null)
                {
                    foreach (CommandBinding commandBinding in InternalCommandBindings)
                    {
                        if (!CommandBindings.Contains(commandBinding))
                        {
                            CommandBindings.Add(commandBinding);
                        }
                    }
                }

                // Registration happens only when BusinessLayer and an initialized ThemeManager are
                // present at template time; Window_Closing checks the same condition.
                if (BusinessLayer?.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
                {
                    BusinessLayer.ThemeManager.RegisterResourceDictionaryForStyles(Resources);
                }

                // Removing before adding keeps a single handler if the template is applied more
                // than once.
                Closing -= Window_Closing;
                Closing += Window_Closing;

                // White is applied only when no background came from XAML or a style.
                if (Background == null)
                {
                    Background = Brushes.White;
                }
            }
            catch (Exception ex)
            {
                this.LogError("While initialization of search favorite management window an error occured.", ex);
            }
        }

        private void OkCommand_CanExecute(object source, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // If the view model is null, the exception is swallowed and CanExecute keeps its
                // default of false, so OK stays disabled.
                e.CanExecute = !SearchFavoriteViewModel.IsEditing;
            }
            catch
            {
                // Don't let exceptions slip out.
            }
        }

        private void OkCommand_Executed(object source, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult closes a modal window; when the window was not shown with
                // ShowDialog WPF throws, and the catch falls back to Close.
                DialogResult = true;
            }
            catch
            {
                Close();
            }
        }

        private void CancelCommand_Executed(object source, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Same fallback as OK, but reporting false to a ShowDialog caller.
                DialogResult = false;
            }
            catch
            {
                Close();
            }
        }

        /// <summary>
        /// Does not cancel closing; a failure to unregister is only logged.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (BusinessLayer?.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
                {
                    BusinessLayer.ThemeManager.UnRegisterResourceDictionaryForStyles(Resources);
                }
            }
            catch (Exception ex)
            {
                this.LogError("Unregistration of window ResourceDictionary in themes manager failed.", ex);
            }
        }
    }
}
