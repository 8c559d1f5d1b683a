/*
 * Hosts AddSearchFavoriteUControl in a dialog window and forwards its view model, so the window
 * takes the view model's command bindings and closes when the view model raises ClosingRequested.
 * Swapping the view model detaches the old one's handler and bindings before attaching the new
 * one's. When the template is applied, Initialize registers the window's Resources with the theme
 * manager and hooks Closing, where the same Resources are unregistered.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Interaction logic for AddSearchFavoriteWindow.xaml
    /// </summary>
    public partial class AddSearchFavoriteWindow : Window
    {
        public AddSearchFavoriteWindow()
        {
            InitializeComponent();
        }

        public AddSearchFavoriteViewModel AddSearchFavoriteViewModel
        {
            get { return AddSearchFavoriteUControl.AddSearchFavoriteViewModel; }
            set
            {
                // Setting the same instance again is a no-op, so handlers and bindings are not
                // rewired.
                if (AddSearchFavoriteViewModel != value)
                {
                    // The old view model is detached first so it can no longer close this window
                    // or route commands through it.
                    if (AddSearchFavoriteViewModel != null)
                    {
                        AddSearchFavoriteViewModel.ClosingRequested -= AddSearchFavoriteViewModel_ClosingRequested;

                        foreach (var commandBinding in AddSearchFavoriteViewModel.CommandBindings)
                        {
                            if (CommandBindings.Contains(commandBinding))
                            {
                                CommandBindings.Remove(commandBinding);
                            }
                        }
                    }

                    // The user control holds the value, so from here on the property getter
                    // returns the new view model.
                    AddSearchFavoriteUControl.AddSearchFavoriteViewModel = value;

                    if (AddSearchFavoriteViewModel != null)
                    {
                        // Removing before adding keeps exactly one subscription even if this
                        // instance was already attached.
                        AddSearchFavoriteViewModel.ClosingRequested -= AddSearchFavoriteViewModel_ClosingRequested;
                        AddSearchFavoriteViewModel.ClosingRequested += AddSearchFavoriteViewModel_ClosingRequested;

                        foreach (var commandBinding in AddSearchFavoriteViewModel.CommandBindings)
                        {
                            if (!CommandBindings.Contains(commandBinding))
                            {
                                CommandBindings.Add(commandBinding);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read when the template is applied and again on closing; if it or its ThemeManager is
        /// null then, theme registration is skipped.
        /// </summary>
        public IBusinessLayer BusinessLayer { get; set; }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template can be applied more than once, so Initialize may run repeatedly; its
            // steps are written to tolerate that.
            Initialize();
        }

        protected virtual void Initialize()
        {
            try
            {
                // Registration happens only when the theme manager is initialized; Window_Closing
                // checks the same condition before unregistering.
                if (BusinessLayer?.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
                {
                    BusinessLayer.ThemeManager.RegisterResourceDictionaryForStyles(Resources);
                }

                Closing -= Window_Closing;
                Closing += Window_Closing;

                // White is used only when neither XAML nor a style has set a background.
                if (Background == null)
                {
                    Background = Brushes.White;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the window still opens.
                this.LogError("While initialization of add search favorite window an error occured.", ex);
            }
        }

        private void AddSearchFavoriteViewModel_ClosingRequested(object sender, WindowClosingEventArgs e)
        {
            try
            {
                // Setting DialogResult closes a window shown with ShowDialog; for a non-modal
                // window WPF throws InvalidOperationException, and the catch closes it plainly
                // instead.
                DialogResult = e.DialogResult;
            }
            catch
            {
                Close();
            }
        }

        /// <summary>
        /// Does not set e.Cancel, so closing always proceeds.
        /// </summary>
        protected virtual void Window_Closing(object sender, CancelEventArgs e)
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
