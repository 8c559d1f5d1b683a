using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Shows the folder of document templates as a tree; the selected document is the template of the new document.
    /// </summary>
    public class DocumentTemplatesSelectionControl : UserControl, IDisposable
    {
        private readonly TreeView _templatesTreeView;

        public DocumentTemplatesSelectionControl()
        {
            _templatesTreeView = new TreeView();
            _templatesTreeView.SelectedItemChanged += (s, e) =>
            {
                var item = e.NewValue as TreeViewItem;
                SelectedDocumentTemplate = item != null ? item.Tag as FWDocument : null;
                SelectedDocumentTemplateChanged?.Invoke(this, EventArgs.Empty);
            };
            Content = _templatesTreeView;
        }

        public event EventHandler SelectedDocumentTemplateChanged;

        public IBusinessLayer BusinessLayer { get; private set; }

        public FWSord DocumentTemplatesRootFolder { get; private set; }

        /// <summary>
        /// The folder the new document goes into.
        /// </summary>
        public FWSord DestinationFolderOfNewDocument { get; private set; }

        /// <summary>
        /// The selected template, a document; null while a folder or nothing is selected.
        /// </summary>
        public FWSord SelectedDocumentTemplate { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Initialize(FWSord documentTemplatesRootFolder, FWSord destinationFolderOfNewDocument, IBusinessLayer businessLayer)
        {
            DocumentTemplatesRootFolder = documentTemplatesRootFolder;
            DestinationFolderOfNewDocument = destinationFolderOfNewDocument;
            BusinessLayer = businessLayer;

            _templatesTreeView.Items.Clear();
            if (documentTemplatesRootFolder != null)
            {
                TreeViewItem root = CreateItem(documentTemplatesRootFolder);
                _templatesTreeView.Items.Add(root);
                root.IsExpanded = true;
            }
        }

        public void Dispose()
        {
            _templatesTreeView.Items.Clear();
            IsDisposed = true;
        }

        private static TreeViewItem CreateItem(FWSord sord)
        {
            var item = new TreeViewItem { Header = sord.Name, Tag = sord };
            var folder = sord as FWFolder;
            if (folder != null)
            {
                // A placeholder lets the folder be expanded; its entries are read when it is.
                item.Items.Add(new TreeViewItem());
                item.Expanded += (s, e) =>
                {
                    if (e.OriginalSource != item || item.Items.Count != 1 || ((TreeViewItem)item.Items[0]).Tag != null)
                    {
                        return;
                    }

                    item.Items.Clear();
                    folder.ResetChildren();
                    foreach (FWSord child in folder.Children.Where(c => c != null && !c.Core.deleted))
                    {
                        item.Items.Add(CreateItem(child));
                    }
                };
            }
            return item;
        }
    }
}
