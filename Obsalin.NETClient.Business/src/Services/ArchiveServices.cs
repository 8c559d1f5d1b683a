/*
 * The archive queries of the client (masks, entry types, paths, index data) against the
 * index-server connection of the business layer's data base. It also hands out the link
 * management services and the workflow and client-info view services of the connected archive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Helpers.Generic;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.MasterData;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Business.Services
{
    public partial class ArchiveServices : IArchiveServices
    {
        #region Felder
        /// <summary>
        /// Created on the first read of LinkManagtementServices and kept for the life of this
        /// instance.
        /// </summary>
        private LinkManagementServices _linkManagementServices;
        #endregion

        #region Properties
        public IBusinessLayer BusinessLayer { get; set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Throws InvalidOperationException when the business layer, its data base or the
        /// connection is null; every member that reads it fails this way without a connection
        /// unless it catches, as LoadDocMasks and IsISearchAvailable do.
        /// </summary>
        protected FWConnection Connection => BusinessLayer?.DataBase?.IXConnection ?? throw new InvalidOperationException("No connection to an archive exists.");

        /// <summary>
        /// The instance holds this ArchiveServices; the null-coalescing assignment creates it once.
        /// </summary>
        public ILinkManagementServices LinkManagtementServices => _linkManagementServices ?? (_linkManagementServices = new LinkManagementServices(this));
        #endregion

        #region Masks
        public bool ExistsArchiveEntryInArchive(string archiveEntryGuid)
        {
            // A null or empty GUID returns false without asking the server; otherwise the result
            // is true only when TryGetSord finds the entry.
            return !string.IsNullOrEmpty(archiveEntryGuid) && Connection.Content.TryGetSord(archiveEntryGuid) != null;
        }

        /// <summary>
        /// A null mask, core or details counts as not a document mask; the folder check below works
        /// the same way.
        /// </summary>
        public bool IsDocumentDocMask(FWDocMask docMask) => docMask?.Core?.details?.documentMask == true;

        public bool IsDocumentDocMask(int docMaskId) => IsDocumentDocMask(GetDocMask(docMaskId));

        public bool IsFolderDocMask(FWDocMask docMask) => docMask?.Core?.details?.folderMask == true;

        public bool IsFolderDocMask(int docMaskId) => IsFolderDocMask(GetDocMask(docMaskId));

        protected FWDocMask GetDocMask(int docMaskId)
        {
            // An unknown ID gives null, so both int overloads return false for it.
            return Connection.MasterData.DocMasks.TryGetValue(docMaskId, out var mask) ? mask : null;
        }

        public FunctionResult<ObservableCollection<DocMask>, string> LoadDocMasks(bool documentDocMasks, bool folderDocMasks, bool searchDocMasks, int userId = -1)
        {
            var result = new FunctionResult<ObservableCollection<DocMask>, string>();
            try
            {
                // A mask matching several requested kinds appears once; the order is by name,
                // case-insensitive in the current culture.
                var masks = Connection.MasterData.DocMasks
                    .Select(m => m.Core)
                    .Where(m => (documentDocMasks && m.details.documentMask) || (folderDocMasks && m.details.folderMask) || (searchDocMasks && m.details.searchMask))
                    .OrderBy(m => m.name, StringComparer.CurrentCultureIgnoreCase);
                result.Result = new ObservableCollection<DocMask>(masks);
                result.IsSuccessfullyExecuted = true;
            }
            catch (Exception ex)
            {
                this.LogError("Loading the masks of the archive failed.", ex);
                // On failure Result is an empty collection rather than null, so callers can read
                // Count, and the message goes to Exception.
                result.Result = new ObservableCollection<DocMask>();
                result.Exception = ex.Message;
            }
            return result;
        }

        public FunctionResult<DocMask, string> GetFirstAvailableDocMaskFor(bool folder, bool document, bool search)
        {
            // Arguments reordered to the parameter order of LoadDocMasks: document, folder,
            // search.
            var masks = LoadDocMasks(document, folder, search);
            // Success needs at least one mask; the result is the first by name, null when none
            // matched.
            return new FunctionResult<DocMask, string>
            {
                IsSuccessfullyExecuted = masks.IsSuccessfullyExecuted && masks.Result.Count > 0,
                Result = masks.Result.FirstOrDefault(),
                Exception = masks.Exception
            };
        }

        public bool IsMaskOfTemplateAppliedOnNewDocs(int templateId)
        {
            // A template keeps its mask for the new document unless it was filed under the
            // archive's default (free entry) mask.
            var template = Connection.Content.TryGetSord(templateId.ToString(CultureInfo.InvariantCulture));
            // A template ID that TryGetSord cannot find gives false.
            return template != null && template.MaskId != 0;
        }

        public string GetCorrespondingIndexLineName(int maskId, string docMaskLineKey)
        {
            // Keys compare ignoring case; an unknown mask or key returns the key itself, e.g. key
            // "ABC" without a matching line gives "ABC".
            var line = GetDocMask(maskId)?.Core?.lines?.FirstOrDefault(l => string.Equals(l.key, docMaskLineKey, StringComparison.OrdinalIgnoreCase));
            return line?.name ?? docMaskLineKey;
        }
        #endregion

        #region Server
        public void MakeAnWriteAccessOnIXServer()
        {
            // Checking out and in the user's own archive root entry unchanged proves write access.
            var root = Connection.Ix.checkoutSord("1", EditInfoC.mbSordLean, LockC.YES);
            // A missing result or entry throws, like any server error from these calls, so callers
            // see a failed write test as an exception.
            if (root?.sord == null)
            {
                throw new InvalidOperationException("The archive root could not be read.");
            }
            Connection.Ix.checkinSord(root.sord, SordC.mbLean, LockC.YES);
        }

        public FunctionResult<bool, string> IsISearchAvailable()
        {
            var result = new FunctionResult<bool, string>();
            try
            {
                // Asks for at most one hit returning only IDs, so the search returns little data;
                // an error from the search lands in the catch.
                var find = Connection.Ix.findFirstSords(new FindInfo { findDirect = new FindDirect { query = "sord.name:*" } }, 1, SordC.mbOnlyId);
                // Closes the search on the server once the find call has succeeded.
                Connection.Ix.findClose(find.searchId);
                // Result and success are both true only when the search and its close succeeded;
                // otherwise Exception holds the message.
                result.Result = result.IsSuccessfullyExecuted = true;
            }
            catch (Exception ex)
            {
                result.Exception = ex.Message;
            }
            return result;
        }

        public string GetSearchQueryStringFor(HashSet<int> archiveEntryTypeIds)
        {
            if (archiveEntryTypeIds == null || archiveEntryTypeIds.Count == 0)
            {
                // Null or no type IDs give an empty query.
                return string.Empty;
            }
            // Each ID loads all entry types from the server again; unknown IDs are dropped.
            var extensions = GetFileExtensionsOf(archiveEntryTypeIds.Select(GetArchiveEntryType).Where(t => t != null).ToList());
            // Example: types with extensions "pdf" and "tif" give "sord.name:*.pdf OR
            // sord.name:*.tif"; the order follows the hash set and is not fixed.
            return string.Join(" OR ", extensions.Select(e => "sord.name:*." + e));
        }
        #endregion

        #region Entry types
        protected virtual List<SordType> LoadSordTypes()
        {
            // Loads every entry type on each call; a null answer becomes an empty list.
            return (Connection.Ix.checkoutSordTypes(null, LockC.NO) ?? new SordType[0]).ToList();
        }

        public HashSet<string> GetFileExtensionsOf(List<SordType> archiveEntryTypes)
        {
            // Leading dots are stripped and case lowered, so ".PDF" and "pdf" merge into one
            // "pdf"; null lists or extension arrays count as empty.
            return new HashSet<string>((archiveEntryTypes ?? new List<SordType>()).SelectMany(t => t.extensions ?? new string[0]).Select(e => e.TrimStart('.').ToLowerInvariant()));
        }

        // Entry types below SordC.LBT_DOCUMENT (254) are folder types, the others document types.
        public bool IsArchiveEntryTypeForDocument(SordType archiveType) => archiveType != null && archiveType.id >= SordTypeLimit;

        public bool IsArchiveEntryTypeForFolder(SordType archiveType) => archiveType != null && archiveType.id < SordTypeLimit;

        protected const int SordTypeLimit = 254;

        public List<SordType> GetArchiveEntryTypes(HashSet<string> considerOnlyFollowingArchiveFolderTypeNames, HashSet<string> considerOnlyFollowingArchiveDocTypeNames, bool includeArchiveFolderArchiveTypes, bool includeArchiveDocumentArchiveTypes)
        {
            // A null name set accepts every type of that kind; a type passes if it fits either
            // branch, e.g. a type with ID 10 only through the folder branch.
            return LoadSordTypes().Where(t =>
                (includeArchiveFolderArchiveTypes && IsArchiveEntryTypeForFolder(t) && (considerOnlyFollowingArchiveFolderTypeNames == null || considerOnlyFollowingArchiveFolderTypeNames.Contains(t.name))) ||
                (includeArchiveDocumentArchiveTypes && IsArchiveEntryTypeForDocument(t) && (considerOnlyFollowingArchiveDocTypeNames == null || considerOnlyFollowingArchiveDocTypeNames.Contains(t.name))))
                .ToList();
        }

        public List<SordType> GetArchiveEntryTypesForExtension(string fileExtension)
        {
            return GetArchiveEntryTypeOf(fileExtension, LoadSordTypes());
        }

        public List<SordType> GetArchiveEntryTypeOf(string fileExtension, List<SordType> archiveEntryTypesToSearchIn)
        {
            // Dots are trimmed on both sides and case is ignored, so ".Pdf" finds a type listing
            // "pdf"; a null extension matches only entries that are empty after trimming.
            string extension = (fileExtension ?? string.Empty).TrimStart('.');
            return (archiveEntryTypesToSearchIn ?? new List<SordType>())
                .Where(t => (t.extensions ?? new string[0]).Any(e => string.Equals(e.TrimStart('.'), extension, StringComparison.OrdinalIgnoreCase)))
                .ToList();
        }

        public SordType GetArchiveEntryType(int archiveEntryTypeId)
        {
            // Null when no type has the ID.
            return LoadSordTypes().FirstOrDefault(t => t.id == archiveEntryTypeId);
        }
        #endregion

        #region Paths
        public bool ExistsCyclicDependencyBetweenFolders(FWFolder destinationFolder, FWFolder sourceFolder)
        {
            if (destinationFolder == null || sourceFolder == null)
            {
                return false;
            }
            // Moving a folder into itself counts as a cycle.
            if (destinationFolder.Id == sourceFolder.Id)
            {
                return true;
            }
            // A cycle arises if the source folder is one of the destination's ancestors.
            return destinationFolder.RefPaths.Any(p => (p.path ?? new IdName[0]).Any(n => n.id == sourceFolder.Id));
        }

        public IdPath GetAbsolutePath(IdPath path)
        {
            // An empty or non-relative path is returned unchanged.
            if (path.IsEmpty || !path.IsRelative)
            {
                return path;
            }
            // The ancestors come from the first element: the root, then its first reference path,
            // then the relative path itself.
            var first = Connection.Content.GetSord(path[0].ToString(CultureInfo.InvariantCulture));
            // An entry without reference paths gets only the root in front.
            var parents = first.RefPaths.Length > 0 ? new IdPath(IdPath.RootId).Append(first.RefPaths[0]) : new IdPath(IdPath.RootId);
            return parents.Append(path);
        }

        public IdPath GetReadableAbsolutePath(IdPath path, bool allowReferences = false)
        {
            var absolute = GetAbsolutePath(path);
            // The path is cut at the first entry the user cannot read.
            for (int i = 1; i < absolute.Length; i++)
            {
                // Starts at 1, so the root element is never checked.
                var sord = Connection.Content.TryGetSord(absolute[i].ToString(CultureInfo.InvariantCulture));
                // Cut at the first unreadable element, or, unless references are allowed, at an
                // element before the last that is linked and whose parent is not the previous
                // element, i.e. one reached through a reference.
                if (sord == null || (!allowReferences && i + 1 < absolute.Length && sord.IsLinked && sord.ParentId != absolute[i - 1]))
                {
                    return absolute.Subpath(0, i);
                }
            }
            return absolute;
        }

        public Task<IdPath> GetReadableAbsolutePathAsync(IdPath path, bool allowReferences = false, CancellationToken token = default(CancellationToken))
        {
            // The walk runs on the thread pool; the token only stops it from starting, not a walk
            // already running.
            return Task.Run(() => GetReadableAbsolutePath(path, allowReferences), token);
        }
        #endregion

        #region Index data
        public void UpdateFileNameInIndexdataOf(FWDocument document, string fileToUseForUpdating, bool updateOnlyDocNameExtension)
        {
            if (document == null || string.IsNullOrEmpty(fileToUseForUpdating))
            {
                // A null document or empty file name leaves the name unchanged.
                return;
            }

            // Example: document "Offer.docx" and file "C:\t\Offer2.pdf" give "Offer.pdf" with
            // updateOnlyDocNameExtension, else "Offer2" without extension.
            string newName = updateOnlyDocNameExtension
                ? Path.GetFileNameWithoutExtension(document.Name) + Path.GetExtension(fileToUseForUpdating)
                : Path.GetFileNameWithoutExtension(fileToUseForUpdating);
            // Cut to the server's maximum name length before being set.
            document.Name = Connection.Truncate(newName, Connection.CONST.SORD.lnName);
        }
        #endregion

        public void Dispose()
        {
            // Disposes the lazily created workflow services; they are created anew if read again.
            DisposeWorkflowServices();
            IsDisposed = true;
        }
    }

    /// <summary>
    /// The links between archive entries, made and removed through the index server's link calls and
    /// read from the entries' outgoing links.
    /// </summary>
    public class LinkManagementServices : ILinkManagementServices
    {
        private readonly ArchiveServices _archiveServices;

        public LinkManagementServices(ArchiveServices archiveServices)
        {
            this._archiveServices = archiveServices;
        }

        public IList<FWSord> GetComeOutLinks(FWSord sourceLinkElement)
        {
            // Reads the source's outgoing links, as GetComeInLinks below does too.
            return LinkedSords(sourceLinkElement);
        }

        // The index server keeps a link both ways: what links to an entry is what it links to.
        public IList<FWSord> GetComeInLinks(FWSord sourceLinkElement)
        {
            return LinkedSords(sourceLinkElement);
        }

        public LinkingResult LinkSord(FWSord sourceLinkElement, string[] targetLinkElements)
        {
            // Null targets become an empty array; any server error comes back in the result
            // instead of being thrown.
            return Run(() => ((IXServicePortIFAuth)sourceLinkElement.Conn.Ix).linkSords(sourceLinkElement.Id.ToString(), targetLinkElements ?? new string[0], new LinkSordZ()));
        }

        public LinkingResult UnLinkSord(FWSord sourceLinkElement, string[] targetLinkElements)
        {
            return Run(() => ((IXServicePortIFAuth)sourceLinkElement.Conn.Ix).unlinkSords(sourceLinkElement.Id.ToString(), targetLinkElements ?? new string[0], new UnlinkSordZ()));
        }

        private static IList<FWSord> LinkedSords(FWSord sord)
        {
            var content = sord.Conn.Content;
            // The source is read again from the server, so its links are current; an unreadable
            // source gives no links.
            var links = content.TryGetSord(sord.Id.ToString())?.Core.linksGoOut ?? new SordLink[0];
            // Targets that cannot be read are left out.
            return links.Select(l => content.TryGetSord(l.toId.ToString())).Where(s => s != null).ToList();
        }

        private static LinkingResult Run(Action link)
        {
            try
            {
                // Every exception is caught and returned with IsSuccessful false.
                link();
                return new LinkingResult { IsSuccessful = true };
            }
            catch (Exception ex)
            {
                return new LinkingResult { IsSuccessful = false, Exception = ex };
            }
        }
    }
}
