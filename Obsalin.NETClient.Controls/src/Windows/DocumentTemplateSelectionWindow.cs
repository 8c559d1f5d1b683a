using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Lets the user choose the document template a new document is made from; OK is possible once a document is selected.
    /// </summary>
    public class DocumentTemplateSelectionWindow : Window
    {
        public DocumentTemplateSelectionWindow()
        {
            Title = Messages.DocumentFromTemplate;
            Width = 450;
            Height = 500;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            DocumentTemplatesSelectionControl = new DocumentTemplatesSelectionControl();
            var header = new TextBlock { Text = Messages.Templates, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 8) };
            Content = DialogContent.CreateLayout(header, DocumentTemplatesSelectionControl, DialogContent.CreateOkCancelButtons(this, () =>
            {
                IsClosedByOk = DocumentTemplatesSelectionControl.SelectedDocumentTemplate != null;
                return IsClosedByOk;
            }));
        }

        public IBusinessLayer BusinessLayer { get; set; }

        public DocumentTemplatesSelectionControl DocumentTemplatesSelectionControl { get; private set; }

        /// <summary>
        /// Whether the window was closed with OK and a template is selected.
        /// </summary>
        public bool IsClosedByOk { get; private set; }
    }
}
