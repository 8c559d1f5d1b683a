using System.Windows;
using System.Windows.Media;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.Controls.Windows
{
    public partial class ExtendedUserSelectionWindow
    {
        public ExtendedUserSelectionWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Gets the <see cref="IBusinessLayer" /> which encapsulates some functionalities of the
        ///     Obsalin ECM business layer relevant for the Navigator.
        /// </summary>
        public IBusinessLayer BusinessLayer => ExtendedUserSelectionViewModel?.BusinessLayer;

        /// <summary>
        ///     Gets or sets the associated view-model.
        /// </summary>
        public ExtendedUserSelectionViewModel ExtendedUserSelectionViewModel
        {
            get => DataContext as ExtendedUserSelectionViewModel;
            set
            {
                CommandBindings.Clear();
                if (value?.CommandBindings != null)
                {
                    foreach (var b in value.CommandBindings)
                    {
                        if (!CommandBindings.Contains(b)) CommandBindings.Add(b);
                    }
                }

                DataContext = value;
            }
        }

        /// <exclude />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Initialize();
        }

        /// <summary>
        ///     Initialized the window.
        /// </summary>
        protected virtual void Initialize()
        {
            try
            {
                Closing -= ExtendedUserSelectionWindow_Closing;
                Closing += ExtendedUserSelectionWindow_Closing;

                if (BusinessLayer?.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
                {
                    BusinessLayer.ThemeManager.RegisterResourceDictionaryForStyles(Resources);
                }

                if (Background == null)
                {
                    Background = Brushes.White;
                }
            }
            catch (System.Exception ex)
            {
                this.LogError("While initialization of window an error has occured.", ex);
            }
        }

        /// <summary>
        ///     Occurs when the window is about to close.
        /// </summary>
        /// <param name="sender">The window that raised the event.</param>
        /// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs" /> that contains the event data.</param>
        protected virtual void ExtendedUserSelectionWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (BusinessLayer?.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
                {
                    BusinessLayer.ThemeManager.UnRegisterResourceDictionaryForStyles(Resources);
                }
            }
            catch (System.Exception ex)
            {
                this.LogError("Unregistration of window ResourceDictionary in themes manager failed.", ex);
            }
        }
    }
}
