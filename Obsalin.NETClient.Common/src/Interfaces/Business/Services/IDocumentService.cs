using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Helpers.Generic;
using Obsalin.NETClient.Common.Helpers.Preview;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services
{
   /// <summary>
   /// Service responsible for document operations like opening, deleting, 
   /// exporting etc. directly related with the documents.
   /// </summary>
   public interface IDocumentService : System.IDisposable
   {
      #region Properties

      /// <summary>
      /// Gets information about whether the service is already disposed or not.
      /// </summary>
      bool IsDisposed { get; }

      #endregion Properties

      #region Methods

      /// <summary>
      /// decides whether a file is an outlook mail
      /// </summary>
      /// <param name="filePath">path to the file</param>
      /// <returns></returns>
      bool IsDocumentAnMail(string filePath);


      /// <summary>
      /// GetDocument size for ECM. Gets the size from the physical document file if the document is stored
      /// on IX Server. If the document resides in an alternate file repository then the size is retrieved
      /// from m_nVersionSize property of the SORD.
      /// </summary>
      /// <param name="archiveEntry">archiveEntry who's size of is to calculate</param>
      /// <returns></returns>
      string GetArchiveEntryDocumentSize(FWSord archiveEntry);


      /// <summary>
      /// Loads the fulltext from a document via IndexServer (obsalinWS_cfg getText_FullText).
      /// </summary>
      /// <param name="document">The OBSALIN document to load the fulltext of.</param>
      /// <param name="e">additional arguments needed while loading the document. when document only available as stream then the stream must
      /// be created to access the data</param>
      /// <returns></returns>
      string LoadFullTextDocumentOf(FWDocument document, LoadingFullTextArgs e);


      /// <summary>
      /// Gets the reference type of a document.
      /// </summary>
      /// <param name="sord">sord.</param>
      /// <param name="parentId">The parent id.</param>
      /// <returns>ReferenceType.</returns>
      /// <exception cref="System.Exception">No reference found for sord  + sord.name + and were parentid + parentId + does not match</exception>
      ReferenceType GetReferenceTypeOf(FWSord sord, int parentId);


      /// <summary>
      /// Moves document element ju reference folder.
      /// </summary>
      /// <param name="sord">sord.</param>
      void MoveDocToReferenceFolder(FWSord sord);


      /// <summary>
      /// Deletes an IX document including references and indexdata.
      /// </summary>
      /// <param name="parentId">The parent id.</param>
      /// <param name="objId">The obj id.</param>
      /// <param name="deleteAllDocReferences">Flag for deleting all references to a document.</param>
      /// <param name="deleteOnlyReference">Flag for deleting a specific reference only.</param>
      /// <param name="delOptions">For delete options</param>
      /// <seealso cref="EloixClient.IndexServer.DeleteOptions"/>
      void DeleteDocument(int parentId, int objId, bool deleteAllDocReferences, bool deleteOnlyReference,
         DeleteOptions delOptions);


      /// <summary>
      /// Deletes the directory entries.
      /// </summary>
      /// <param name="directory">The folder from which to delete all entries.</param>
      void DeleteDirectoryEntries(string directory);


      /// <summary>
      /// Goes to path using sord.
      /// </summary>
      /// <param name="sord">sord.</param>
      /// <returns>System.String.</returns>
      string GetFromSordGoToPathWithSectionNames(FWSord sord);


      /// <summary>
      /// Goes to path using sord.
      /// </summary>
      /// <param name="sord">sord.</param>
      /// <returns>System.String.</returns>
      string GetFromSordGoToPathWithSectionIds(FWSord sord);


      /// <summary>
      /// Resolves the goto path.
      /// </summary>
      /// <param name="sord">SORD upon go to path should be resolved</param>
      /// <returns>IdPath.</returns>
      IdPath ResolveGoToPath(FWSord sord);


      /// <summary>
      /// Gets the references of.
      /// </summary>
      /// <param name="sord">sord.</param>
      /// <returns>List&lt;ElementReference&gt;.</returns>
      List<ElementReference> GetReferencesOf(FWSord sord);


      /// <summary>
      /// Determines whether is default application defined for opening file the specified file.
      /// </summary>
      /// <param name="file">The file.</param>
      /// <param name="openInEditMode">if set to <c>true</c> [open in edit mode].</param>
      /// <returns>true if default application for reading/showing the document...., false otherwise.</returns>
      bool IsDefaultApplicationDefinedForOpeningFile(string file, bool openInEditMode);


      /// <summary>
      /// Opens the document.
      /// </summary>
      /// <param name="file">The file.</param>
      /// <param name="openInEditMode">True to open the file in edit mode. The registered application for this file should be able to open in edit mode. Otherwise the file will be opened in read protected mode.</param>
      void OpenDocument(string file, bool openInEditMode);


      /// <summary>
      /// Creates the mail with.
      /// </summary>
      /// <param name="attachmentFiles">The attachment files.</param>
      void CreateMailWith(List<string> attachmentFiles);


      /// <summary>
      /// Gets the mail subject for.
      /// </summary>
      /// <param name="attachmentFiles">The attachment files.</param>
      /// <returns>System.String.</returns>
      string GetMailSubjectFor(List<string> attachmentFiles);


      /// <summary>
      /// Loads the new document data on ix.
      /// </summary>
      /// <param name="document">The new document....</param>
      /// <param name="properties">The properties.</param>
      void LoadNewDocumentDataOnIX(FWDocument document, CheckInProperties properties);


      /// <summary>
      /// Adds the document.
      /// </summary>
      /// <param name="document">The document.</param>
      /// <param name="properties">The properties.</param>
      /// <returns>AddElementResult.</returns>
      AddElementResult AddDocument(FWDocument document, DocumentProperties properties);


      /// <summary>
      /// Locks the sord if it is not already locked by another user. 
      /// If lock is successful then basic data is also reloaded since they may have changed.
      /// </summary>
      /// <param name="sord">The sord.</param>
      /// <returns><c>true</c> on successful lock, <c>false</c> on failure.</returns>
      bool TryLockSord(FWSord sord);


      /// <summary>
      /// Creates a new document in the archive.
      /// </summary>
      /// <param name="parentIdOfNewDoc">The parent id of new document where the new document should be stored.</param>
      /// <param name="fileNameOfNewDoc">The file name of new document which should be stored under specified folder.</param>
      /// <param name="defaultMaskIdForNewDoc">The default mask ID for new document.</param>
      /// <returns>EditInfo.</returns>
      EditInfo CreateNewDocInArchive(string parentIdOfNewDoc, string fileNameOfNewDoc, string defaultMaskIdForNewDoc);


      /// <summary>
      /// Loads index data from specified document file if available.
      /// </summary>
      /// <param name="fileName">The file name from which existing index data should be loaded.</param>
      /// <param name="showProgress">The show progress.</param>
      /// <returns>Dictionary&lt;System.String, System.String&gt;.</returns>
      Dictionary<string, string> LoadIndexDataFromDocFile(string fileName, bool showProgress);


      /// <summary>
      /// Does a dublet check.
      /// </summary>
      /// <param name="ixConnection">The ix connection.</param>
      /// <param name="fileName">Name of the file.</param>
      /// <returns>EditInfo.</returns>
      EditInfo DubletCheck(FWConnection ixConnection, string fileName);


      /// <summary>
      /// Creates the ECD file for.
      /// </summary>
      /// <param name="sord">sord.</param>
      /// <returns>System.String.</returns>
      string CreateECDFileFor(FWSord sord);


      /// <summary>
      /// Creates the ECD file for.
      /// </summary>
      /// <param name="ecdFile">The ecd file, may be this method fix it out.</param>
      /// <returns>System.String.</returns>
      string CreateECDFileFor(ECDFile ecdFile);


      /// <summary>
      /// Gets the archive referenced by ECD file.
      /// </summary>
      /// <param name="ecdLink">The ecd link.</param>
      /// <param name="ixServers">All available ix servers.</param>
      /// <returns>IXServer.</returns>
      IXServer GetArchiveReferencedByECDFile(ECDFile ecdLink, List<IXServer> ixServers);


      /// <summary>
      /// Loads the ecd links from data object.
      /// </summary>
      /// <param name="dataObject">The data object.</param>
      /// <returns>List&lt;ECDFile&gt;.</returns>
      List<ECDFile> LoadECDLinksFromDataObject(object dataObject);


      /// <summary>
      /// Loads the ecd link data from the object data..
      /// </summary>
      /// <param name="data">The data.</param>
      /// <returns>ECDFile.</returns>
      ECDFile LoadECDLinkDataFrom(object data);


      /// <summary>
      /// Proves if document check out is allowed.
      /// </summary>
      /// <param name="document">The document.</param>
      /// <returns>true if document can be checked out, otherwise false.</returns>
      bool VerifyCheckOutPossibilityFor(FWDocument document);


      /// <summary>
      /// Proves if document check in is allowed.
      /// </summary>
      /// <param name="document">The document.</param>
      /// <returns>true if document can be checked in, otherwise false.</returns>
      bool VerifyCheckInPossibilityFor(FWDocument document);


      /// <summary>
      /// Proves if folder check in is allowed.
      /// </summary>
      /// <param name="folder">The check out folder.</param>
      /// <returns>true if the folder can be checked in, otherwise false.</returns>
      bool VerifyCheckInPossibilityFor(FWFolder folder);


      /// <summary>
      /// Checks the in permissions.
      /// </summary>
      /// <param name="sord">sord.</param>
      /// <param name="permissions">The permissions.</param>
      /// <returns>true if the user has the right to check a file in, otherwise false.</returns>
      bool CheckInPermissions(FWSord sord, AclItem[] permissions);


      /// <summary>
      /// Determines whether [is document in use] [the specified path].
      /// </summary>
      /// <param name="path">The path.</param>
      /// <returns>true if the document is used by another application, otherwise false.</returns>
      /// <exception cref="ArgumentNullException">path</exception>
      bool IsDocumentInUse(string path);


      /// <summary>
      /// This method proves whether a document file is modified or not. The modification is detected by comparing 
      /// the last write time of the document file to the checked out time of this document (meta data), which is 
      /// stored in the database.
      /// </summary>
      /// <param name="document">The check out document to prove.</param>
      /// <returns>
      ///   <c>true</c> if the content of the the document file, according to its mask, has been modified.
      ///   <c>false</c> if no content of the document file has been modified.
      /// </returns>
      /// <exception cref="System.ArgumentNullException">
      /// document
      /// or
      /// path
      /// </exception>
      bool IsDocumentFileModified(FWDocument document);


      /// <summary>
      /// This method proves whether a document file is modified or not. The modification is detected by comparing 
      /// the last write time of the document file to the checked out time of this document (meta data), which is 
      /// stored in the database.
      /// </summary>
      /// <param name="document">The check out document to prove.</param>
      /// <returns>
      ///   <c>true</c> if the content of the the document file, according to its mask, has been modified.
      ///   <c>false</c> if no content of the document file has been modified.
      /// </returns>
      /// <exception cref="System.ArgumentNullException">
      /// document
      /// or
      /// path
      /// </exception>
      bool IsCheckedOutFileModified(FWDocument document);


      /// <summary>
      /// Gets the determinated destination path.
      /// </summary>
      /// <param name="pathToDirectory">The path to directory.</param>
      /// <param name="fileName">Name of the file.</param>
      /// <param name="fileExtension">The file extension.</param>
      /// <returns>System.String.</returns>
      string GetDestinationPath(string pathToDirectory, string fileName, string fileExtension);

      /// <summary>
      /// This method proves whether the destination path of a new created document file is available to write, read, and modify. If the path is not available then an alternative 
      /// path is determinated and returned.
      /// </summary>
      /// <param name="pathToDirectoryOfNewFile">The path to directory of new document file. This file was not already created.</param>
      /// <param name="fileName">The name of new document file to check.</param>
      /// <param name="fileExt">The file extension of the new document file to check</param>
      /// <returns>System.String.</returns>
      string VerifyDestinationPathForANewFile(string pathToDirectoryOfNewFile, string fileName, string fileExt);


      /// <summary>
      /// Validates the name of the file.
      /// </summary>
      /// <param name="fileName">Name of the file.</param>
      /// <returns>System.String.</returns>
      string ValidateFileName(string fileName);


      /// <summary>
      /// Removes the file name forbidden chars.
      /// </summary>
      /// <param name="fileName">Name of the file.</param>
      /// <returns>System.String.</returns>
      string RemoveFileNameForbiddenChars(string fileName);


      /// <summary>
      /// Increases the doc version.
      /// </summary>
      /// <param name="docToIncreaseVersion">The doc to increase version.</param>
      /// <returns>System.String.</returns>
      string IncreaseDocVersion(FWDocument docToIncreaseVersion);


      /// <summary>
      /// Creates the new folder.
      /// </summary>
      /// <param name="parentFolder">The parent folder.</param>
      /// <param name="defaultFolderMaskId">The default folder mask id.</param>
      /// <param name="folderName">Name of the folder.</param>
      /// <returns>FWFolder.</returns>
      FWFolder CreateNewFolder(FWSord parentFolder, int defaultFolderMaskId, string folderName);


      /// <summary>
      /// Creates the temporary file for.
      /// </summary>
      /// <param name="document">The document.</param>
      /// <returns>System.String.</returns>
      string CreateTempFileFor(FWDocument document);


      /// <summary>
      /// Creates the temporary file for checked out document.
      /// </summary>
      /// <param name="checkedOutDocument">The checked out document.</param>
      /// <returns>System.String.</returns>
      string CreateTempFileForCheckedOutDocument(FWDocument checkedOutDocument);


      /// <summary>
      /// Gets the documents mask identifier for.
      /// </summary>
      /// <param name="fileExtension">The file extension.</param>
      /// <returns>System.Int32.</returns>
      int GetDocMaskIdFor(string fileExtension);


      /// <summary>
      /// Proofs if document is encrypted by analyzing the document type 
      /// (old OBSALIN document types: type 4 and type 5 were using silbencodierung to encrypt 
      /// and decrypt in memory)
      /// </summary>
      /// <param name="document">The document.</param>
      /// <returns>True if document is encrypted, otherwise false.</returns>
      bool ProoveIfDocumentIsEncrypted(FWDocument document);


      /// <summary>
      /// this method says if an outlook item contains mail attachments
      /// </summary>
      /// <param name="mail">the mail items to examine</param>
      /// <returns>returns true if the item contains a mail attachment</returns>
      bool ContainsMailAttachments(Microsoft.Office.Interop.Outlook.MailItem mail);


      /// <summary>
      /// Updates the document from index data.
      /// </summary>
      /// <param name="fileName">Name of the storage document to update.</param>
      /// <param name="sord">The OBSALIN document meta data containing all index terms to store. The ID in this parameter declares the OBSALIN document to update.</param>
      /// <returns>List&lt;ValidationResult&gt;.</returns>
      List<ValidationResult> UpdateDocumentFromIndexData(string fileName, FWDocument sord);


      /// <summary>
      /// Updates the document from index data.
      /// </summary>
      /// <param name="officeDocumentCore">An office document object. MS Word, MS Excel or MS Power point document.</param>
      /// <param name="sord">The OBSALIN document meta data containing all index terms to store. The ID in this parameter declares the OBSALIN document to update.</param>
      /// <param name="showIndexDataTransferringDialog">If true then the index data transferring dialog will be showing by this call. If false then the indexdata dialog won't be shown by this call, but in this case the int parameter sordId must represent a valid sord id.</param>
      /// <returns>List&lt;ValidationResult&gt;.</returns>
      List<ValidationResult> UpdateDocumentFromIndexData(object officeDocumentCore, FWDocument sord, bool showIndexDataTransferringDialog = true);


      /// <summary>
      /// Compares the docx-, docm-, xlsx-, xlsm-documents within the specified destFile with the document in the archive specified by the documentId 
      /// according the word version in document properties 'DocWordVersion'.
      /// </summary>
      /// <param name="documentId">ID of the document in the archive to compare</param>
      /// <param name="destinationFile">Name of the file to compare with the document in the archive</param>
      /// <returns>If the word version on file and archive are equal then false, true if the word version on file is greater than the archive version, or the word version don't exist both or 
      /// one on them.</returns>
      bool CompareDocWordVersionOf(int documentId, string destinationFile);


      /// <summary>
      /// Adds the work version to.
      /// </summary>
      /// <param name="destinationDocument">The destination document.</param>
      /// <param name="fileToAdd">The file to add.</param>
      /// <param name="versionToCreateSettings">The version to create settings.</param>
      /// <param name="updateFileNameInSord">if set to <c>true</c> [update file name in sord].</param>
      void AddFileAsWorkVersionTo(FWDocument destinationDocument,
         string fileToAdd,
         CheckInProperties versionToCreateSettings,
         bool updateFileNameInSord);
      #endregion Methods
   }
}
