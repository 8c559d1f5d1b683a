/*
 * Checks an open Office document back into the archive from the host. It finds the checked-out
 * archive document whose file is the active document, saves that document, closes it in the host
 * and runs the check-in function on it. The check-in function comes from the functions manager and
 * is asked through CanExecute before the document is closed, so a refused check-in leaves the
 * document open. If the file still exists and the document is still checked out afterwards, the
 * document is opened again and the result is false.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Descriptor;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Documents;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.StaticData;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.OfficeClients.Functions
{
    /// <summary>
    /// Saves the open Office document, checked out of the archive, closes it and checks it in (through the check-in function).
    /// </summary>
    public class SaveOfficeDocumentInArchiveFunction : OfficeClientFunction
    {
        public static readonly Guid FUNCTION_GUID = new Guid("3DE9C88C-AF38-4F84-9CB3-5C74F184BBE6");

        public SaveOfficeDocumentInArchiveFunction()
        {
            ObsalinFunction = FunctionsHelper.SaveOfficeDocumentInArchive;
            Name = Messages.OfficeCheckIn;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
        }

        protected override bool InternalCanExecute(object args)
        {
            var dataProvider = GetFunctionExecutionDataProvider(args);
            // The function is offered only when the active document's file matches a checked-out
            // document.
            return IsConnected(dataProvider) && GetCheckedOutDocument(dataProvider.BusinessLayer) != null;
        }

        protected override void InternalExecute(object args)
        {
            var dataProvider = GetFunctionExecutionDataProvider(args);
            try
            {
                ICheckedOutDocument checkedOutDocument = GetCheckedOutDocument(dataProvider.BusinessLayer);
                // Null when there is no functions manager or no check-in function; either case
                // ends with false before anything is saved.
                var checkIn = dataProvider.FunctionsManager?.GetFunction(FunctionsHelper.CheckIn);
                if (checkedOutDocument == null || checkIn == null)
                {
                    OnExecuted(new FunctionEventArgs(this, false));
                    return;
                }

                var document = OfficeApplication.GetActiveOfficeDocument();
                document.Save();
                // The check-in receives a collection of entries paired with the business layer;
                // here the collection holds only this document's entry.
                var checkInArgs = Tuple.Create(new ObservableCollection<FWSord> { checkedOutDocument.Core }, dataProvider.BusinessLayer);
                if (!checkIn.CanExecute(checkInArgs))
                {
                    OnExecuted(new FunctionEventArgs(this, false));
                    return;
                }

                // the check-in refuses a document in use: the host closes it first
                OfficeApplication.CloseDocument(document, OfficeApplication.GetDocumentClosingSettings());
                checkIn.Execute(checkInArgs);
                // Both conditions must hold for a retry: a check-in that removed the file, or that
                // dropped the document from the checked-out list, counts as done.
                if (File.Exists(checkedOutDocument.File) && dataProvider.BusinessLayer.CheckedOutDocumentsManager.CheckedOutDocuments.Contains(checkedOutDocument))
                {
                    // the check-in was cancelled or refused: the document opens again as it was
                    OfficeApplication.OpenDocument(new DocumentDescriptor { DocumentFilePath = checkedOutDocument.File, IsFromArchive = true, State = DocumentStates.CheckedOut });
                    OnExecuted(new FunctionEventArgs(this, false));
                    return;
                }

                // On success the result carries the archive entry of the checked-in document.
                OnExecuted(new FunctionEventArgs(this, checkedOutDocument.Core));
            }
            catch (Exception ex)
            {
                OnFailed(ex);
            }
        }

        /// <summary>
        /// The checked-out archive document whose file is the active Office document.
        /// </summary>
        private static ICheckedOutDocument GetCheckedOutDocument(IBusinessLayer businessLayer)
        {
            string file = GetFileOf(OfficeApplication?.GetActiveOfficeDocument());
            var checkedOutDocuments = businessLayer?.CheckedOutDocumentsManager?.CheckedOutDocuments;
            if (string.IsNullOrEmpty(file) || checkedOutDocuments == null)
            {
                return null;
            }

            // Paths are made full and compared ignoring case, so C:\Temp\A.docx matches
            // c:\temp\a.DOCX; checked-out documents without a file never match.
            return checkedOutDocuments.FirstOrDefault(d => !string.IsNullOrEmpty(d.File) && string.Equals(Path.GetFullPath(d.File), Path.GetFullPath(file), StringComparison.OrdinalIgnoreCase));
        }
    }
}
