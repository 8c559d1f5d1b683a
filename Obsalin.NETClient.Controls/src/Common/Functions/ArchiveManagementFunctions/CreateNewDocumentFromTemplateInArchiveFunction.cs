/*
 * Lets the user create a new archive document from a document template. InternalCanExecute allows
 * this only when exactly one folder is selected, or exactly one document whose folder is then
 * taken from the archive tree, and when options, layers and user rights all permit it.
 * InternalExecute opens a template selection window rooted at the configured templates folder. Its
 * Closed handler does the rest: download and decrypt the chosen template, build the initial mask
 * and index data, show an indexing dialog, check the new document in, apply the template content
 * and open the resulting file. Each path inside the handler reports through OnExecuted, with the
 * folder, the new document, the exception or no payload.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.StaticData;
using EloixClient.IndexServer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
  {
  /// <summary>
  ///Functionality to create a new document within the archive interface based on a selected document template.
  /// </summary>
  public class CreateNewDocumentFromTemplateInArchiveFunction : Function
    {
    /// <summary>
    /// Unique function guid, that's why this function can be loaded from dlls.
    /// </summary>
    public static readonly Guid FUNCTION_GUID = new Guid("0DC99A60-BFA8-4C55-8434-A3FA2742AE93");


    /// <summary>
    /// Handler for the closing of the document template selection window.
    /// </summary>
    protected EventHandler windowClosedEventHandler;


    /// <summary>
    /// Function instance can be used as static resource.
    /// </summary>
    public CreateNewDocumentFromTemplateInArchiveFunction()
      {
      // With true, InternalExecute blocks on the selection window through ShowDialog. With false,
      // it returns at once and all creation work runs later in the Closed handler.
      ShowDialogModal = true;
      // The same identifier is passed to HasUserRightToExecuteFunctionFor in InternalCanExecute,
      // so rights are checked for this function.
      ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.CreateDocumentFromTemplateInArchive;
      Name = Messages.DocumentFromTemplate;
      this.GUID = FUNCTION_GUID;
      this.ToolTip = string.Empty;
      Command = Common.Commands.ArchiveManagementCommands.CreateNewDocumentFromDocumentTemplate;
      }

    /// <summary>
    /// <inheritdoc cref="Function.Icon" />
    /// </summary>
    public override ImageSource Icon
      {
      // Assigns the static 16-pixel image only on the first read, while the backing field is still
      // null. Later reads return the stored field.
      get { if (icon == null) Icon = StaticData.Images.Documentfromtemplate16; return icon; }
      }


    /// <summary>
    /// Flag, that is used to execute the document template selection dialog modal or 
    /// non-modal.<br />
    /// TRUE by default (Modal execution is default).
    /// </summary>
    public bool ShowDialogModal { get; set; }


    /// <summary>
    /// Method to determine if function execution made sense with specific business layer 
    /// data.
    /// </summary>
    /// <param name="args">
    /// The argument from command execution flows as function execution data.
    /// </param>
    /// <returns>
    /// True if function execution made sense with current data, False if it can not be 
    /// executed successfully.
    /// </returns>
    protected override bool InternalCanExecute(object args)
      {
      // --------------------------------------- Get the execution data
      bool canExecute = false;
      // The provider may be null. Every flag below starts with a null check, so a null provider
      // makes the result false instead of throwing.
      IFunctionExecutionDataProvider functionExecutionDataProvider =
        GetFunctionExecutionDataProvider(args);
      FWSord parentFolderObject = null;


      // -------------------------------------------------- Check requirements

      bool checkIDocTemplFolder =
        functionExecutionDataProvider != null &&
        functionExecutionDataProvider.BusinessLayer != null &&
        functionExecutionDataProvider.BusinessLayer.OptionsServices != null &&
        functionExecutionDataProvider.BusinessLayer.OptionsServices.IsInitialized &&
        functionExecutionDataProvider.BusinessLayer.OptionsServices.OptionValue.
          DocumentTemplatesRootFolderId > 0;

      // InternalExecute later reads DefaultDocumentDocMask.id without its own check, so this flag
      // keeps execution from reaching a null mask.
      bool checkForADefaultDocMask =
        functionExecutionDataProvider != null &&
        functionExecutionDataProvider.BusinessLayer != null &&
        functionExecutionDataProvider.BusinessLayer.OptionsServices != null &&
        functionExecutionDataProvider.BusinessLayer.OptionsServices.IsInitialized &&
        functionExecutionDataProvider.BusinessLayer.OptionsServices.OptionValue.
          DefaultDocumentDocMask != null;

      // True only for exactly one selected entry that is not a document, that is a folder. That
      // folder becomes the parent directly.
      bool checkADocOrFolderWithAccessIsSelectedInLST =
        functionExecutionDataProvider != null &&
        functionExecutionDataProvider.SelectedArchiveEntriesProvider != null &&
        functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()
          != null &&
        functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords().
          Count == 1 &&
        !functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0].
          IsDocument();

      // True for exactly one selected entry that is a document. The parent is then the folder
      // currently selected in the archive tree. No selection or several selected entries leave
      // both flags false.
      bool checkADocOrFolderIsSelectedInTV =
        functionExecutionDataProvider != null &&
        functionExecutionDataProvider.SelectedArchiveEntriesProvider != null &&
        functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()
          != null &&
        functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords().
          Count == 1 &&
        functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0].
          IsDocument();

      bool checkBusinessLayer =
        functionExecutionDataProvider != null &&
        functionExecutionDataProvider.BusinessLayer != null;

      bool checkDbLayer =
        functionExecutionDataProvider != null &&
        functionExecutionDataProvider.DataBaseLayer != null &&
        functionExecutionDataProvider.DataBaseLayer.IXConnection != null;

      bool checkFnctsManager =
        functionExecutionDataProvider != null &&
        functionExecutionDataProvider.FunctionsManager != null;

      bool checkArchMgmntViewModel =
        functionExecutionDataProvider != null &&
        functionExecutionDataProvider.ArchiveManagementViewModel != null;


      // ------------------------------- Get the best suitable SORD x

      try
        {
        // The folder flag is tested first. Any exception from the selection provider or the tree
        // lookup is swallowed and leaves parentFolderObject null, which disables the function
        // through checkSordExist.
        if (checkADocOrFolderWithAccessIsSelectedInLST)
          parentFolderObject =
            functionExecutionDataProvider.SelectedArchiveEntriesProvider.
              GetSelectedSords()[0];
        else if (checkADocOrFolderIsSelectedInTV)
          parentFolderObject = GetSelectedFolderInTreeView(functionExecutionDataProvider);
        }
      catch
        {
        }


      // -------------------------------------------------------- Check rights

      bool checkSordExist = parentFolderObject != null;

      // A parent folder marked deleted in its core data disables the function even when everything
      // else passes.
      bool checkIsDeleted =
        checkSordExist && parentFolderObject.Core.deleted;

      // Rights are checked against the parent folder, not against a selected document, because the
      // new document is created in that folder.
      bool checkRightsOfLoggedInUser =
        checkSordExist &&
        functionExecutionDataProvider.BusinessLayer != null &&
        functionExecutionDataProvider.BusinessLayer.UserRightServices != null &&
        functionExecutionDataProvider.BusinessLayer.UserRightServices.
          HasUserRightToExecuteFunctionFor
          (parentFolderObject,
           Obsalin.NETClient.Common.Helpers.Functions.CreateDocumentFromTemplateInArchive);


      // -------------------------------------- Check requirements and rights

      if (checkSordExist &&
          checkDbLayer &&
          checkRightsOfLoggedInUser &&
          checkBusinessLayer &&
          checkIDocTemplFolder &&
          checkForADefaultDocMask &&
          checkFnctsManager &&
          checkArchMgmntViewModel &&
          !checkIsDeleted)
        {
        // ----------------------------------------- Set execution result flag

        canExecute = true;
        }


      // True only if all nine conditions hold together. Any single failed check returns false.
      return canExecute;
      }


    /// <summary>
    /// Method to execute the main logic of the whole function.
    /// </summary>
    /// <param name="args">
    /// The argument from command execution flows as function execution data.
    /// </param>
    protected override void InternalExecute(object args)
      {
      // --------------------------------------- Get the execution data

      FWSord destinationFolderOfNewDoc;
      // Execution relies on InternalCanExecute having passed: provider members are dereferenced
      // without null checks, and any exception here goes to the outer catch.
      IFunctionExecutionDataProvider functionExecutionDataProvider =
        GetFunctionExecutionDataProvider(args);
      DocumentTemplateSelectionWindow documentTemplateSelectionWindow = null;


      // --------------------------- Main functionality with try catch

      try
        {
        FWSord documentTemplatesRootFolder = null;


        // ------------------------------- Read default doc template root folder obj

        try
          {
          // Reads the folder whose id is configured in the options. A failure is only logged, so
          // the fallback below can still run.
          documentTemplatesRootFolder =
            functionExecutionDataProvider.BusinessLayer.DataBase.IXConnection.Content.
            GetFolder(functionExecutionDataProvider.BusinessLayer.OptionsServices.
              OptionValue.DocumentTemplatesRootFolderId);
          }
        catch (Exception exc)
          {
          this.LogError(@"While loading document templates folder an error has occured.",
                        exc);
          }

        if (documentTemplatesRootFolder == null)
          {
          // Falls back to the archive root when the configured folder could not be read, so the
          // dialog always gets a root. An exception on this call reaches the outer catch.
          documentTemplatesRootFolder =
            functionExecutionDataProvider.BusinessLayer.DataBase.IXConnection.Content.
              GetFolder(functionExecutionDataProvider.BusinessLayer.DataBase.
                RootArchiveEntryId);
          }


        // ------------------------------ Determine the destination folder of the new doc

        destinationFolderOfNewDoc =
          functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0];

        // Applies the same rule as InternalCanExecute: when the selection is a document, the
        // folder selected in the tree becomes the proposed destination.
        if (destinationFolderOfNewDoc.IsDocument())
          destinationFolderOfNewDoc =
            GetSelectedFolderInTreeView(functionExecutionDataProvider);


        // ------------- Create the window for the dialog to select a document template

        documentTemplateSelectionWindow =
          new DocumentTemplateSelectionWindow
            {
            BusinessLayer = functionExecutionDataProvider.BusinessLayer
            };


        // The window is registered with the window state manager only when that manager exists and
        // is initialized.
        if (functionExecutionDataProvider.BusinessLayer.WindowStateManager != null &&
            functionExecutionDataProvider.BusinessLayer.WindowStateManager.IsInitialized)
          {
          functionExecutionDataProvider.BusinessLayer.WindowStateManager.
            Register(documentTemplateSelectionWindow);
          }

        // The control receives the template root, the proposed destination and the business layer.
        // The user may change the destination there, and the handler reads it back.
        documentTemplateSelectionWindow.DocumentTemplatesSelectionControl.Initialize
          (documentTemplatesRootFolder,
           destinationFolderOfNewDoc,
           functionExecutionDataProvider.BusinessLayer);


        // Sets the owner of the window before it is shown.
        CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner
          (documentTemplateSelectionWindow);

        if (documentTemplateSelectionWindow != null)
          {
          // The handler is stored in the field so it can detach itself by reference. It captures
          // the local window, the provider and destinationFolderOfNewDoc.
          windowClosedEventHandler =
            delegate (object source, EventArgs e)
              {
              try
                {
                // The handler detaches itself first, so a later Closed event on the same window
                // does not run the creation again.
                if (documentTemplateSelectionWindow != null)
                  documentTemplateSelectionWindow.Closed -= windowClosedEventHandler;

                bool documentTemplateWasSelectedAndOkButtonIsClicked =
                  documentTemplateSelectionWindow.IsClosedByOk;


                if (documentTemplateWasSelectedAndOkButtonIsClicked)
                  {
                  // The "as" cast yields null for a selection that is not an FWDocument. That case
                  // is then handled like a failed download below.
                  var selectedDocumentTemplate =
                    documentTemplateSelectionWindow.DocumentTemplatesSelectionControl.
                      SelectedDocumentTemplate as FWDocument;

                  // Replaces the captured destination with the folder chosen in the dialog. The
                  // fallback OnExecuted at the end of the handler reports this value too.
                  destinationFolderOfNewDoc =
                    documentTemplateSelectionWindow.DocumentTemplatesSelectionControl.
                      DestinationFolderOfNewDocument;


                  bool isDocTemplDownloaded = false;

                  if (selectedDocumentTemplate != null)
                    {
                    // Downloads the template. Success is judged only by LocalFile being non-empty
                    // and pointing to an existing file.
                    selectedDocumentTemplate.Download();

                    isDocTemplDownloaded =
                      !string.IsNullOrEmpty(selectedDocumentTemplate.LocalFile) &&
                      File.Exists(selectedDocumentTemplate.LocalFile);
                    }


                  // On failure, shows an information box and raises OnExecuted without payload
                  // before returning. The finally block still disposes the selection control.
                  if (!isDocTemplDownloaded)
                    {
                    var detailedReason =
                      string.Format
                        (Messages.DocumentCanNotBeCreatedFromSelectedTemplateItsNoDocumentOrTemplateFileDoesNotExists);

                    CommonServiceManager.Instance.MessageBoxService.Show
                      (null,
                       Messages.InfoMessage_Title,
                       Messages.CreatingDocumentFromTemplateNotPossible,
                       detailedReason);

                    OnExecuted(new FunctionEventArgs(this));
                    return;
                    }


                  // Decrypt returns the path to use as the local file. Null means the template
                  // could not be decrypted, which ends creation with a message naming the
                  // template.
                  string decryptedDocName =
                    selectedDocumentTemplate.Decrypt
                      (functionExecutionDataProvider.BusinessLayer);

                  if (decryptedDocName == null)
                    {
                    var detailedReason =
                      string.Format
                        (Messages.CreatingDocFromTemplateNotPossibleDocumentIsNotDecrypted,
                         selectedDocumentTemplate.Name);

                    CommonServiceManager.Instance.MessageBoxService.Show
                      (null,
                       Messages.InfoMessage_Title,
                       Messages.CreatingDocumentFromTemplateNotPossible,
                       detailedReason);

                    OnExecuted(new FunctionEventArgs(this));
                    return;
                    }

                  // All later steps, such as the in-use check and reading index data, work on the
                  // decrypted path and not on the downloaded one.
                  selectedDocumentTemplate.LocalFile = decryptedDocName;


                  // A template file reported as in use stops creation with a message naming the
                  // template. As with the other early exits, OnExecuted carries no payload.
                  bool isTemplateInUse =
                    functionExecutionDataProvider.BusinessLayer.DocumentServices.
                      IsDocumentInUse(selectedDocumentTemplate.LocalFile);

                  if (isTemplateInUse)
                    {
                    var detailedReason =
                      string.Format
                        (Messages.CreatingDocFromTemplateNotPossibleTemplateIsInUse,
                        selectedDocumentTemplate.Name);

                    CommonServiceManager.Instance.MessageBoxService.Show
                      (
                       null,
                       Messages.InfoMessage_Title,
                       Messages.CreatingDocumentFromTemplateNotPossible,
                       detailedReason);

                    OnExecuted(new FunctionEventArgs(this));
                    return;
                    }



                  // -------------- Determine initial Mask of the new document

                  int initialMaskId =
                    functionExecutionDataProvider.BusinessLayer.OptionsServices.OptionValue.
                      DefaultDocumentDocMask.id;

                  // Initial index data is collected in order: first the template's own index
                  // fields, when its mask applies, then the fields read from the template file.
                  // Both are added with AddRange and the false flag.
                  var dictOfInitialIndexData = new Dictionary<string, string>();

                  bool isMaskOfDocumentTemplateAppliedOnNewDocuments =
                    functionExecutionDataProvider.BusinessLayer.ArchiveServices.
                      IsMaskOfTemplateAppliedOnNewDocs(selectedDocumentTemplate.Id);

                  // For example, when the archive says the template's mask applies to new
                  // documents, the new document gets the template's MaskId and its index fields.
                  // Otherwise it keeps the default mask id and only the index data read from the
                  // file.
                  if (isMaskOfDocumentTemplateAppliedOnNewDocuments)
                    {
                    initialMaskId = selectedDocumentTemplate.MaskId;

                    Dictionary<string, string> docTemplateIndx =
                      GetIndexDataOf(selectedDocumentTemplate);

                    if (docTemplateIndx != null)
                      dictOfInitialIndexData.AddRange(docTemplateIndx, false);
                    }

                  Dictionary<string, string> docOfDocFileIndx =
                    functionExecutionDataProvider.BusinessLayer.DocumentServices.
                      LoadIndexDataFromDocFile(selectedDocumentTemplate.LocalFile, true);

                  if (docOfDocFileIndx != null)
                    dictOfInitialIndexData.AddRange(docOfDocFileIndx, false);


                  // Creates the document object in the destination folder with the chosen mask. It
                  // takes the template's name and type and today's date, and it is not checked in
                  // here.
                  FWDocument newDocOfNewSord =
                    functionExecutionDataProvider.DataBaseLayer.IXConnection.Content.
                      CreateDocument(destinationFolderOfNewDoc.Id, initialMaskId);

                  newDocOfNewSord.Name = selectedDocumentTemplate.Name;
                  newDocOfNewSord.Type = selectedDocumentTemplate.Type;
                  newDocOfNewSord.XDate = DateTime.Today;


                  // --------- Prepare dialog to create new doc (as empty doc)

                  var indxDataMgmntViewModel =
                    new IndexDataManagementViewModel()
                      {
                      SaveIndexDataByViewModel = false,
                      WarningIfExpiryDateIsSet =
                        functionExecutionDataProvider.BusinessLayer.OptionsServices.
                          OptionValue.ShowWarningMsgIfExpiryDateIsSetInIndexData,
                      IsSelectionOfEncryptionCycleAllowed = false
                      };
                  // Opens in New mode. SaveIndexDataByViewModel is false, so the view model does
                  // not store anything; storing happens through Checkin after the dialog returns
                  // true.
                  indxDataMgmntViewModel.
                    Initialize
                      (IndexingDialogMode.New,
                       functionExecutionDataProvider.BusinessLayer,
                       newDocOfNewSord,
                       dictOfInitialIndexData);


                  // --------- Show dialog to create new doc and get the new doc data

                  FWDocument docWithIndxInput = null;
                  // This indexing dialog is always shown modally, whatever ShowDialogModal says.
                  var indexDataWindow = new IndexDataManagementWindow();

                  if (functionExecutionDataProvider.BusinessLayer.WindowStateManager !=
                        null &&
                      functionExecutionDataProvider.BusinessLayer.WindowStateManager.
                        IsInitialized)
                    {
                    functionExecutionDataProvider.BusinessLayer.WindowStateManager.
                      Register(indexDataWindow);
                    }


                  indexDataWindow.IndexDataManagementControl.IndexDataManagementViewModel =
                    indxDataMgmntViewModel;


                  CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner
                    (indexDataWindow);

                  indexDataWindow.ShowDialog();

                  // A null or false result skips check-in entirely and falls through to the
                  // OnExecuted call that reports the destination folder.
                  if (indexDataWindow.DialogResult != null)
                    {
                    if ((bool) indexDataWindow.DialogResult)
                      {
                      if (functionExecutionDataProvider.BusinessLayer.OptionsServices !=
                            null &&
                          functionExecutionDataProvider.BusinessLayer.OptionsServices.
                            IsInitialized)
                        {
                        // Writes the user's choice for the expiry-date warning back into the
                        // options, so it carries over to later dialogs.
                        functionExecutionDataProvider.BusinessLayer.OptionsServices.
                          OptionValue.ShowWarningMsgIfExpiryDateIsSetInIndexData =
                            indxDataMgmntViewModel.WarningIfExpiryDateIsSet;
                        }


                      // The sord edited in the dialog is cast to FWDocument. Type and date are set
                      // again on it before Checkin stores it in the archive.
                      docWithIndxInput =
                        indxDataMgmntViewModel.ActSelectedSord as FWDocument;

                      docWithIndxInput.Type = selectedDocumentTemplate.Type;
                      docWithIndxInput.XDate = DateTime.Today;
                      docWithIndxInput.Checkin();
                      selectedDocumentTemplate.Refresh();

                      // Applies the template's content to the checked-in document. The returned
                      // checked-out document gives the local File that is updated and opened
                      // below.
                      var newDocsCheckedOutDoc =
                        functionExecutionDataProvider.BusinessLayer.
                          CheckedOutDocumentsManager.MainCheckedOutDocumentsSource.
                            ApplyDocumentTemplate
                              (docWithIndxInput,
                               selectedDocumentTemplate);

                      // Reports the new document before its file is updated and opened. The return
                      // below skips the fallback OnExecuted with the folder.
                      OnExecuted
                        (new FunctionEventArgs
                          (this,
                           docWithIndxInput));


                      // Index data is written and the file opened only when the checked-out file
                      // exists locally. Otherwise the document stays checked in without being
                      // opened.
                      bool isDownloaded =
                        !string.IsNullOrEmpty(newDocsCheckedOutDoc.File) &&
                        File.Exists(newDocsCheckedOutDoc.File);

                      if (isDownloaded)
                        {
                        // Transfers index values into the file. Fields that fail validation
                        // produce a warning box and are not thrown.
                        UpdateDocumentFromIndexData
                          (functionExecutionDataProvider,
                            newDocsCheckedOutDoc.File,
                            docWithIndxInput);

                        functionExecutionDataProvider.BusinessLayer.DocumentServices.
                          OpenDocument(newDocsCheckedOutDoc.File, true);
                        }

                      return;
                      }
                    }
                  }



                // Reached when the template dialog was not confirmed with OK, or when the indexing
                // dialog was cancelled. Reports the destination folder without a new document.
                OnExecuted
                 (new FunctionEventArgs
                   (this,
                    destinationFolderOfNewDoc));
                }
              catch (Exception exc)
                {
                // Any failure inside the handler is logged, reported through OnExecuted with the
                // exception and shown as an error box. It is not rethrown into the window's Closed
                // event.
                this.LogError
                  ("Creating document from selected document template failed.",
                   exc);

                OnExecuted(new FunctionEventArgs(this, exc));

                CommonServiceManager.Instance.MessageBoxService.Show
                 (null,
                  Messages.InfoMessage_Title,
                  Messages.NewDocumentFromTemplateFailed,
                  Messages.CreatingNewDocumentFromASelectedDocumentTemplateFailedBecauseOfAFailure,
                  MessageBoxImage.Error);
                }
              finally
                {
                // Runs on every exit, including the early returns: it clears the stored handler
                // and disposes the selection control.
                windowClosedEventHandler = null;

                if (documentTemplateSelectionWindow != null &&
                    documentTemplateSelectionWindow.
                    DocumentTemplatesSelectionControl != null)
                  {
                  documentTemplateSelectionWindow.DocumentTemplatesSelectionControl.
                    Dispose();
                  }
                }
              };

          // Removing before adding keeps the handler from being attached twice to the same window.
          documentTemplateSelectionWindow.Closed -= windowClosedEventHandler;
          documentTemplateSelectionWindow.Closed += windowClosedEventHandler;
          }


        // In non-modal mode this method returns right after Show, and the outcome is reported only
        // from the Closed handler.
        if (ShowDialogModal)
          documentTemplateSelectionWindow.ShowDialog();
        else
          documentTemplateSelectionWindow.Show();
        }
      catch (Exception exc)
        {
        // Catches failures during setup, before or while the window is shown. It reports them the
        // same way the handler does.
        this.LogError
          ("Creating document from selected document template failed.",
           exc);

        OnExecuted(new FunctionEventArgs(this, exc));

        CommonServiceManager.Instance.MessageBoxService.Show
         (null,
          Messages.InfoMessage_Title,
          Messages.NewDocumentFromTemplateFailed,
          Messages.CreatingNewDocumentFromASelectedDocumentTemplateFailedBecauseOfAFailure,
          MessageBoxImage.Error);
        }
      }

    /// <summary>
    /// Method to update a document with indx data from database server by the 
    /// <see cref="FWDocument"/> object with the adresses of destinatrion file and 
    /// businesslayer.
    /// </summary>
    /// <param name="functionExecutionDataProvider">
    /// The data needed by function invoced as provider object
    /// </param>
    /// <param name="filePath">Valid target file name</param>
    /// <param name="document"><see cref="FWDocument"/> with valid indx data.</param>
    protected virtual void UpdateDocumentFromIndexData
      (IFunctionExecutionDataProvider functionExecutionDataProvider,
       string filePath,
       FWDocument document)
      {
      // Asks the document service to write the index values into the file. The returned list holds
      // one entry per field that could not be transferred.
      List<ValidationResult> validationResult =
        functionExecutionDataProvider.BusinessLayer.DocumentServices.
          UpdateDocumentFromIndexData(filePath, document);


      // --------------------------------------------- Error handling

      if (!validationResult.IsNullOrEmpty())
        {
        string failedFieldsString = string.Empty;

        // Lists at most the first ten failing property names, each quoted and followed by a comma
        // and a space. For example, three failures give "A", "B", "C", after the trailing
        // separator is removed.
        for (int i = 0; i < 10 && i < validationResult.Count; i++)
          {
          failedFieldsString += $"\"{validationResult[i].PropertyName}\", ";
          }


        // With more than ten failures, for example twelve, the ten names keep their trailing
        // separator and "..." is appended, so the two extra names are not shown.
        if (validationResult.Count > 10)
          failedFieldsString += "...";
        else
          failedFieldsString = failedFieldsString.RemoveAtEnd(", ");



        // The warning is posted to the UI thread through the dispatcher helper, so this method can
        // run off the UI thread.
        DispatcherHelper.CheckBeginInvokeOnUI
          (delegate
            {
            CommonServiceManager.Instance.MessageBoxService.Show
              (null,
               Messages.FormFields_TransferToDocument_NotAllSuccessful_Title,
               Messages.FormFields_TransferToDocument_NotAllSuccessful_Header,
               string.Format
                   (Messages.FormFields_TransferToDocument_NotAllSuccessful_Message,
                    failedFieldsString),
               MessageBoxImage.Warning);
            });
        }
      }


    /// <summary>
    /// Create a dictionary with index data of a document.
    /// </summary>
    /// <param name="document">Document to analyze.</param>
    /// <returns>Created dictionary with index data strings.</returns>
    protected virtual Dictionary<string, string> GetIndexDataOf(FWDocument document)
      {
      // Maps each index field name to its value converted to a string by ObjKeyHelper.
      var retVal = new Dictionary<string, string>();

      foreach (ObjKey indexKeys in document.Core.objKeys)
        {
        // Dictionary.Add throws on a repeated name, so two index fields with the same name make
        // this method throw.
        retVal.Add(indexKeys.name, ObjKeyHelper.DataToString(indexKeys));
        }


      return retVal;
      }


    /// <summary>
    /// Get the SORD object of folder selected in the tree view (current node)
    /// </summary>
    /// <param name="functionExecutionDataProvider">
    /// The data needed by function invoced as provider object
    /// </param>
    /// <returns>SORD object of current TreeView entry</returns>
    protected virtual FWSord GetSelectedFolderInTreeView
      (IFunctionExecutionDataProvider functionExecutionDataProvider)
      {
      // Returns null unless all three conditions below hold and the tree has a selected folder.
      FWSord argumentFolderObject = null;

      bool checkDbLayer =
        functionExecutionDataProvider != null &&
        functionExecutionDataProvider.DataBaseLayer != null &&
        functionExecutionDataProvider.DataBaseLayer.IXConnection != null;

      // The selection must come from the archive management section. Selections from other
      // sections never yield a tree folder.
      bool checkItemsAreFirmArchEntries =
        functionExecutionDataProvider != null &&
        functionExecutionDataProvider.SelectedArchiveEntriesProvider != null &&
        functionExecutionDataProvider.SelectedArchiveEntriesProvider.ItemsOfSection ==
          ApplicationSections.ArchiveManagement;

      bool checkIsSelInArchTreeVMappable =
        functionExecutionDataProvider != null &&
        functionExecutionDataProvider.ArchiveTreeViewModel != null;


      // ---------------------------- Get executed function on single folder obj

      if (checkDbLayer &&
          checkItemsAreFirmArchEntries &&
          checkIsSelInArchTreeVMappable)
        {
        // Exceptions while reading the tree selection are swallowed, and the method returns null.
        try
          {
          ArchiveEntryFolderViewModel selectedArchiveFolder =
            functionExecutionDataProvider.ArchiveTreeViewModel.SelectedArchiveFolder;

          if (selectedArchiveFolder != null)
            argumentFolderObject = selectedArchiveFolder.Core;
          }
        catch
          {
          }
        }

      // Callers get null when nothing suitable is selected. InternalCanExecute then reports false
      // through checkSordExist.
      return argumentFolderObject;
      }


    /// <summary>
    /// Marks the function as disposed.
    /// </summary>
    /// <param name="isDisposing">True if called from Dispose.</param>
    protected override void Dispose(bool isDisposing)
      {
      // Only sets the flag. It releases nothing and does not call the base implementation.
      IsDisposed = true;
      }
    }
  }
