/*
 * Opens the form field overview for the active Word document as a modeless window that is owned by
 * the host window and disposed once it closes. Unlike the archive functions, it needs no archive
 * connection, only a Word host with an open document.
 */
using System;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.ViewModels;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Windows;
using Obsalin.NETClient.StaticData;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.OfficeClients.Functions
{
    /// <summary>
    /// Shows the form fields of the active Word document in the form field management's overview window.
    /// </summary>
    public class ShowOfficeFormFieldOverviewFunction : OfficeClientFunction
    {
        public static readonly Guid FUNCTION_GUID = new Guid("3C381197-3F2B-49CB-85AA-1F88C6ECBE04");

        public ShowOfficeFormFieldOverviewFunction()
        {
            ObsalinFunction = FunctionsHelper.ShowOfficeFormFieldOverview;
            Name = Messages.Office_FormFieldOverview_Title;
            GUID = FUNCTION_GUID;
            ToolTip = Messages.ToolTip_ShowOfficeFormFieldOverview;
        }

        protected override bool InternalCanExecute(object args)
        {
            // Testing for IMicrosoftWord here is what lets InternalExecute cast the host.
            return OfficeApplication is IMicrosoftWord && OfficeApplication.IsAnyDocumentOpened();
        }

        protected override void InternalExecute(object args)
        {
            try
            {
                var window = new OfficeFormFieldOverviewWindow
                {
                    DataContext = new OfficeFormFieldOverviewViewModel(((IMicrosoftWord)OfficeApplication).Application, new WordFormFieldManager())
                };
                // Show does not block, so disposal is tied to the Closed event instead of
                // following the call.
                window.Closed += (sender, e) => window.Dispose();
                CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);
                window.Show();
                // Success is reported as soon as the window opens, not when it closes.
                OnExecuted(new FunctionEventArgs(this, true));
            }
            catch (Exception ex)
            {
                OnFailed(ex);
            }
        }
    }
}
