/*
 * Binds a Word form field to an archive index field. It finds the form field in the current
 * selection, asks the user for an index field in a modal dialog, and renames the form field to
 * that index field's key. The function is offered only with an archive connection, a Word host and
 * an open document. If the selection holds no form field, an information message is shown and the
 * result is false; any exception goes to OnFailed.
 */
using System;
using System.Linq;
using System.Windows;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common;
using Obsalin.NETClient.StaticData;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.OfficeClients.Functions
{
    /// <summary>
    /// Connects the form field selected in the Word document with an index field: the field is named after the index field the user chooses.
    /// </summary>
    public class ConnectSelectedWordFormWithIndexFieldFunction : OfficeClientFunction
    {
        public static readonly Guid FUNCTION_GUID = new Guid("C42C79B2-B84E-4FC8-82AF-9D5A84173B34");

        public ConnectSelectedWordFormWithIndexFieldFunction()
        {
            ObsalinFunction = FunctionsHelper.ConnectSelectedWordFormWithIndexField;
            Name = Messages.ConnectOfficeFormWithIndexField;
            GUID = FUNCTION_GUID;
            ToolTip = Messages.ToolTip_ConnectOfficeFormFieldWithIndexField;
        }

        protected override bool InternalCanExecute(object args)
        {
            // Testing the host type here is what lets InternalExecute cast OfficeApplication to
            // IMicrosoftWord.
            return IsConnected(GetFunctionExecutionDataProvider(args)) && OfficeApplication is IMicrosoftWord && OfficeApplication.IsAnyDocumentOpened();
        }

        protected override void InternalExecute(object args)
        {
            var dataProvider = GetFunctionExecutionDataProvider(args);
            try
            {
                var wordApplication = ((IMicrosoftWord)OfficeApplication).Application;
                // One manager instance both finds and renames the field, so the field object from
                // the first call is handed back to the second.
                var formFieldManager = new WordFormFieldManager();
                var formField = formFieldManager.GetSelectedFormField(wordApplication);
                if (formField == null)
                {
                    CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.Office_FormFields_ConnectionWithIndexField_Title, Messages.Office_FormFields_NoFormFieldFoundInSelection_Header,
                        Messages.Office_FormFields_NoFormFieldFoundInSelection_Message, MessageBoxImage.Information, false);
                    OnExecuted(new FunctionEventArgs(this, false));
                    return;
                }

                var viewModel = new IndexFieldSelectionViewModel();
                viewModel.Initialize(dataProvider.BusinessLayer, -1, false, false);
                var window = new DocMaskAndIndexFieldSelectionWindow { DataContext = viewModel };
                CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);

                // A cancelled dialog, or one confirmed with nothing selected, gives null; only the
                // first selected index line is used.
                var indexField = window.ShowDialog() == true ? viewModel.SelectedIndexLines.FirstOrDefault() : null;
                if (indexField != null)
                {
                    // The returned field replaces the old reference, so the executed event carries
                    // the renamed field; when no index field was chosen, the unchanged field is
                    // reported instead.
                    formField = formFieldManager.SetNameOfFormField(wordApplication.ActiveDocument, formField, indexField.key);
                }

                OnExecuted(new FunctionEventArgs(this, formField));
            }
            catch (Exception ex)
            {
                OnFailed(ex);
            }
        }
    }
}
