/*
 * Checks whether the selected archive entries can be printed, and prints each one through
 * PrintDocumentsManager. Both methods accept either a Tuple of section, selection and business
 * layer, or an IFunctionExecutionDataProvider, falling back to the function's own provider; from
 * either source they resolve the same three values. Printing is enabled only when the manager is
 * initialized, the application temp directory exists, the user has document file access, no
 * selected entry is deleted and at least one entry is a document with a file. Execution handles
 * each entry on its own: it makes sure a file is present and uses the checked-out file or a
 * decrypted copy. It copies that file into a temp directory, prepares Office files by closing the
 * preview and creating an Esw file, and prints the copy. OnExecuted is raised per entry with the
 * printed document, null or the exception.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Office;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.Controls.Preview.Handler.Controls;
using Obsalin.NETClient.StaticData;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Media;
using Function = Obsalin.NETClient.Controls.Common.Functions.Function;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;


namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
  public class PrintDocumentFunction : Function
  {
    public static readonly Guid FUNCTION_GUID = new Guid("B497EA53-D861-492D-9BC4-C20660EC3657");

    public PrintDocumentFunction()
    {
      ObsalinFunction = FunctionsHelper.Print;
      Name = Messages.PrintingDocument;
      GUID = FUNCTION_GUID;
      ToolTip = string.Empty;
      Command = ArchiveManagementCommands.PrintDocument;
    }

    public override ImageSource Icon
    {
      get
      {
        // The image is assigned through the Icon setter only on the first read, while the icon
        // field is still null.
        if (icon == null)
        {
          Icon = StaticData.Images.Print16;
        }
        return icon;
      }
    }

    /// <summary>
    /// Must be set and initialized, otherwise InternalCanExecute returns false. InternalExecute
    /// prints the temp copy through it.
    /// </summary>
    public PrintDocumentsManager PrintDocumentsManager { get; set; }

    /// <summary>
    /// Optional. When set, it is cleared before an Office file is printed.
    /// </summary>
    public IPreviewControl Preview { get; set; }

    protected override bool InternalCanExecute(object args)
    {
      bool canExecute = false;

      IFunctionExecutionDataProvider functionExecutionDataProvider = args as IFunctionExecutionDataProvider;
      // The Tuple form lets a caller pass section, selection and business layer directly. It takes
      // precedence over any provider.
      Tuple<ApplicationSections, ObservableCollection<FWSord>, IBusinessLayer> parameterValues = args as Tuple<ApplicationSections, ObservableCollection<FWSord>, IBusinessLayer>;

      ObservableCollection<FWSord> selectedSords = null;
      IBusinessLayer businessLayer = null;
      ApplicationSections relatedSection = ApplicationSections.None;
      // When this is false, no other check runs and the method returns false.
      bool printingManagerIsInitialized = PrintDocumentsManager != null && PrintDocumentsManager.IsInitialized;

      if (parameterValues != null)
      {
        relatedSection = parameterValues.Item1;
        selectedSords = parameterValues.Item2;
        businessLayer = parameterValues.Item3;
      }
      else
      {
        if (functionExecutionDataProvider == null)
          functionExecutionDataProvider = FunctionExecutionDataProvider;
        if (functionExecutionDataProvider != null)
        {
          businessLayer = functionExecutionDataProvider.BusinessLayer;
          if (functionExecutionDataProvider.SelectedArchiveEntriesProvider != null)
          {
            selectedSords = functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords();
            relatedSection = functionExecutionDataProvider.SelectedArchiveEntriesProvider.ItemsOfSection;
          }
        }
      }

      if (printingManagerIsInitialized)
      {
        bool hasDocuments = false;
        bool isSelected = selectedSords != null && selectedSords.Count > 0;
        bool hasUserRightForDocumentUpload = businessLayer != null && businessLayer.UserRightServices != null && businessLayer.UserRightServices.HasDocumentFileAccessRight;
        bool hasDataBaseCoreLayer = businessLayer != null;
        // The directory must exist on disk at the time of the check. Only
        // ApplicationTempFilesDirectory is checked here, although Office files are copied to a
        // different directory in InternalExecute.
        bool hasApplicationTempFolder = businessLayer != null && businessLayer.DataBase != null && !string.IsNullOrEmpty(businessLayer.DataBase.ApplicationTempFilesDirectory) && Directory.Exists(businessLayer.DataBase.ApplicationTempFilesDirectory);

        bool isDeleted = false;

        if (isSelected)
        {
          // Any deleted entry disables printing for the whole selection and ends the loop.
          // Otherwise one qualifying document is enough. For example, [document with file, folder]
          // is enabled, and the folder then gets a "not possible" message during execution.
          foreach (FWSord sord in selectedSords)
          {
            if (sord.Core.deleted)
            {
              isDeleted = true;
              break;
            }
            else
            {
              // In the checked-out section a document qualifies by a non-empty CheckedoutFile.
              // Elsewhere it qualifies by HasFile.
              if (relatedSection == ApplicationSections.ObjectsCheckedOutFromArchiveItems)
              {
                if (sord.IsDocument() && !string.IsNullOrEmpty(((FWDocument)sord).CheckedoutFile))
                {
                  hasDocuments = true;
                  continue;
                }
              }
              else if (sord.IsDocument() && ((FWDocument)sord).HasFile)
              {
                hasDocuments = true;
                continue;
              }
            }
          }
        }

        if (hasApplicationTempFolder && hasDataBaseCoreLayer && hasUserRightForDocumentUpload && hasDocuments && !isDeleted)
        {
          canExecute = true;
        }
      }

      return canExecute;
    }

    protected override void InternalExecute(object args)
    {
      IFunctionExecutionDataProvider functionExecutionDataProvider = args as IFunctionExecutionDataProvider;
      // The values are resolved the same way as in InternalCanExecute, because execution can be
      // called with the same argument forms.
      Tuple<ApplicationSections, ObservableCollection<FWSord>, IBusinessLayer> parameterValues = args as Tuple<ApplicationSections, ObservableCollection<FWSord>, IBusinessLayer>;

      ObservableCollection<FWSord> selectedSords = null;
      IBusinessLayer businessLayer = null;
      ApplicationSections relatedSection = ApplicationSections.None;

      if (parameterValues != null)
      {
        relatedSection = parameterValues.Item1;
        selectedSords = parameterValues.Item2;
        businessLayer = parameterValues.Item3;
      }
      else
      {
        if (functionExecutionDataProvider == null)
          functionExecutionDataProvider = FunctionExecutionDataProvider;
        if (functionExecutionDataProvider != null)
        {
          businessLayer = functionExecutionDataProvider.BusinessLayer;
          if (functionExecutionDataProvider.SelectedArchiveEntriesProvider != null)
          {
            selectedSords = functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords();
            relatedSection = functionExecutionDataProvider.SelectedArchiveEntriesProvider.ItemsOfSection;
          }
        }
      }

      try
      {
        if (selectedSords != null)
        {
          // Each entry has its own try block, so a failure logs, reports and shows a message for
          // that entry, and the loop continues with the next one.
          foreach (FWSord sord in selectedSords)
          {
            // Stays null unless the print call is reached, so reports for skipped entries carry
            // null.
            FWDocument sordToPrint = null;
            try
            {
              // Refreshed before the checks, so rights, type and file state reflect the current
              // archive data.
              sord.Refresh();
              FWDocument document = sord as FWDocument;
              bool sordIsDocument = sord.IsDocument();
              bool userHasRightToPrint = businessLayer.UserRightServices.HasUserRightToExecuteFunctionFor(sord, FunctionsHelper.Print);
              bool filePresent = false;
              // A separate try block means a failed download only leaves filePresent false. The
              // entry then gets the "not possible" message instead of the failure message.
              try
              {
                if (document != null)
                {
                  // Outside the checked-out section the file is downloaded and the resulting
                  // LocalFile must exist. In the checked-out section the existing checked-out file
                  // is used without a download.
                  if (relatedSection != ApplicationSections.ObjectsCheckedOutFromArchiveItems)
                  {
                    document.Download();
                    filePresent = !string.IsNullOrEmpty(document.LocalFile) && System.IO.File.Exists(document.LocalFile);
                  }
                  else
                  {
                    filePresent = !string.IsNullOrEmpty(document.CheckedoutFile) && System.IO.File.Exists(document.CheckedoutFile);
                  }
                }
              }
              catch (Exception ex)
              {
                this.LogError("Prooving if document file exists failed.", ex);
              }

              // If any of the three conditions is missing, an info message is shown, OnExecuted is
              // raised with null and the entry is skipped.
              if (!userHasRightToPrint || !sordIsDocument || !filePresent)
              {
                string messageText = string.Format(Messages.PrintingArchiveEntryNotPossibleItIsNoDocumentOrUserHasNoRights, sord.Name);
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.PrintingNotPossible, messageText, MessageBoxImage.Asterisk, false);
                OnExecuted(new FunctionEventArgs(this, sordToPrint));
                continue;
              }

              string fileName = string.Empty;
              string fileExtension = string.Empty;

              string localFile = null;

              if (relatedSection == ApplicationSections.ObjectsCheckedOutFromArchiveItems)
              {
                // The name comes from the document's Name with forbidden characters removed and
                // the extension stripped. The extension comes from the real file. For example,
                // Name "Invoice.pdf" with a checked-out file ending in ".pdf" gives "Invoice" and
                // ".pdf".
                fileName = businessLayer.DocumentServices.RemoveFileNameForbiddenChars(document.Name);
                fileName = Path.GetFileNameWithoutExtension(fileName);
                fileExtension = Path.GetExtension(document.CheckedoutFile);
                localFile = document.CheckedoutFile;
              }
              else
              {
                // Non-checked-out documents are printed from a decrypted file. On null, a message
                // is shown and fileName stays empty, so nothing is printed, but OnExecuted is
                // still raised with null.
                string decryptedFile = document.Decrypt(businessLayer);
                if (decryptedFile == null)
                {
                  string msg = string.Format(Messages.PrintingDocumentNotPossibleDocumentIsNotDecrypted, document.Name);
                  CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.PrintingNotPossible, msg, MessageBoxImage.Asterisk, false);
                }
                else
                {
                  // LocalFile is replaced with the decrypted file's path.
                  document.LocalFile = decryptedFile;
                  fileName = businessLayer.DocumentServices.RemoveFileNameForbiddenChars(document.Name);
                  fileName = Path.GetFileNameWithoutExtension(fileName);
                  fileExtension = Path.GetExtension(document.LocalFile);
                  localFile = document.LocalFile;
                }
              }

              // Also skips printing when the cleaned name is only an extension, such as ".pdf",
              // because GetFileNameWithoutExtension then returns an empty string.
              if (!string.IsNullOrEmpty(fileName))
              {
                OfficeApplication application = OfficeApplicationMembershipFileValidator.FileCanBeOpenedBy(localFile);
                // Word, Excel and PowerPoint files are copied to the Office view temp directory.
                // All other files go to the application temp directory.
                bool officeFile = application == OfficeApplication.WordDocument || application == OfficeApplication.ExcelWorkbook || application == OfficeApplication.PowerPointPresentation;
                string tempPathForCheckedOutDocument = officeFile ? businessLayer.DataBase.OfficeDocumentsOpenedInApplicationForViewTempFilesDirectory : businessLayer.DataBase.ApplicationTempFilesDirectory;
                string copyToPath = businessLayer.DocumentServices.VerifyDestinationPathForANewFile(tempPathForCheckedOutDocument, fileName, fileExtension);
                // The print works on a copy, so the source file is left as it is. With overwrite
                // set to true, an existing file at the chosen path is replaced.
                File.Copy(localFile, copyToPath, true);
                if (officeFile)
                {
                  // The preview is cleared and the Esw file is created for the copied path and
                  // document id before the Office file is printed.
                  ClosePreview();
                  CreateEs8File(businessLayer, copyToPath, document.Id.ToString());
                }
                PrintDocumentsManager.Print(copyToPath);
                sordToPrint = document;
              }

              // Raised with the document after a successful print, or with null when decryption
              // failed.
              OnExecuted(new FunctionEventArgs(this, sordToPrint));

            }
            catch (Exception ex)
            {
              this.LogError(string.Format("While printing {0} document with {1} id, an error has occured.", sord.Name, sord.Id), ex);
              // The exception is reported first, and then the user sees the failure message with
              // the entry name and the exception text.
              OnExecuted(new FunctionEventArgs(this, ex));
              string errorMessage = string.Format(Messages.PrintingDocumentFailedBecauseOfFollowingFailure, sord.Name, ex.Message);
              CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.PrintingFailed, errorMessage, MessageBoxImage.Hand, false);
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Covers errors outside the per-entry try blocks. These are only logged, and no OnExecuted
        // is raised.
        this.LogError("While printing selected documents an error has occured.", ex);
      }
    }

    /// <summary>
    /// The two steps have separate try blocks, so a failure while clearing the preview does not
    /// stop the Office preview handler from being closed. The second kind of failure is logged only
    /// at debug level.
    /// </summary>
    protected virtual void ClosePreview()
    {
      if (Preview != null)
      {
        try
        {
          //Close Current Preview
          Preview.ClearDocumentPreview();
        }
        catch (Exception ex)
        {
          this.LogError("While closing preview an error has occured.", ex);
        }
        try
        {
          OfficeDocumentsPreviewHandler officeDocPreview = Preview.GetDocumentPreviewHandler<OfficeDocumentsPreviewHandler>();
          if (officeDocPreview != null)
            officeDocPreview.ClosePreview();
        }
        catch (Exception ex)
        {
          this.LogDebug("While closing office document preview an error has occured.", ex);
        }
      }
    }


    /// <summary>
    /// Receives the path of the temp copy, despite the parameter name. Does nothing when any link
    /// in the chain to DownloadManager is null.
    /// </summary>
    protected virtual void CreateEs8File(IBusinessLayer businessLayer, string tempPathForCheckedOutDocument, string idOfDocumentToPrint)
    {
      if (businessLayer != null && businessLayer.DataBase != null && businessLayer.DataBase.IXConnection != null && businessLayer.DataBase.IXConnection.Content != null && businessLayer.DataBase.IXConnection.Content.DownloadManager != null)
      {
        businessLayer.DataBase.IXConnection.Content.DownloadManager.CreateEswFile(tempPathForCheckedOutDocument, idOfDocumentToPrint);
      }
    }

    /// <summary>
    /// Only marks the function as disposed.
    /// </summary>
    protected override void Dispose(bool isDisposing)
    {
      IsDisposed = true;
    }
  }
}
