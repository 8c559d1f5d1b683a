using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Helpers;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.SearchControls;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Interaction logic for docmaskandindexfieldselectionwindow.xaml
    /// </summary>
    public partial class DocMaskAndIndexFieldSelectionWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector, IDisposable
    {
        #region Constructors

        public DocMaskAndIndexFieldSelectionWindow()
        {
            this.InitializeComponent();
            this.DataContextChanged += SearchIndexFieldSelectionWindow_DataContextChanged;
        }

        #endregion Constructors

        #region IDisposable Members
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// To be customized by derived classes. Released unmanaged resources and optionally also managed resource.
        /// The procedure of customzation is: e.g. Dispose method to clear events, the using statement or dispose pattern to initiate the dispose call to a special overriden "Dispose(bool)" method.
        /// </summary>
        /// <param name="isDisposing">Indicates that the call is either from the dispose method or the using statement. TRUE -> using statement or dispose pattern.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing && !this.IsDisposed)
            {
                this.DataContextChanged -= SearchIndexFieldSelectionWindow_DataContextChanged;
                this.IndexFieldSelectionControl.Dispose();
            }
            this.IsDisposed = true;
        }
        #endregion IDisposable Members

        protected virtual void SearchIndexFieldSelectionWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IndexFieldSelectionViewModel)
            {
                var viewModel = e.OldValue as IndexFieldSelectionViewModel;
                foreach (CommandBinding binding in viewModel.CommandBindings)
                {
                    this.CommandBindings.Remove(binding);
                }
            }
            if (e.NewValue is IndexFieldSelectionViewModel)
            {
                var viewModel = e.NewValue as IndexFieldSelectionViewModel;
                foreach (CommandBinding binding in viewModel.CommandBindings)
                {
                    this.CommandBindings.Add(binding);
                }
            }
        }
    }
}
