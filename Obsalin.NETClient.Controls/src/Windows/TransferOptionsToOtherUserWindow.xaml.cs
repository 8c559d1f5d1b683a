/*
 * Dialog window that takes its data context and command bindings from an assigned view model and
 * reports whether the all-options radio button is checked. Once its template is applied, it
 * registers its own resources with the business layer's theme manager. It unregisters them when
 * the window closes. Theme errors are logged, not thrown.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.Controls.Windows
{
    public partial class TransferOptionsToOtherUserWindow
    {
        public IBusinessLayer BusinessLayer
        {
            get
            {
                // Yields null whenever DataContext is not this view model type, so callers must
                // null-check.
                return ExtendedUserSelectionViewModel == null ? null : ExtendedUserSelectionViewModel.BusinessLayer;
            }
        }

        public ExtendedUserSelectionViewModel ExtendedUserSelectionViewModel
        {
            get { return DataContext as ExtendedUserSelectionViewModel; }
            set
            {
                // Clearing first drops bindings left by a previously assigned view model; the
                // Contains check then skips duplicates within the new set.
                this.CommandBindings.Clear();

                if (value != null && value.CommandBindings != null)
                {
                    foreach (CommandBinding b in value.CommandBindings)
                    {
                        if (!this.CommandBindings.Contains(b))
                        {
                            this.CommandBindings.Add(b);
                        }
                    }
                }

                DataContext = value;
            }
        }

        public bool AreAllOptionsTransferred
        {
            get
            {
                // IsChecked is a nullable bool, so an indeterminate (null) state counts as false.
                return AllOptionsRadioButton.IsChecked.GetValueOrDefault();
            }
        }

        public TransferOptionsToOtherUserWindow()
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Initialize();
        }

        protected virtual void Initialize()
        {
            try
            {
                // Removing before adding keeps a single handler even if OnApplyTemplate runs more
                // than once.
                Closing -= ExtendedUserSelectionWindow_Closing;
                Closing += ExtendedUserSelectionWindow_Closing;

                if (BusinessLayer != null && BusinessLayer.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
                {
                    BusinessLayer.ThemeManager.RegisterResourceDictionaryForStyles(Resources);
                }

                if (Background == null)
                {
                    Background = System.Windows.Media.Brushes.White;
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed so the window still opens without theming.
                this.LogError("While initialization of window an error has occured.", ex);
            }
        }

        protected virtual void ExtendedUserSelectionWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (BusinessLayer != null && BusinessLayer.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
                {
                    // Undoes the registration made in Initialize, under the same theme-manager
                    // checks.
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
