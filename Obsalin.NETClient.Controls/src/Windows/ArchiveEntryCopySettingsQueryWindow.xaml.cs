using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Commands;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Interaction logic for ArchiveEntryCopySettingsQueryWindow.xaml
    /// </summary>
    public partial class ArchiveEntryCopySettingsQueryWindow : Window
    {
        protected IList<CommandBinding> internalCommandBindings;

        public ArchiveEntryCopySettingsQueryWindow()
        {
            InitializeComponent();
        }

        public IBusinessLayer BusinessLayer
        {
            get { return CopyArchiveEntrySettingsUControl.BusinessLayer; }
            set { CopyArchiveEntrySettingsUControl.BusinessLayer = value; }
        }

        protected IList<CommandBinding> InternalCommandBindings
        {
            get
            {
                if (internalCommandBindings == null)
                {
                    internalCommandBindings = new List<CommandBinding>();
                    // Create ok window command binding
                    internalCommandBindings.Add(new CommandBinding(WindowCommandsBase.Ok, OkCommand_Executed));
                    // Create cancel window command binding
                    internalCommandBindings.Add(new CommandBinding(WindowCommandsBase.Cancel, CancelCommand_Executed));
                }

                return internalCommandBindings;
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

        /// <summary>Initializes the archive entry copy settings query window.</summary>
        protected virtual void Initialize()
        {
            try
            {
                // Register command bindings in window
                if (CommandBindings != null && InternalCommandBindings != null)
                {
                    foreach (CommandBinding commandBinding in InternalCommandBindings)
                    {
                        if (!CommandBindings.Contains(commandBinding))
                        {
                            CommandBindings.Add(commandBinding);
                        }
                    }
                }

                Closing -= ArchiveFolderSelectionWindow_Closing;
                Closing += ArchiveFolderSelectionWindow_Closing;

                // register resource dictionary in the theme manager = window should have the same style as the outer application.
                if (BusinessLayer != null
                    && BusinessLayer.ThemeManager != null
                    && BusinessLayer.ThemeManager.IsInitialized)
                {
                    BusinessLayer.ThemeManager.RegisterResourceDictionaryForStyles(Resources);
                }

                if (Background == null)
                {
                    Background = Brushes.White;
                }

                // Set focus to the name of the archive entry to copy
                CopyArchiveEntrySettingsUControl.PART_ArchiveEntryToCopyNameTxtBox.Focus();
                CopyArchiveEntrySettingsUControl.PART_ArchiveEntryToCopyNameTxtBox.SelectAll();
            }
            catch (Exception ex)
            {
                this.LogError("While initialization of window an error has occured.", ex);
            }
        }

        /// <summary>Is called when the ok command is executed.</summary>
        /// <param name="soruce"> The command binding sender object. </param>
        /// <param name="e"> Contains the arguments of the event called. </param>
        protected virtual void OkCommand_Executed(object soruce, ExecutedRoutedEventArgs e)
        {
            try
            {
                DialogResult = true;
            }
            catch
            {
                Close();
            }
        }

        /// <summary>Is called when the cancel command is executed.</summary>
        /// <param name="source"> The command binding sender object. </param>
        /// <param name="e"> Contains the arguments of the event called. </param>
        protected virtual void CancelCommand_Executed(object source, ExecutedRoutedEventArgs e)
        {
            try
            {
                DialogResult = false;
            }
            catch
            {
                Close();
            }
        }


        /// <summary>
        /// Called whenever the physical window is closing ( for instance by clicking the close button of the window caption ).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void ArchiveFolderSelectionWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (BusinessLayer != null
                    && BusinessLayer.ThemeManager != null
                    && BusinessLayer.ThemeManager.IsInitialized)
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
