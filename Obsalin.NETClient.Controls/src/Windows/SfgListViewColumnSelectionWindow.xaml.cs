/*
 * A dialog for editing an SfgListViewSetting through the embedded PART_SettingControl.
 * OnApplyTemplate calls Initialize, which adds the window's Ok and Cancel command bindings, hooks
 * Closing, passes Setting to the control, and registers the window's resources with the theme
 * manager when one is initialized. Ok copies the control's setting back into Setting and sets
 * DialogResult to true. Cancel sets DialogResult to false, and both then close the window. Closing
 * unregisters the resources under the same condition used for registering. Callers set
 * BusinessLayer and Setting before the template is applied, because Initialize reads them at that
 * point.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Obsalin.NETClient.Common;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Settings;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.UControls;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Interaction logic for sfglistviewcolumnselectionwindow.xaml
    /// </summary>
    [TemplatePart(Name = "PART_SettingControl", Type = typeof(SfgListViewSettingUControl))]
    public partial class SfgListViewColumnSelectionWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        #region Fields (1)

        /// <summary>
        /// Backing field for InternalCommandBindings; stays null until the property is first read.
        /// </summary>
        protected IList<CommandBinding> internalCommandBindings;

        #endregion Fields

        #region Constructors

        public SfgListViewColumnSelectionWindow()
        {
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Properties (3)

        /// <summary>
        /// Gets or sets businesslayer for all using managers.
        /// </summary>
        public IBusinessLayer BusinessLayer { get; set; }

        public ISetting Setting { get; set; }

        /// <summary>
        /// Built once on first read and then reused, so the same CommandBinding instances come back
        /// every time; this lets Initialize's Contains check skip bindings it already added if it
        /// runs again.
        /// </summary>
        protected IList<CommandBinding> InternalCommandBindings
        {
            get
            {
                if (this.internalCommandBindings == null)
                {
                    this.internalCommandBindings = new List<CommandBinding>();
                    this.internalCommandBindings.Add(new CommandBinding(WindowCommandsBase.Ok, this.OkCommand_Executed));
                    this.internalCommandBindings.Add(new CommandBinding(WindowCommandsBase.Cancel, this.CancelCommand_Executed));
                }
                return this.internalCommandBindings;
            }
        }
        #endregion Properties

        #region Methods (5)

        // Public Methods (1) 

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.Initialize();
        }
        // Protected Methods (4) 

        protected virtual void Initialize()
        {
            try
            {
                if (this.CommandBindings != null && this.InternalCommandBindings != null)
                {
                    foreach (var binding in this.InternalCommandBindings)
                    {
                        if (!this.CommandBindings.Contains(binding))
                        {
                            this.CommandBindings.Add(binding);
                        }
                    }
                }
                // Removing before adding keeps a single Closing subscription even when the
                // template is applied more than once.
                this.Closing -= this.SfgListViewColumnSelectionWindow_Closing;
                this.Closing += this.SfgListViewColumnSelectionWindow_Closing;

                // The as cast yields null when Setting is not an SfgListViewSetting, so the
                // control then receives null instead of an exception being thrown.
                this.PART_SettingControl.Setting = Setting as Obsalin.NETClient.Common.Controls.Settings.SfgListViewSetting;
                // Registration happens only when a theme manager exists and is initialized; the
                // Closing handler checks the same condition before unregistering.
                if (this.BusinessLayer != null && this.BusinessLayer.ThemeManager != null && this.BusinessLayer.ThemeManager.IsInitialized)
                {
                    this.BusinessLayer.ThemeManager.RegisterResourceDictionaryForStyles(this.Resources);
                }
                // Falls back to white only when neither style nor markup set a background.
                if (this.Background == null)
                {
                    this.Background = System.Windows.Media.Brushes.White;
                }
            }
            catch (Exception exc)
            {
                // Any failure is logged and swallowed, so the window still opens with whatever
                // part of the setup succeeded.
                this.LogError("An unexpected exception has occured.", exc);
            }
        }

        protected virtual void CancelCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult throws when the window was not shown with ShowDialog; the
                // empty catch ignores that, and finally still closes the window.
                this.DialogResult = false;
            }
            catch
            {
            }
            finally
            {
                this.Close();
            }
        }

        protected virtual void OkCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Copies the edited setting back before closing so the caller can read it from
                // Setting after ShowDialog returns true.
                this.Setting = this.PART_SettingControl.Setting;
                this.DialogResult = true;
            }
            catch
            {
            }
            finally
            {
                this.Close();
            }
        }

        protected virtual void SfgListViewColumnSelectionWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (this.BusinessLayer != null && this.BusinessLayer.ThemeManager != null && this.BusinessLayer.ThemeManager.IsInitialized)
                {
                    this.BusinessLayer.ThemeManager.UnRegisterResourceDictionaryForStyles(this.Resources);
                }
            }
            catch (Exception exc)
            {
                this.LogError("Unregistration of window ResourceDictionary in themes manager failed.", exc);
            }
        }
        #endregion Methods
    }
}
