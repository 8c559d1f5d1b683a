using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Interaction logic for ApplicationInfoWindow.xaml
    /// </summary>
    public partial class ApplicationInfoWindow : Window
    {
        protected IList<CommandBinding> internalCommandBindings;

        public ApplicationInfoWindow()
        {
            InitializeComponent();
        }

        public IBusinessLayer BusinessLayer { get; set; }

        protected IList<CommandBinding> InternalCommandBindings
        {
            get
            {
                if (internalCommandBindings == null)
                {
                    internalCommandBindings = new List<CommandBinding>();
                    internalCommandBindings.Add(new CommandBinding(ApplicationCommands.Close, CloseCommand_Executed));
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

        protected virtual void Initialize()
        {
            if (BusinessLayer != null && BusinessLayer.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
            {
                BusinessLayer.ThemeManager.RegisterResourceDictionaryForStyles(Resources);

                Closing -= ApplicationInfoWindow_Closing;
                Closing += ApplicationInfoWindow_Closing;
            }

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
        }

        protected virtual void CloseCommand_Executed(object source, ExecutedRoutedEventArgs e)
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

        /// <summary>
        /// Called whenever the physical window is closing ( for instance by clicking the close button of the window caption ).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void ApplicationInfoWindow_Closing(object sender, CancelEventArgs e)
        {
            if (BusinessLayer != null
                && BusinessLayer.ThemeManager != null
                && BusinessLayer.ThemeManager.IsInitialized)
            {
                BusinessLayer.ThemeManager.UnRegisterResourceDictionaryForStyles(Resources);
            }
        }
    }
}
