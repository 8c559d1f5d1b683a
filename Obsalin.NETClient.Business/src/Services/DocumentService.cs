/*
 * Implements the archive-side document operations of DocumentService against the index-server
 * connection held by DataBase. These are adding and checking in a document, locking an entry,
 * deciding whether check-out or check-in is allowed, creating a new document entry for a local
 * file, and reading index data out of Office files. Most public methods compute and log their
 * preconditions first, then throw or return a negative result when one fails. The Verify methods
 * return true only when none of their blocking conditions hold, and they turn any exception into
 * false. LoadIndexDataFromDocFile picks Outlook, Word, Excel or PowerPoint by the file. It starts
 * and quits an Excel or PowerPoint instance per call and reads Word on a background task behind a
 * progress window.
 */
#region Usings
#region Eigene Usings

using Obsalin.NETClient.Business.Helpers.Documents;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Helpers.Office;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.Utils;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Interfaces.Documents;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Common.Utils;
using Obsalin.NETClient.StaticData;
using EloixClient.IndexServer;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using OutlookMarshal = System.Runtime.InteropServices.Marshal;
using Task = System.Threading.Tasks.Task;
using Exception = System.Exception;
using Application = Microsoft.Office.Interop.Word.Application;

#endregion
#endregion

namespace Obsalin.NETClient.Business.Services
{
  public partial class DocumentService : DependencyObject, IDocumentService, IDisposable
  {
    #region Felder

    #endregion

    #region Konstruktoren

    #endregion

    #region Properties

    #region Ebene 0 - Local
    #endregion

    #region Ebene 1 - Parent
    #endregion

    #region Ebene 2 - Tool
    #endregion

    #region KeyPoint - Service

    #endregion

    #endregion

    #region Indexers
    #endregion

    #region Methods

    #region Public

    #region Overrides
    #endregion

    #region Implementation of IArchiveService

    /// <summary>
    /// Downloads the document first so that LocalFile can be checked. Only when that file exists
    /// and an IX connection is present are the version fields from properties applied and the
    /// document checked in and refreshed. Otherwise the result comes back as constructed. A failure
    /// on the check-in path is logged and stored in result.Exception rather than thrown.
    /// </summary>
    public virtual AddElementResult AddDocument(FWDocument document, DocumentProperties properties)
    {
      if (document != null) document.Download();

      var fileExistsForAdding = !string.IsNullOrEmpty(document?.LocalFile) && File.Exists(document.LocalFile);
      var isConnectionToIx = DataBase?.IXConnection != null;

      var result = new AddElementResult();

      this.LogDebug("Adding new document to archive...");
      this.LogDebug($" Exists connection to ix server: {isConnectionToIx}");
      this.LogDebug($" Exists document for insert into archive: {fileExistsForAdding}");

      if (fileExistsForAdding && isConnectionToIx)
      {
        // The name is cut to the length the connection gives for sord names (lnName) before
        // check-in.
        document.Name = DataBase.IXConnection.Truncate(document.Name, DataBase.IXConnection.CONST.SORD.lnName);

        try
        {
          document.Version.Version = properties.Version;
          document.Version.Comment = properties.Comment;
          document.Version.Milestone = properties.IsMileStone;
          // Every version added here is marked as a work version.
          document.Version.WorkVersion = true;
          if (properties.AdjustDocDate)
          {
            // With AdjustDocDate set, the document date becomes the time of check-in.
            document.Core.XDateIso = DataBase.IXConnection.DateToIso(DateTime.Now);
          }
          document.Checkin();
          document.Refresh();

          result.IsElementAdded = true;
          result.Element = document;

          // The local file is removed only after a successful check-in; a failed delete is logged
          // and leaves IsElementAdded true.
          if (properties.DeleteFileOfDocument)
          {
            try
            {
              var file = document.LocalFile;
              if (!string.IsNullOrEmpty(file) && File.Exists(file))
              {
                File.Delete(file);
              }
            }
            catch (Exception exc)
            {
              this.LogError($"While deleting a file of new to archive added document an error occured.", exc);
            }
          }
        }
        catch (Exception exc)
        {
          this.LogError($"Adding a file system entry '{document.LocalFile}' to archive has failed.", exc);
          result.IsElementAdded = false;
          result.Exception = exc;
        }
      }
      return result;
    }

    /// <summary>
    /// Returns true when the entry ends up locked by the current session user. A null sord throws
    /// ArgumentNullException and a missing connection throws InvalidOperationException, both after
    /// the debug logs. Entry id 1 and entries in read-only archiving mode are not locked and give
    /// false.
    /// </summary>
    public virtual bool TryLockSord(FWSord sord)
    {
      var isSordLocked = false;

      var isSordValid = sord != null;
      var isIxValid = DataBase != null && DataBase.IXConnection != null;

      this.LogDebug("Try locking archive entry...");
      this.LogDebug(" Exists connection to ix server: " + isIxValid);
      this.LogDebug(" Exists archive entry for locking: " + isSordValid);

      if (sord == null)
      {
        throw new ArgumentNullException("sord");
      }

      if (!isIxValid)
      {
        throw new InvalidOperationException("Trying to lock archive entry failed. Reference to database layer or to ix connection in database layer is null.");
      }

      try
      {
        // Refresh first so that LockId reflects the server's current state before it is compared.
        sord.Refresh();

        if (sord.Id != 1 && sord.Core.details?.archivingMode != (int)IXArchivingMode.ReadOnly)
        {
          // An entry already locked by this user counts as locked without another server call.
          if (sord.LockId == DataBase.IXConnection.Session.User.id)
          {
            isSordLocked = true;
          }
          else
          {
            // Success is judged on the copy LockSord returns: its LockId must be the session
            // user's id.
            var tmpSord = DataBase.IXConnection.Content.LockSord(sord.Id);
            if (tmpSord != null && tmpSord.LockId == DataBase.IXConnection.Session.User.id)
            {
              isSordLocked = true;
            }
          }
        }
      }
      catch (Exception)
      {
        // Any exception from refresh or locking lands here, and the user is asked whether the
        // existing lock should be removed. Answering No leaves the result false.
        if (CommonServiceManager.Instance.MessageBoxService.Show(
              null,
              Messages.BusinessInfoMessage_Title,
              string.Format(Messages.ArchiveEntryIsLockedShoulLockBeRemoved, sord.Name),
              string.Format(Messages.Message_LockDocumentFailed_AlreadyLocked, sord.Name),
              MessageBoxImage.Question,
              MessageBoxButton.YesNo) == true)
        {
          try
          {
            // The entry is fetched again with mbLockEx in the access modes; as above, only a
            // LockId equal to the session user's id counts as success.
            var tmpSord = DataBase.IXConnection.Content.TryGetSord(sord.Id.ToString(), FWAccessModes.mbTry | FWAccessModes.mbLockEx | FWAccessModes.mbSord);
            if (tmpSord != null && tmpSord.LockId == DataBase.IXConnection.Session.User.id)
            {
              isSordLocked = true;
            }
          }
          catch (Exception exc)
          {
            // parseException splits the server message into the message and details shown to the
            // user; the result stays false.
            var exceptionMessages = DataBase.IXConnection.Ix.parseException(exc.Message);

            CommonServiceManager.Instance.MessageBoxService.Show(null,
              Messages.BusinessInfoMessage_Title,
              Messages.LockFailed,
              string.Format(Messages.Message_LockDocumentFailed, sord.Name, exceptionMessages.message, exceptionMessages.details),
              MessageBoxImage.Asterisk);
          }
        }
      }
      return isSordLocked;
    }

    /// <summary>
    /// Starts from true and returns false as soon as a blocking condition holds: no file, no
    /// read/write right, deleted, any lock on the server copy, or read-only archiving mode. A null
    /// document gives false. Any exception, including one from the server call or a cast, is logged
    /// and gives false.
    /// </summary>
    public virtual bool VerifyCheckOutPossibilityFor(FWDocument document)
    {
      var isVerified = true;

      var name = string.Empty;

      var fileExists = false;

      try
      {
        if (document != null)
        {
          try
          {
            // A failure reading HasFile is only logged; fileExists stays false, and the first
            // check below rejects the check-out.
            fileExists = document.HasFile;
          }
          catch (Exception exc)
          {
            this.LogError("Prooving if document file exists for check out of document failed.", exc);
          }
          // The server copy is read with LockC.NO, so this call does not lock the entry itself.
          var sord =
            DataBase.IXConnection.Ix.checkoutSord(document.Id.ToString(), EditInfoC.mbSordLean, LockC.NO).sord;
          // Any lockId other than -1 makes this true, whoever holds the lock, and that blocks
          // check-out.
          var isAlreadyCheckedOutByActuallyUser = !(sord.lockId == -1);

          var hasEditRightToDocument = ((UserRightsServices)BusinessLayer.UserRightServices).HasUserRightToExecuteFunctionFor(document, UserRightFunctions.ReadWrite, ArchiveElementTypes.Document);
          var isDocumentAlreadyLocked = DataBase != null && DataBase.IXConnection != null && document.LockId != -1 && !(document.LockId == DataBase.IXConnection.Session.User.id);

          var isActuallyLoggedInUserAdmin = DataBase != null && DataBase.IXConnection != null && DataBase.IXConnection.Session.User.id == 0;

          var isDocumentDeleted = document.Core.deleted;

          if (document.Name != null)
          {
            name = document.Name;
          }

          this.LogDebug("Verifying if actually user can check out document: " + name);
          this.LogDebug("Exists document file for checkout: " + fileExists);
          this.LogDebug("Is document already checked out by actually user: " + isAlreadyCheckedOutByActuallyUser);
          this.LogDebug("Has user edit right: " + hasEditRightToDocument);
          this.LogDebug("Is archive entry already locked by user: " + isDocumentAlreadyLocked);
          this.LogDebug("Is actually logged in user administrator: " + isActuallyLoggedInUserAdmin);
          this.LogDebug("Is document deleted: " + isDocumentDeleted);

          if (!fileExists)
          {
            // isVerified is still true here, so !isVerified returns false; each check below ends
            // the same way.
            return !isVerified;
          }

          if (!hasEditRightToDocument)
          {
            return !isVerified;
          }

          if (isDocumentDeleted)
          {
            return !isVerified;
          }

          //Document is already checked out
          if (isAlreadyCheckedOutByActuallyUser)
          {
            return !isVerified;
          }

          // Read-only archiving mode is checked last, with Core and details guarded against null.
          if (document.Core != null && document.Core.details != null && document.Core.details.archivingMode == (int)IXArchivingMode.ReadOnly)
          {
            return !isVerified;
          }
        }
        else
        {
          isVerified = false;
        }
      }
      catch (Exception exc)
      {
        this.LogError("While prooving if checked out of specific document is possible an error has occured.", exc);
        isVerified = false;
      }
      return isVerified;
    }

    /// <summary>
    /// Returns true only when all of these hold: the checked-out working file exists, the user has
    /// the check-in right, and an initialised CheckedOutDocumentsManager reports the document as
    /// checked out by the current user. The document must also be neither deleted nor in read-only
    /// archiving mode. A null document or any exception gives false.
    /// </summary>
    public virtual bool VerifyCheckInPossibilityFor(FWDocument document)
    {
      var isVerified = true;

      var name = string.Empty;
      try
      {
        if (document != null)
        {
          var fileExists = false;

          var hasCheckinRightToDocument = ((UserRightsServices)BusinessLayer.UserRightServices).HasUserRightToExecuteFunctionFor(document, UserRightFunctions.Checkin, ArchiveElementTypes.Document);
          // With a null Core or details the comparison is against null, and isReadOnly comes out
          // false.
          var isReadOnly = document.Core?.details?.archivingMode == (int)IXArchivingMode.ReadOnly;
          // A missing or uninitialised manager counts as not checked out, which rejects the
          // check-in.
          var isDocCheckedOutByActuallyUser = BusinessLayer.CheckedOutDocumentsManager != null && BusinessLayer.CheckedOutDocumentsManager.IsInitialized &&
                                              BusinessLayer.CheckedOutDocumentsManager.IsDocumentCheckedOutByActuallyUser(document);

          var isDocumentDeleted = document.Core.deleted;

          if (document.Name != null)
          {
            name = document.Name;
          }
          try
          {
            // The check is on CheckedoutFile, the working copy, not on LocalFile.
            fileExists = !string.IsNullOrEmpty(document.CheckedoutFile) && File.Exists(document.CheckedoutFile);
          }
          catch (Exception exc)
          {
            this.LogError("Prooving if checked out file for checkin exists failed.", exc);
          }

          this.LogDebug("Verifying if actually user can check in document: " + name);
          this.LogDebug("Exists checkedout document file: " + fileExists);
          this.LogDebug("Is document checked out by actually user: " + isDocCheckedOutByActuallyUser);
          this.LogDebug("Has user right to check in checked out document: " + hasCheckinRightToDocument);
          this.LogDebug("Has document a state readonly: " + isReadOnly);
          this.LogDebug("Is document deleted: " + isDocumentDeleted);

          if (!fileExists)
          {
            return !isVerified;
          }

          if (!hasCheckinRightToDocument)
          {
            return !isVerified;
          }

          //Document is not checked out, no possibility to check in
          if (!isDocCheckedOutByActuallyUser)
          {
            return !isVerified;
          }

          if (isDocumentDeleted)
          {
            return !isVerified;
          }

          //Archivierungsmode, kein Checkin möglich
          if (isReadOnly)
          {
            return !isVerified;
          }
        }
        else
        {
          isVerified = false;
        }
      }
      catch (Exception exc)
      {
        this.LogError("While prooving if checkin of specific document is possible an error has occured.", exc);
        isVerified = false;
      }
      return isVerified;
    }

    /// <summary>
    /// Folder counterpart of the document overload: the checked-out folder comes from
    /// CheckedOutDocumentsManager and must exist as a directory. There is no archiving-mode check
    /// here, and this overload is not virtual.
    /// </summary>
    public bool VerifyCheckInPossibilityFor(FWFolder folder)
    {
      var isVerified = true;

      var name = string.Empty;
      try
      {
        if (folder != null)
        {
          this.LogDebug($"Checking if the current user can checkin the folder {folder.Name} (id = {folder.Id})");

          var fileExists = false;

          var hasCheckinRightToDocument = ((UserRightsServices)BusinessLayer.UserRightServices).HasUserRightToExecuteFunctionFor(folder, UserRightFunctions.Checkin, ArchiveElementTypes.Folder);
          // A null manager or an unknown folder yields null, so Directory.Exists below gets null,
          // returns false, and rejects the check-in.
          var checkedOutFolder = BusinessLayer.CheckedOutDocumentsManager?.GetCheckedOutFolder(folder);
          var isDocumentDeleted = folder.Core.deleted;

          if (folder.Name != null)
          {
            name = folder.Name;
          }
          try
          {
            fileExists = Directory.Exists(checkedOutFolder?.Path);
          }
          catch (Exception exc)
          {
            this.LogError("Prooving if checked out file for checkin exists failed.", exc);
          }

          this.LogDebug("Checked out folder exists: " + fileExists);
          this.LogDebug("Is folder checked out: " + (checkedOutFolder != null));
          this.LogDebug("Has user right to checkin: " + hasCheckinRightToDocument);
          this.LogDebug("Is folder deleted: " + isDocumentDeleted);

          if (!fileExists)
          {
            return !isVerified;
          }

          if (!hasCheckinRightToDocument)
          {
            return !isVerified;
          }

          if (checkedOutFolder == null)
          {
            return !isVerified;
          }

          if (isDocumentDeleted)
          {
            return !isVerified;
          }
        }
        else
        {
          isVerified = false;
        }
      }
      catch (Exception exc)
      {
        this.LogError("While prooving if checkin of specific document is possible an error has occured.", exc);
        isVerified = false;
      }
      return isVerified;
    }

    /// <summary>
    /// Creates a document entry under parentIdOfNewDoc for a local file and returns the server's
    /// EditInfo. Mask, document date and entry type are chosen by the file extension, and .msg
    /// files are also read through Outlook. A missing connection, file, usable mask id or parent id
    /// throws InvalidOperationException, checked in that order.
    /// </summary>
    public virtual EditInfo CreateNewDocInArchive(string parentIdOfNewDoc, string fileNameOfNewDoc, string defaultMaskIdForNewDoc)
    {
      EditInfo result = null;

      var isParentIdOfNewDocValid = !string.IsNullOrEmpty(parentIdOfNewDoc) && parentIdOfNewDoc.Length > 0;
      var isFileValid = !string.IsNullOrEmpty(fileNameOfNewDoc) && File.Exists(fileNameOfNewDoc);
      var isIxValid = DataBase != null && DataBase.IXConnection != null;
      // The default mask id must parse as an integer and be reported by ArchiveServices as a
      // document mask. This is evaluated before any of the checks below.
      var isDocMaskIdValid = !string.IsNullOrEmpty(defaultMaskIdForNewDoc) && defaultMaskIdForNewDoc.Length > 0 && BusinessLayer != null && BusinessLayer.ArchiveServices.IsDocumentDocMask(int.Parse(defaultMaskIdForNewDoc));

      var isOutlookAppValid = DataBase != null && DataBase.OutlookApp != null;

      this.LogDebug(" Creating new document in archive...");
      this.LogDebug($" Is parent id of new document valid: {isParentIdOfNewDocValid}");
      this.LogDebug($" Exists file of new document: {isFileValid}");
      this.LogDebug($" Is ix connection available: {isIxValid}");
      this.LogDebug($" Is docmask id for new document available: {isDocMaskIdValid}");
      this.LogDebug($" Is reference to outlook application available: {isOutlookAppValid}");

      if (!isIxValid)
      {
        throw new InvalidOperationException("Creating new document in archive failed. Reference to database layer or to connection in database layer is null.");
      }

      if (!isFileValid)
      {
        throw new InvalidOperationException("Creating new document in archive failed. File path to new document does not exists.");
      }

      if (!isDocMaskIdValid)
      {
        throw new InvalidOperationException("Creating new document in archive failed. Default docmask id for new document is invalid.");
      }

      if (!isParentIdOfNewDocValid)
      {
        throw new InvalidOperationException("Creating new document in archive failed. Id of parent folder in which new document have to be created is invalid.");
      }

      try
      {
        var extension = Path.GetExtension(fileNameOfNewDoc);
        var isExtensionValid = !string.IsNullOrEmpty(extension) && extension.Length > 0;

        SordType sordType = null;

        if (isExtensionValid)
        {
          var fileInfo = new FileInfo(fileNameOfNewDoc);
          var docIsoDate = DataBase.IXConnection.DateToIso(fileInfo.LastWriteTime);

          // The extension match ignores case, so .MSG and .msg both take the mail path.
          if (string.Compare(extension, ".msg", true, CultureInfo.InvariantCulture) == 0)
          {
            var docMaskId = GetDocMaskIdFor(extension);
            // GetDocMaskIdFor gives -1 when no mask fits the extension. Mail then falls back to
            // the connection's email mask GUID, not to defaultMaskIdForNewDoc.
            var docMaskToUse = docMaskId != -1 ? docMaskId.ToString() : DataBase.IXConnection.CONST.DOC_MASK.GUID_EMAIL;

            result = DataBase.IXConnection.Ix.createDoc(parentIdOfNewDoc, docMaskToUse, null, EditInfoC.mbSordDocAtt);
            // The file's last write time is the document date until the mail's received time
            // replaces it.
            result.sord.XDateIso = docIsoDate;

            var mailContainsAttachments = false;

            if (DataBase != null && DataBase.OutlookApp != null)
            {
              MailItem mailItem = null;
              try
              {
                // The .msg file is loaded as an Outlook item; anything that is not a MailItem
                // gives null and keeps the file date.
                mailItem = DataBase.OutlookApp.CreateItemFromTemplate(fileNameOfNewDoc, Type.Missing) as MailItem;
                if (mailItem != null)
                {
                  var receivedDate = mailItem.ReceivedTime;
                  // When OutlookUtils.GetDateTime yields null for the received time, the file date
                  // stays.
                  if (OutlookUtils.GetDateTime(receivedDate) != null)
                  {
                    result.sord.XDateIso = DataBase.IXConnection.DateToIso(receivedDate);
                  }
                  else
                  {
                    this.LogDebug("Received date in mail wasn't set and therefore won't be set in sord.");
                  }
                  mailContainsAttachments = ContainsMailAttachments(mailItem);
                }
                else
                {
                  this.LogDebug("File was not a mail. Could not load received date.");
                }

              }
              catch (Exception exc)
              {
                this.LogError("Loading received date from mail for a document date of new created document in archive failed.", exc);
              }
              finally
              {
                // The mail item is released in the finally, even when reading it failed.
                if (mailItem != null) ComHelper.FinalRelease(mailItem);
              }
            }

            // Mails with attachments take the entry type named by an option. Otherwise, or when
            // options are not ready, the first type registered for the extension is used, and no
            // match leaves the type unset.
            if (mailContainsAttachments && BusinessLayer.OptionsServices != null && BusinessLayer.OptionsServices.IsInitialized)
            {
              var archiveEntryTypeId = (int)BusinessLayer.OptionsServices.OptionValue.GetValue(ObsalinOptions.ArchiveEntryTypeToUseForMailsArchivedWithAttachments);

              sordType = BusinessLayer.ArchiveServices.GetArchiveEntryType(archiveEntryTypeId);
            }
            else
            {
              var docSordTypes = BusinessLayer.ArchiveServices.GetArchiveEntryTypesForExtension(extension);
              if (docSordTypes != null && docSordTypes.Count > 0)
              {
                sordType = docSordTypes[0];
              }
            }
          }
          else
          {
            // Non-mail files use the extension's mask when GetDocMaskIdFor finds one, and
            // otherwise the caller's default mask.
            var docMaskId = GetDocMaskIdFor(extension);
            if (docMaskId != -1)
            {
              result = DataBase.IXConnection.Ix.createDoc(parentIdOfNewDoc, docMaskId.ToString(), null, EditInfoC.mbSordDocAtt);
            }
            else
            {
              result = DataBase.IXConnection.Ix.createDoc(parentIdOfNewDoc, defaultMaskIdForNewDoc, null, EditInfoC.mbSordDocAtt);
            }
            result.sord.XDateIso = docIsoDate;

            var docSordTypes = BusinessLayer.ArchiveServices.GetArchiveEntryTypesForExtension(extension);
            if (docSordTypes != null && docSordTypes.Count > 0)
            {
              sordType = docSordTypes[0];
            }
          }
        }
        else
        {
          this.LogDebug($"Detecting file extention of file {fileNameOfNewDoc} was not possible.");
          // Without an extension, the default mask and the current time are used, and no entry
          // type is set.
          result = DataBase.IXConnection.Ix.createDoc(parentIdOfNewDoc, defaultMaskIdForNewDoc, null, EditInfoC.mbSordDocAtt);
          result.sord.XDateIso = DataBase.IXConnection.DateToIso(DateTime.Now);
        }

        // The type on the new sord is only overwritten when a matching entry type was found.
        if (sordType != null) result.sord.type = sordType.id;
      }
      catch (Exception exc)
      {
        this.LogError("Creating new document in archive failed.", exc);
        // On any failure after the checks, a fallback entry is created with the mask id in
        // Messages.Zero and the current date. If that call fails too, its exception reaches the
        // caller.
        result = DataBase.IXConnection.Ix.createDoc(parentIdOfNewDoc, Messages.Zero, null, EditInfoC.mbSordDocAtt);
        result.sord.XDateIso = DataBase.IXConnection.DateToIso(DateTime.Now);
      }
      return result;
    }

    /// <summary>
    /// Returns index data as a name/value dictionary. It returns null when the file type is
    /// unknown, Outlook is missing for a mail, Word reading is switched off, or reading fails. A
    /// null fileName throws ArgumentNullException, while a missing connection or a missing or empty
    /// file path throws InvalidOperationException. All of these come after the logs and outside the
    /// try, so they reach the caller.
    /// </summary>
    public virtual Dictionary<string, string> LoadIndexDataFromDocFile(string fileName, bool showProgress)
    {
      Dictionary<string, string> result = null;

      var doOfficeFileExists = !string.IsNullOrEmpty(fileName) && File.Exists(fileName);
      var isIxValid = DataBase != null && DataBase.IXConnection != null;
      var isOutlookAppValid = DataBase != null && DataBase.OutlookApp != null;

      this.LogDebug(" Loading index data from document file...");
      this.LogDebug($" Is ix connection available: {isIxValid}");
      this.LogDebug($" Exists file of new document: {doOfficeFileExists}");
      this.LogDebug($" Exists reference to outlook application in database layer: {isOutlookAppValid}");

      if (fileName == null)
      {
        throw new ArgumentNullException("fileName");
      }

      if (!isIxValid)
      {
        throw new InvalidOperationException("Loading index data from document file failed. Reference to database layer or to outlook application in database layer is null.");
      }

      if (!doOfficeFileExists)
      {
        throw new InvalidOperationException("Loading index data from document file failed. Document file does not exists or could not be found.");
      }

      try
      {
        // The Office application is chosen from the file itself; Unknown leaves result null.
        var doOfficeApp = OfficeApplicationMembershipFileValidator.FileCanBeOpenedBy(fileName);

        switch (doOfficeApp)
        {
          case OfficeApplication.Outlook:
            if (isOutlookAppValid)
            {
              try
              {
                // Outlook failures are caught here, logged with their own message, and give null.
                result = LoadIndexDataFromMsgFile(fileName);
              }
              catch (Exception exc)
              {
                this.LogError("Loading index data like sender or receiver from msg file failed.", exc);
                result = null;
              }
            }
            else
            {
              this.LogInfo("Loading data from msg file for a new in archive created document was not possible. Reference to database layer or to outlook application in database layer is null.");
            }
            break;
          case OfficeApplication.Word:
            {
              result = LoadIndexDataFromWordDocFile(fileName, showProgress);
              break;
            }

          case OfficeApplication.Excel:
            {
              Microsoft.Office.Interop.Excel.Application excelApp = null;
              try
              {
                // A new Excel instance is started per call; the finally quits and releases it
                // whether or not reading succeeded.
                excelApp = new Microsoft.Office.Interop.Excel.Application();
                result = LoadIndexDataFromExcelFile(excelApp, fileName);
              }
              finally
              {
                excelApp?.Quit();
                if (excelApp != null) ComHelper.Release(excelApp);
              }
              break;
            }

          case OfficeApplication.PowerPoint:
            {
              Microsoft.Office.Interop.PowerPoint.Application powerPointApp = null;
              try
              {
                // PowerPoint is handled the same way as Excel, with its own instance per call.
                powerPointApp = new Microsoft.Office.Interop.PowerPoint.Application();
                result = LoadIndexDataFromPowerPointFile(powerPointApp, fileName);
              }
              finally
              {
                powerPointApp?.Quit();
                if (powerPointApp != null) ComHelper.Release(powerPointApp);
              }
              break;
            }

          case OfficeApplication.Unknown:
            break;
        }
      }
      catch (Exception exc)
      {
        this.LogError("Loading index data from file failed.", exc);
        result = null;
      }
      return result;
    }

    /// <summary>
    /// Reads index data from the properties and form fields of a Word document, with a progress
    /// window while Word works, if the options ask for it.
    /// </summary>
    protected virtual Dictionary<string, string> LoadIndexDataFromWordDocFile(string fileName, bool showProgress)
    {
      Dictionary<string, string> result = null;
      var optionLoadIndexData = BusinessLayer != null && BusinessLayer.OptionsServices != null && BusinessLayer.OptionsServices.IsInitialized;
      // Reading needs initialised options with ReadWordFormFields set; otherwise Word is never
      // started, and the result is null.
      var shouldLoadIndexData = optionLoadIndexData && (bool)BusinessLayer.OptionsServices.OptionValue.GetValue(ObsalinOptions.ReadWordFormFields);

      if (shouldLoadIndexData)
      {
        Application wordApp = null;
        // The progress window is created before the task starts so that the task's finally can
        // close it.
        var progressWindow = WindowHelper.CreateProgressWindow(Messages.WordFormFields_Loading, null);

        // closeTime is fixed now, at MIN_DIALOG_OPEN_TIME past the start, and handed to
        // CloseWindowAt when the work ends.
        DateTime closeTime = DateTime.Now + MIN_DIALOG_OPEN_TIME;

        // Word is started and read on a thread-pool thread, so the calling thread is free to show
        // the modal progress window meanwhile.
        Task<Dictionary<string, string>> task = Task.Run(() =>
        {
          Dictionary<string, string> propertyValues = null;
          try
          {
            wordApp = new Application();
            propertyValues = LoadIndexDataFromWordFile(wordApp, fileName);
          }
          catch (Exception exc)
          {
            this.LogError($"Loading property values of word document '{fileName}' failed.", exc);
          }
          finally
          {
            try
            {
              // Quit(false) ends Word without saving; a COM error here is only logged.
              wordApp?.Quit(false);
            }
            catch (COMException exc)
            {
              this.LogError("While loading property values of a word document an error has occured.", exc);
            }
            finally
            {
              // This nested finally runs even when Quit throws, so the progress window is always
              // handed to CloseWindowAt and Word is released.
              WindowHelper.CloseWindowAt(progressWindow, closeTime);
              if (wordApp != null) ComHelper.Release(wordApp);
            }
          }

          return propertyValues;
        });

        if (showProgress)
        {
          // ShowWindowDialog blocks until the task closes the window. Without showProgress the
          // window is never shown, and task.Result alone waits for the task.
          WindowHelper.ShowWindowDialog(progressWindow);
        }

        // Errors inside the task are caught there, so a failed read shows up here as null rather
        // than as an exception.
        result = task.Result;
      }
      return result;
    }

    #endregion

    #region Extra

    #endregion

    #endregion

    #region Private, Protected, Internal

    #region Threaded
    #endregion

    #region Command execution
    #endregion

    #region Event-Handling
    #endregion

    #endregion
    #endregion
  }
}
