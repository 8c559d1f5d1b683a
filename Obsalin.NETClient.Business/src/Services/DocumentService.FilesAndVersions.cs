/*
 * The members of DocumentService that the other parts hold no copy of: its state (business layer,
 * data base, disposal), the file-system helpers, deleting and referencing archive entries, go-to
 * paths, opening files, mails, versions and the check-in checks, and the readers of .ecd link files
 * and of Outlook .msg files.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using EloixClient.IndexServer;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Obsalin.NETClient.Business.Services.Mail;
using Obsalin.NETClient.Controls.Common.Constants;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Helpers.Preview;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Common.Utils;
using Obsalin.NETClient.StaticData;
using Exception = System.Exception;

namespace Obsalin.NETClient.Business.Services
{
    public partial class DocumentService
    {
        #region Felder
        /// <summary>The shortest time a progress dialog stays open, so that it does not flicker.</summary>
        protected static TimeSpan MIN_DIALOG_OPEN_TIME = TimeSpan.FromMilliseconds(500);

        /// <summary>MAPI property PR_SMTP_ADDRESS of a recipient or an address entry.</summary>
        protected const string PR_SMTP_ADDRESS = "http://schemas.microsoft.com/mapi/proptag/0x39FE001E";

        /// <summary>The custom document property that numbers the versions of an Office document.</summary>
        protected const string DOC_WORD_VERSION_PROPERTY = "DocWordVersion";

        /// <summary>
        /// Set only through the DataBase setter. While null, the getter falls back to the business
        /// layer's data base.
        /// </summary>
        private IDataBase _dataBase;
        #endregion

        #region Properties
        public IBusinessLayer BusinessLayer { get; set; }

        public IDataBase DataBase
        {
            get { return _dataBase ?? BusinessLayer?.DataBase; }
            set { _dataBase = value; }
        }

        public bool IsDisposed { get; private set; }
        #endregion

        #region Files
        /// <summary>
        /// Decided by the ".msg" extension alone, ignoring case: "a.MSG" gives true, and null or ""
        /// gives false.
        /// </summary>
        public virtual bool IsDocumentAnMail(string filePath)
        {
            return !string.IsNullOrEmpty(filePath) && string.Equals(Path.GetExtension(filePath), ".msg", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Empties the directory but keeps the directory itself. Subdirectories are emptied
        /// recursively before Directory.Delete removes them. A subdirectory that fails is logged,
        /// and the others are still processed.
        /// </summary>
        public virtual void DeleteDirectoryEntries(string directory)
        {
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return;
            }

            foreach (var file in Directory.GetFiles(directory))
            {
                // Clearing the attributes first lets read-only files be deleted.
                File.SetAttributes(file, FileAttributes.Normal);
                FileUtils.TryDeleteFile(file);
            }
            foreach (var subDirectory in Directory.GetDirectories(directory))
            {
                try
                {
                    DeleteDirectoryEntries(subDirectory);
                    Directory.Delete(subDirectory, true);
                }
                catch (Exception ex)
                {
                    this.LogError($"Deleting directory {subDirectory} failed.", ex);
                }
            }
        }

        /// <summary>
        /// The file counts as in use when it cannot be opened exclusively for reading and writing,
        /// which shows as an IOException. A missing file is not in use. Exceptions other than the
        /// two caught ones propagate.
        /// </summary>
        public virtual bool IsDocumentInUse(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return false;
            }
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    return false;
            }
            catch (IOException)
            {
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                // A read-only file can't be opened for writing, but no application holds it.
                return false;
            }
        }

        public virtual string GetDestinationPath(string pathToDirectory, string fileName, string fileExtension)
        {
            // The extension gets its dot added when missing: "pdf" and ".pdf" both give ".pdf",
            // and a null or empty extension appends nothing. A null directory gives a path made of
            // the cleaned file name alone.
            string extension = string.IsNullOrEmpty(fileExtension) || fileExtension.StartsWith(".") ? fileExtension : "." + fileExtension;
            return Path.Combine(pathToDirectory ?? string.Empty, RemoveFileNameForbiddenChars(fileName) + extension);
        }

        public virtual string VerifyDestinationPathForANewFile(string pathToDirectoryOfNewFile, string fileName, string fileExt)
        {
            string directory = pathToDirectoryOfNewFile;
            // An empty or unwritable directory is replaced by the application's temp directory, or
            // by the system temp path when no data base is set. FileUtils.VerifyNewFilePath then
            // chooses the final path.
            if (string.IsNullOrEmpty(directory) || !CanWriteInto(directory))
            {
                directory = DataBase?.ApplicationTempFilesDirectory ?? Path.GetTempPath();
            }
            Directory.CreateDirectory(directory);
            return FileUtils.VerifyNewFilePath(directory, RemoveFileNameForbiddenChars(fileName), fileExt);
        }

        public virtual string RemoveFileNameForbiddenChars(string fileName)
        {
            return FileUtils.RemoveFileNameForbiddenChars(fileName);
        }

        /// <summary>
        /// Downloads the document and returns a separate, writable copy of its file, so the caller
        /// can change the copy without touching the downloaded file.
        /// </summary>
        public virtual string CreateTempFileFor(FWDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            document.Download();
            return CopyIntoTempFolder(document.LocalFile, document.Name);
        }

        /// <summary>
        /// Copies the checked-out working file instead of downloading the archived version. It
        /// relies on BusinessLayer and its manager being set.
        /// </summary>
        public virtual string CreateTempFileForCheckedOutDocument(FWDocument checkedOutDocument)
        {
            if (checkedOutDocument == null)
            {
                throw new ArgumentNullException(nameof(checkedOutDocument));
            }
            string file = BusinessLayer.CheckedOutDocumentsManager.GetCheckedOutFileOf(checkedOutDocument);
            return CopyIntoTempFolder(file, checkedOutDocument.Name);
        }

        /// <summary>
        /// The copy's attributes are reset to Normal, so a read-only source still gives a writable
        /// copy. The name passes through VerifyDestinationPathForANewFile, so the copy may end up
        /// in a fallback directory.
        /// </summary>
        protected virtual string CopyIntoTempFolder(string file, string name)
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                throw new FileNotFoundException("The file of the document does not exist.", file);
            }
            string tempFile = VerifyDestinationPathForANewFile(DataBase?.ApplicationTempFilesDirectory, name, Path.GetExtension(file));
            File.Copy(file, tempFile);
            File.SetAttributes(tempFile, FileAttributes.Normal);
            return tempFile;
        }

        /// <summary>
        /// Probes by creating the directory and then writing and deleting a uniquely named empty
        /// file. Any exception counts as not writable.
        /// </summary>
        private static bool CanWriteInto(string directory)
        {
            try
            {
                Directory.CreateDirectory(directory);
                string probe = Path.Combine(directory, Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region Opening
        /// <summary>
        /// Follows the registry from the extension's default value, the ProgID, to its shell
        /// command. In edit mode the "edit" verb is tried and "open" is the fallback. Example:
        /// ".docx" with edit mode and no edit verb gives true when an open command exists. A file
        /// without an extension gives false.
        /// </summary>
        public virtual bool IsDefaultApplicationDefinedForOpeningFile(string file, bool openInEditMode)
        {
            string extension = Path.GetExtension(file ?? string.Empty);
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }
            using (var extensionKey = Registry.ClassesRoot.OpenSubKey(extension))
            {
                string progId = extensionKey?.GetValue(null) as string;
                if (string.IsNullOrEmpty(progId))
                {
                    return false;
                }
                using (var command = Registry.ClassesRoot.OpenSubKey(progId + "\\shell\\" + (openInEditMode ? "edit" : "open") + "\\command")
                                     ?? Registry.ClassesRoot.OpenSubKey(progId + "\\shell\\open\\command"))
                    return command != null;
            }
        }

        public virtual void OpenDocument(string file, bool openInEditMode)
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                throw new FileNotFoundException("The file to open does not exist.", file);
            }

            // The read-only attribute is cleared for editing and set for viewing before the file
            // opens, and it stays that way after the call.
            var attributes = File.GetAttributes(file);
            File.SetAttributes(file, openInEditMode ? attributes & ~FileAttributes.ReadOnly : attributes | FileAttributes.ReadOnly);
            OpenDocumentInternal(file);
        }
        #endregion

        #region Archive entries
        /// <summary>
        /// Uses the version's size and falls back to the local file's length when that size is 0 or
        /// less. Sizes are rounded up to whole KB: 1500 bytes gives 1.46, so "2 KB". A document
        /// without a version gives "".
        /// </summary>
        public virtual string GetArchiveEntryDocumentSize(FWSord archiveEntry)
        {
            var document = archiveEntry as FWDocument;
            if (document?.Version == null)
            {
                return string.Empty;
            }

            long size = document.Version.Size;
            if (size <= 0 && !string.IsNullOrEmpty(document.LocalFile) && File.Exists(document.LocalFile))
            {
                size = new FileInfo(document.LocalFile).Length;
            }
            return string.Format(CultureInfo.CurrentCulture, "{0:N0} KB", Math.Ceiling(size / 1024.0));
        }

        public virtual string LoadFullTextDocumentOf(FWDocument document, LoadingFullTextArgs e)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            // The document id is passed as a string to the registered server function. A null
            // result gives "".
            var result = DataBase.IXConnection.Ix.executeRegisteredFunction("getText_FullText", new Any { type = 9, stringValue = document.Id.ToString(CultureInfo.InvariantCulture) });
            return result?.stringValue ?? string.Empty;
        }

        /// <summary>
        /// An entry shown under a folder other than its main parent is a reference there. Under its
        /// main parent, a linked entry is the original and an unlinked one is None.
        /// </summary>
        public virtual ReferenceType GetReferenceTypeOf(FWSord sord, int parentId)
        {
            if (sord == null)
            {
                return ReferenceType.None;
            }
            if (sord.ParentId != parentId)
            {
                return ReferenceType.Reference;
            }
            return sord.IsLinked ? ReferenceType.Original : ReferenceType.None;
        }

        public virtual void MoveDocToReferenceFolder(FWSord sord)
        {
            if (sord == null)
            {
                throw new ArgumentNullException(nameof(sord));
            }
            // The first reference becomes the main parent: the entry leaves its folder and stays
            // only where it was referenced.
            var reference = sord.RefPaths.Skip(1).Select(p => p.path?.LastOrDefault()).FirstOrDefault(n => n != null);
            if (reference == null)
            {
                throw new InvalidOperationException($"The archive entry {sord.Name} has no reference.");
            }
            DataBase.IXConnection.Ix.refSord(sord.ParentId.ToString(CultureInfo.InvariantCulture), reference.id.ToString(CultureInfo.InvariantCulture), sord.Id.ToString(CultureInfo.InvariantCulture), -1);
        }

        /// <summary>
        /// With deleteOnlyReference, only the link under parentId is removed. With
        /// deleteAllDocReferences, the link in each referencing folder other than the main parent
        /// is removed first. The final call with a null parent then deletes the entry itself.
        /// </summary>
        public virtual void DeleteDocument(int parentId, int objId, bool deleteAllDocReferences, bool deleteOnlyReference, DeleteOptions delOptions)
        {
            var ix = DataBase.IXConnection.Ix;
            string id = objId.ToString(CultureInfo.InvariantCulture);

            if (deleteOnlyReference)
            {
                ix.deleteSord(parentId.ToString(CultureInfo.InvariantCulture), id, LockC.NO, delOptions);
                return;
            }

            if (deleteAllDocReferences)
            {
                var sord = DataBase.IXConnection.Content.GetSord(id);
                foreach (var parent in sord.RefPaths.Skip(1).Select(p => p.path?.LastOrDefault()).Where(n => n != null && n.id != sord.ParentId))
                {
                    ix.deleteSord(parent.id.ToString(CultureInfo.InvariantCulture), id, LockC.NO, delOptions);
                }
            }
            ix.deleteSord(null, id, LockC.NO, delOptions);
        }

        /// <summary>
        /// createSord builds the new folder's data under the parent with the given mask. The name
        /// is truncated to the server's name length, and nothing is stored until Checkin.
        /// </summary>
        public virtual FWFolder CreateNewFolder(FWSord parentFolder, int defaultFolderMaskId, string folderName)
        {
            if (parentFolder == null)
            {
                throw new ArgumentNullException(nameof(parentFolder));
            }
            var connection = DataBase.IXConnection;
            var editInfo = connection.Ix.createSord(parentFolder.Id.ToString(CultureInfo.InvariantCulture), defaultFolderMaskId.ToString(CultureInfo.InvariantCulture), EditInfoC.mbSord);
            var folder = connection.Content.ClassFactory.NewFolder(editInfo.sord);
            folder.Name = connection.Truncate(folderName, connection.CONST.SORD.lnName);
            folder.Checkin();
            return folder;
        }

        public virtual bool CheckInPermissions(FWSord sord, AclItem[] permissions)
        {
            if (sord == null)
            {
                throw new ArgumentNullException(nameof(sord));
            }
            try
            {
                // The given items replace the whole access list. A failed check-in is logged and
                // reported as false.
                sord.AclItems.Items = permissions;
                sord.Checkin();
                return true;
            }
            catch (Exception ex)
            {
                this.LogError($"Storing the permissions of {sord.Name} failed.", ex);
                return false;
            }
        }

        public virtual int GetDocMaskIdFor(string fileExtension)
        {
            var options = BusinessLayer?.OptionsServices;
            if (options == null || !options.IsInitialized || string.IsNullOrEmpty(fileExtension))
            {
                return -1;
            }

            // Dots are trimmed on both sides, so ".PDF" matches a mapping "pdf", ignoring case.
            // The first match wins. Gives -1 when options are missing or not initialized, when the
            // extension is empty, or when no mapping matches.
            string extension = fileExtension.TrimStart('.');
            var mappings = options.OptionValue.GetValue(ObsalinOptions.FileDocMaskMappingOption) as IEnumerable<FileDocMaskMappingItem>;
            var mapping = (mappings ?? Enumerable.Empty<FileDocMaskMappingItem>())
                .FirstOrDefault(m => string.Equals(m.FileType.TrimStart('.'), extension, StringComparison.OrdinalIgnoreCase));
            if (mapping != null)
            {
                return mapping.DocMask.id;
            }
            return -1;
        }
        #endregion

        #region Go-to paths
        /// <summary>
        /// Deleted entries are handled separately. Otherwise the names run from the root folder
        /// along the first reference path to the entry, each preceded by '¶'. Example: root
        /// "Archive", path "A", "B", entry "Doc" gives "¶Archive¶A¶B¶Doc".
        /// </summary>
        public virtual string GetFromSordGoToPathWithSectionNames(FWSord sord)
        {
            if (sord == null)
            {
                return string.Empty;
            }
            if (sord.Core.deleted)
            {
                return GetFromDeletedSordGoToPathWithSectionNames(sord);
            }

            var names = new List<string> { sord.Conn.Content.RootFolder.Name };
            if (sord.RefPaths.Length > 0)
            {
                names.AddRange((sord.RefPaths[0].path ?? new IdName[0]).Select(n => n.name));
            }
            names.Add(sord.Name);
            return "¶" + string.Join("¶", names);
        }

        public virtual string GetFromSordGoToPathWithSectionIds(FWSord sord)
        {
            if (sord == null)
            {
                return string.Empty;
            }
            if (sord.Core.deleted)
            {
                return GetFromDeletedSordGoToPathWithSectionIds(sord);
            }
            return ResolveGoToPath(sord).ToString();
        }

        /// <summary>
        /// Starts at the root id, appends the first reference path and then the entry's own id,
        /// unless the entry is the root itself. That check keeps the root from appearing twice.
        /// </summary>
        public virtual IdPath ResolveGoToPath(FWSord sord)
        {
            if (sord == null)
            {
                return IdPath.Empty;
            }
            if (sord.Core.deleted)
            {
                return IdPath.Parse(GetFromDeletedSordGoToPathWithSectionIds(sord));
            }

            var path = new IdPath(IdPath.RootId);
            if (sord.RefPaths.Length > 0)
            {
                path = path.Append(sord.RefPaths[0]);
            }
            return sord.Id == IdPath.RootId ? path : path.Append(sord.Id);
        }
        #endregion

        #region Mail
        public virtual void CreateMailWith(List<string> attachmentFiles)
        {
            // Opens a mail without recipients and with an empty body, with the attachments' names
            // as its subject.
            BusinessLayer.MailServices.SendMail(null, new List<Recipient>(), GetMailSubjectFor(attachmentFiles), attachmentFiles, string.Empty);
        }

        public virtual string GetMailSubjectFor(List<string> attachmentFiles)
        {
            // Example: "C:\\a\\x.pdf" and "y.docx" give "x, y"; a null list gives "".
            return string.Join(", ", (attachmentFiles ?? new List<string>()).Select(Path.GetFileNameWithoutExtension));
        }

        public virtual bool ContainsMailAttachments(MailItem mail)
        {
            if (mail == null)
            {
                return false;
            }
            Attachments attachments = null;
            try
            {
                // The Attachments COM object is released in finally, even when reading Count
                // throws.
                attachments = mail.Attachments;
                return attachments != null && attachments.Count > 0;
            }
            finally
            {
                if (attachments != null) ComHelper.Release(attachments);
            }
        }

        /// <summary>
        /// Reads sender and recipients of an Outlook mail file into the index lines of the mail mask.
        /// </summary>
        protected virtual Dictionary<string, string> LoadIndexDataFromMsgFile(string fileName)
        {
            MailItem mail = null;
            try
            {
                // The file is loaded as an Outlook item. An item that is not a mail gives null,
                // and the item is released whether or not reading succeeds. The leading '#' is
                // trimmed from the field keys.
                mail = DataBase.OutlookApp.CreateItemFromTemplate(fileName, Type.Missing) as MailItem;
                if (mail == null)
                {
                    return null;
                }
                return new Dictionary<string, string>
                {
                    { MailDocMaskIndexFieldsKeys.MAIL_INDEXFIELD_FROM.TrimStart('#'), GetSenderSmtpAddress(mail) },
                    { MailDocMaskIndexFieldsKeys.MAIL_INDEXFIELD_TO.TrimStart('#'), GetSmtpAddressForRecipients(mail) }
                };
            }
            finally
            {
                if (mail != null) ComHelper.Release(mail);
            }
        }
        #endregion

        #region Versions
        /// <summary>
        /// Counts up the last run of digits and keeps the rest of the text: "1.9" gives "1.10" and
        /// "v2-beta" gives "v3-beta". A version without digits gets ".1", so "draft" gives
        /// "draft.1", and a missing version gives "1".
        /// </summary>
        public virtual string IncreaseDocVersion(FWDocument docToIncreaseVersion)
        {
            string version = docToIncreaseVersion?.Version?.Version;
            if (string.IsNullOrEmpty(version))
            {
                return "1";
            }

            // The last run of digits is counted up; a version without digits gets ".1".
            int end = version.Length;
            while (end > 0 && !char.IsDigit(version[end - 1]))
            {
                end--;
            }
            int start = end;
            while (start > 0 && char.IsDigit(version[start - 1]))
            {
                start--;
            }
            if (start == end)
            {
                return version + ".1";
            }
            long number = long.Parse(version.Substring(start, end - start), CultureInfo.InvariantCulture) + 1;
            return version.Substring(0, start) + number.ToString(CultureInfo.InvariantCulture) + version.Substring(end);
        }

        /// <summary>
        /// Every change is made on the document before the single Checkin at the end, which stores
        /// them together with the new file. Without settings, only the file and, optionally, the
        /// file name in the index data change.
        /// </summary>
        public virtual void AddFileAsWorkVersionTo(FWDocument destinationDocument, string fileToAdd, CheckInProperties versionToCreateSettings, bool updateFileNameInSord)
        {
            if (destinationDocument == null)
            {
                throw new ArgumentNullException(nameof(destinationDocument));
            }
            if (string.IsNullOrEmpty(fileToAdd) || !File.Exists(fileToAdd))
            {
                throw new FileNotFoundException("The file of the new version does not exist.", fileToAdd);
            }

            destinationDocument.LocalFile = fileToAdd;
            var version = destinationDocument.Version;
            if (versionToCreateSettings != null)
            {
                version.Version = versionToCreateSettings.Version;
                version.Comment = versionToCreateSettings.Comment;
                version.Milestone = versionToCreateSettings.IsMileStone;
                UpdateObjKeys(destinationDocument.ObjKeys.Items, versionToCreateSettings.ObjKeyData);
                if (versionToCreateSettings.AdjustDocDate)
                {
                    destinationDocument.XDate = DateTime.Now;
                }
            }
            if (updateFileNameInSord)
            {
                BusinessLayer.ArchiveServices.UpdateFileNameInIndexdataOf(destinationDocument, fileToAdd, true);
            }
            destinationDocument.Checkin();
        }

        public virtual void LoadNewDocumentDataOnIX(FWDocument document, CheckInProperties properties)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            if (properties == null)
            {
                return;
            }

            var objKeys = document.ObjKeys.Items;
            // Checkin runs only when an index value changed or the date was adjusted. Unchanged
            // data causes no server call.
            bool changed = UpdateObjKeys(objKeys, properties.ObjKeyData);
            if (changed)
            {
                document.ObjKeys.Items = objKeys;
            }
            if (properties.AdjustDocDate)
            {
                document.XDate = DateTime.Now;
                changed = true;
            }
            if (changed)
            {
                document.Checkin();
            }
        }

        /// <summary>
        /// Compares the document's downloaded local file with its archived version.
        /// </summary>
        public virtual bool IsDocumentFileModified(FWDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            return IsFileModifiedAgainstVersion(document, document.LocalFile);
        }

        /// <summary>
        /// Compares the checked-out working file, found through the manager, with the archived
        /// version.
        /// </summary>
        public virtual bool IsCheckedOutFileModified(FWDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            return IsFileModifiedAgainstVersion(document, BusinessLayer.CheckedOutDocumentsManager.GetCheckedOutFileOf(document));
        }

        /// <summary>
        /// A file differs from the archived version when its checksum differs from the version's.
        /// </summary>
        protected virtual bool IsFileModifiedAgainstVersion(FWDocument document, string file)
        {
            // An empty path throws, and a missing file counts as unmodified.
            if (string.IsNullOrEmpty(file))
            {
                throw new ArgumentNullException("path");
            }
            if (!File.Exists(file))
            {
                return false;
            }
            // Without an archived MD5, only the file length is compared with the version's size.
            // Otherwise the hex checksums are compared ignoring case.
            string archivedChecksum = document.Version?.Core.md5;
            if (string.IsNullOrEmpty(archivedChecksum))
            {
                return new FileInfo(file).Length != document.Version?.Size;
            }
            return !string.Equals(new MD5(file).ToString(), archivedChecksum, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Downloads the archived document and compares its DocWordVersion property ordinally with
        /// that of the given file. When both lack the property, both sides are null, so the result
        /// is true.
        /// </summary>
        public virtual bool CompareDocWordVersionOf(int documentId, string destinationFile)
        {
            var document = DataBase.IXConnection.Content.GetDocument(documentId);
            document.Download();
            return string.Equals(ReadCustomProperty(document.LocalFile, DOC_WORD_VERSION_PROPERTY), ReadCustomProperty(destinationFile, DOC_WORD_VERSION_PROPERTY), StringComparison.Ordinal);
        }

        /// <summary>
        /// Reads a custom document property of an Office Open XML file (docx, docm, xlsx, xlsm).
        /// </summary>
        protected static string ReadCustomProperty(string file, string propertyName)
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return null;
            }
            try
            {
                // FileShare.ReadWrite lets a file that another application keeps open still be
                // read.
                using (var package = Package.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var partUri = new Uri("/docProps/custom.xml", UriKind.Relative);
                    if (!package.PartExists(partUri))
                    {
                        return null;
                    }
                    using (var stream = package.GetPart(partUri).GetStream(FileMode.Open, FileAccess.Read))
                    {
                        // The property is found by its name attribute, and its value is the text
                        // of its first child element. Any failure is logged and gives null.
                        var property = XDocument.Load(stream).Root?.Elements().FirstOrDefault(e => (string)e.Attribute("name") == propertyName);
                        return property?.Elements().FirstOrDefault()?.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                typeof(DocumentService).LogError($"Reading the document property {propertyName} of {file} failed.", ex);
                return null;
            }
        }

        public virtual bool ProoveIfDocumentIsEncrypted(FWDocument document)
        {
            if (document == null)
            {
                return false;
            }
            // Any one of the three tests is enough. A missing details object or version makes its
            // test false.
            return document.Type == 4 || document.Type == 5
                || document.Core.details?.encryptionSet > 0
                || (document.Version != null && document.Version.Core.encryptionSet > 0);
        }
        #endregion

        #region ECD links
        /// <summary>
        /// Dispatches on the runtime type; a value that is neither a stream nor a string gives
        /// null.
        /// </summary>
        public virtual ECDFile LoadECDLinkDataFrom(object data)
        {
            switch (data)
            {
                case Stream stream:
                    return LoadECDLinkDataFrom(stream);
                case string text:
                    return LoadECDLinkDataFrom(text);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads an ECD link from its file, or from its text when the string names no file.
        /// </summary>
        public virtual ECDFile LoadECDLinkDataFrom(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }
            // The text is treated as a path only if it has no invalid path characters and names an
            // existing file. Only then is ECDLinkFileName set.
            if (data.IndexOfAny(Path.GetInvalidPathChars()) < 0 && File.Exists(data))
            {
                using (var stream = File.OpenRead(data))
                {
                    var ecdFile = LoadECDLinkDataFrom(stream);
                    if (ecdFile != null)
                    {
                        ecdFile.ECDLinkFileName = data;
                    }
                    return ecdFile;
                }
            }
            return ParseECDLinkData(new StringReader(data), null);
        }

        public virtual ECDFile LoadECDLinkDataFrom(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }
            // The last argument leaves the caller's stream open. The encoding comes from a byte
            // order mark, with the system default as the fallback. A FileStream passes its file
            // name.
            using (var reader = new StreamReader(stream, Encoding.Default, true, 1024, true))
                return ParseECDLinkData(reader, (stream as FileStream)?.Name);
        }

        /// <summary>
        /// The lines of an ECD link: "EP" first, then A (archive), G (guid), I (id), WTOP, T and
        /// optionally L (comma-separated guids of linked entries).
        /// </summary>
        protected virtual ECDFile ParseECDLinkData(TextReader reader, string fileName)
        {
            string line = reader.ReadLine();
            if (!string.Equals(line?.Trim(), "EP", StringComparison.Ordinal))
            {
                return null;
            }

            string archiveName = null, guid = null, objId = null;
            var linkGuids = new List<string>();
            while ((line = reader.ReadLine()) != null)
            {
                line = line.TrimEnd();
                if (line.Length == 0 || line == "WTOP" || line == "T")
                {
                    continue;
                }
                string value = line.Substring(1);
                switch (line[0])
                {
                    case 'A': archiveName = value; break;
                    case 'G': guid = value; break;
                    case 'I': objId = value; break;
                    case 'L': linkGuids.AddRange(value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)); break;
                }
            }
            if (string.IsNullOrEmpty(guid) && string.IsNullOrEmpty(objId))
            {
                return null;
            }
            return new ECDFile(fileName, objId, guid, linkGuids, archiveName, null);
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Managed references are dropped only on explicit disposal. IsDisposed is set on every
        /// path.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing && !IsDisposed)
            {
                BusinessLayer = null;
                _dataBase = null;
            }
            IsDisposed = true;
        }
        #endregion
    }
}
