/*
 * Writes index data into Word documents and collects the validation results from that transfer.
 * InTransferThreadAction starts its own Word instance, opens the file, transfers the data, then
 * saves and closes the document. Its cleanup releases COM references, quits Word and briefly waits
 * for the file to be freed. AfterWordMergeAction works on a document that is already open, taken
 * from a WordMergeContext, and only transfers the data. Both log exceptions instead of rethrowing
 * them, and both close the progress window at closeTime whatever the outcome.
 */
#region Usings

using Obsalin.NETClient.Business.Workflows.Params;
using Obsalin.NETClient.Common.Context;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Database.DTOs.Docs;
using Obsalin.NETClient.Common.Database.DTOs.Tasks;
using Obsalin.NETClient.Common.Database.Services;
using Obsalin.NETClient.Common.Enumerations.Docs;
using Obsalin.NETClient.Common.Enumerations.Logging;
using Obsalin.NETClient.Common.Enumerations.Tasks;
using Obsalin.NETClient.Common.Events;
using Obsalin.NETClient.Common.Events.Docs;
using Obsalin.NETClient.Common.Exceptions;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Interfaces.Logging;
using Obsalin.NETClient.Common.Interfaces.Mapping;
using Obsalin.NETClient.Common.Interfaces.OfficeDocuments;
using Obsalin.NETClient.Common.Interfaces.SordWorkflowData.Workflows;
using Obsalin.NETClient.Common.Interfaces.Workflows;
using Obsalin.NETClient.Common.Interfaces.Workflows.AfterTransferHandling.Buffered;
using Obsalin.NETClient.Common.Interfaces.Workflows.AfterTransferHandling.TransferActions;
using Obsalin.NETClient.Common.LockingHandling;
using Obsalin.NETClient.Common.ModelClasses.Business;
using Obsalin.NETClient.Common.ModelClasses.SchedulerTasks;
using Obsalin.NETClient.Common.Options;
using Obsalin.NETClient.Common.Options.MenuItems;
using Obsalin.NETClient.Common.Options.Menus;
using Obsalin.NETClient.Common.SchedulerTask.Datas;
using Obsalin.NETClient.Common.Statics.UserComments;
using Obsalin.NETClient.Common.ViewInterfaces;
using Obsalin.NETClient.Licensing;
using Obsalin.NETClient.Licensing.Export;
using Obsalin.NETClient.OfficeDocumentFormFieldManagement;
using Obsalin.NETClient.Options.Scheduler;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Workflows;
using ObsalinCommunication;
using ObsalinCommunication.Exceptions;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Xml.XPath;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using ListView = Obsalin.NETClient.Common.Controls.Windows.ListView;
using Timer = System.Timers.Timer;
using OperationCanceledException = System.OperationCanceledException;
using DictionaryExtensions = Obsalin.NETClient.OfficeDocumentFormFieldManagement.DictionaryExtensions;
using Salving = Obsalin.NETClient.Common.Events.Salving;
using Obsalin.NETClient.Common.Interfaces.ProjectFilterData;

#endregion

namespace Obsalin.NETClient.Business.Services
{
    public partial class DocumentService : DependencyObject, IDocumentService, IDisposable
    {
        private sealed partial class m
        {
            /// <summary>
            /// Returns an empty list in three cases: when there is no index data, when the document
            /// cannot be opened, or when the transfer throws. Only a successful transfer replaces
            /// the list.
            /// </summary>
            internal List<Common.Helpers.ValidationResult> InTransferThreadAction()
            {
                var result = new List<Common.Helpers.ValidationResult>();
                Microsoft.Office.Interop.Word.Application wordApp = null;
                Microsoft.Office.Interop.Word.Document wordDoc = null;
                try
                {
                    // Returning early here still runs the finally block below. No Word instance
                    // exists yet, so only the in-use wait and the progress-window close take
                    // effect.
                    var indexData = bj.bi.GetIndexDataFromSord(bj.sord);
                    if (indexData.IsNullOrEmpty())
                    {
                        return result;
                    }
                    // The Word instance created here belongs to this method. The finally block
                    // quits and releases it.
                    wordApp = new Microsoft.Office.Interop.Word.Application();
                    wordDoc = bj.bi.TryOpenWordDocument(
                        wordApp,
                        bj.fileName,
                        Messages.DocumentEncrypted_TransferIndexData_Title,
                        Messages.DocumentEncrypted_TransferIndexData_Message,
                        false,
                        "?#nonsense@$");
                    // A null document means the file could not be opened, so nothing is
                    // transferred or saved.
                    if (wordDoc is not null)
                    {
                        // Save comes before Close so that the transferred values are written to
                        // the file before the document is closed.
                        result = bj.bi.TransferIndexDataToWordDocument(wordDoc, indexData, ((FWSord)bj.sord).MaskId);
                        wordDoc.Save();
                        wordDoc.Close();
                    }
                    else
                    {
                        bj.bi.LogInfo("Was not able to open word document for transferring index data into document.");
                    }
                }
                catch (Exception ex)
                {
                    bj.bi.LogError($"Transferring index data to word document '{bj.fileName}' failed.", ex);
                }
                finally
                {
                    // The document reference is released before Word quits. Quit(false) then
                    // discards any changes that were not saved.
                    try
                    {
                        if (wordDoc != null)
                        {
                            Marshal.ReleaseComObject(wordDoc);
                        }
                        if (wordApp != null)
                        {
                            wordApp.Quit(false);
                        }
                        // Polls at most 15 times with 200 ms between checks, so it waits up to
                        // about 3 seconds for the file to be released. It stops as soon as the
                        // file is no longer reported in use.
                        for (var i = 0; bj.bi.IsDocumentInUse(bj.fileName) && i < 15; i++)
                        {
                            System.Threading.Thread.Sleep(200);
                        }
                    }
                    catch (COMException ex)
                    {
                        // Only COM failures during cleanup are caught here. The inner finally
                        // still closes the window and releases Word.
                        bj.bi.LogError("While updating property values of a word document an error has occured.", ex);
                    }
                    finally
                    {
                        // The progress window is closed even after errors. Word's COM reference is
                        // released last, after Quit has been called on it.
                        Common.Helpers.WindowHelper.CloseWindowAt(progressWindow, closeTime);
                        if (wordApp != null)
                        {
                            Marshal.ReleaseComObject(wordApp);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Holds the service, the open office document object and the sord that
        /// AfterWordMergeAction needs for its transfer.
        /// </summary>
        private sealed class WordMergeContext
        {
            public DocumentService documentService;
            /// <summary>
            /// Typed as object and cast to a Word Document where it is used.
            /// </summary>
            public object officeDocumentCore;
            public FWDocument sord;
        }

        /// <summary>
        /// Carries the index data, the progress window and its close time, plus the merge context,
        /// for the transfer after a Word merge.
        /// </summary>
        private sealed class WordMergeTransfer
        {
            public Dictionary<string, string> indexData;
            public ProgressWindow progressWindow;
            public DateTime closeTime;
            public WordMergeContext mergeContext;

            /// <summary>
            /// Unlike InTransferThreadAction, this returns null rather than an empty list when the
            /// transfer throws. It does not open, save or close the document.
            /// </summary>
            internal List<Common.Helpers.ValidationResult> AfterWordMergeAction()
            {
                List<Common.Helpers.ValidationResult> result = null;
                try
                {
                    // The as-cast yields null when officeDocumentCore is not a Word Document, and
                    // that null is passed on as it is.
                    result = mergeContext.documentService.TransferIndexDataToWordDocument(mergeContext.officeDocumentCore as Microsoft.Office.Interop.Word.Document, indexData, ((FWSord)mergeContext.sord).MaskId);
                }
                catch (Exception ex)
                {
                    mergeContext.documentService.LogError("Transferring index data to word document failed.", ex);
                }
                finally
                {
                    // The window closes at closeTime whether or not the transfer succeeded.
                    Common.Helpers.WindowHelper.CloseWindowAt(progressWindow, closeTime);
                }
                return result;
            }
        }
    }
}
