/*
 * Groups the archive queries the client needs about masks, entry types and paths. It checks
 * whether a GUID exists, tells document masks from folder masks, loads masks with status text,
 * maps file extensions to entry types and back, resolves paths and updates index data. It also
 * gives access to the link management, workflow and view-options services.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Helpers.Generic;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.MasterData;
using EloixClient.IndexServer;
using log4net;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services
{
    public interface IArchiveServices : IDisposable
    {
        bool IsDisposed { get; }

        ILinkManagementServices LinkManagtementServices { get; }
        IWorkflowService WorkflowService { get; }
        IArchiveEntryViewOptionsService ArchiveEntryViewOptionsService { get; }

        bool ExistsArchiveEntryInArchive(string archiveEntryGuid);
        /// <summary>
        /// Mask checks exist both for an FWDocMask object and for a bare mask id.
        /// </summary>
        bool IsDocumentDocMask(FWDocMask docMask);
        bool IsDocumentDocMask(int docMaskId);

        bool IsFolderDocMask(FWDocMask docMask);
        bool IsFolderDocMask(int docMaskId); 
        void MakeAnWriteAccessOnIXServer();
        bool ExistsCyclicDependencyBetweenFolders(FWFolder destinationFolder, FWFolder sourceFolder);

        /// <summary>
        /// The three flags choose which mask kinds to load, and userId defaults to -1.
        /// FunctionResult pairs the value with a string here, as in the next two methods.
        /// </summary>
        FunctionResult<ObservableCollection<DocMask>, string> LoadDocMasks(bool documentDocMasks, bool folderDocMasks, bool searchDocMasks, int userId = -1);
        FunctionResult<DocMask, string> GetFirstAvailableDocMaskFor(bool folder, bool document, bool search);

        FunctionResult<bool, string> IsISearchAvailable();
        string GetSearchQueryStringFor(HashSet<int> archiveEntryTypeIds);
        HashSet<string> GetFileExtensionsOf(List<SordType> archiveEntryTypes);

        //Converts given path to absolute path
        IdPath GetAbsolutePath(IdPath path);
        /// <summary>
        /// Adds allowReferences, which is off by default; the async form takes the same arguments
        /// plus a token that defaults to none.
        /// </summary>
        IdPath GetReadableAbsolutePath(IdPath path, bool allowReferences = false);
        Task<IdPath> GetReadableAbsolutePathAsync(IdPath path, bool allowReferences = false, CancellationToken token = default(CancellationToken));

        bool IsArchiveEntryTypeForDocument(SordType archiveType);
        bool IsArchiveEntryTypeForFolder(SordType archiveType);

        /// <summary>
        /// Two name sets narrow the folder and document types considered, and two flags decide
        /// whether folder and document types are included at all.
        /// </summary>
        List<SordType> GetArchiveEntryTypes(HashSet<string> considerOnlyFollowingArchiveFolderTypeNames, HashSet<string> considerOnlyFollowingArchiveDocTypeNames, bool includeArchiveFolderArchiveTypes, bool includeArchiveDocumentArchiveTypes);

        /// <summary>
        /// Takes only an extension, while GetArchiveEntryTypeOf searches just the list passed in;
        /// GetFileExtensionsOf goes the other way, from types to extensions.
        /// </summary>
        List<SordType> GetArchiveEntryTypesForExtension(string fileExtension);
 
        List<SordType> GetArchiveEntryTypeOf(string fileExtension, List<SordType> archiveEntryTypesToSearchIn);

        SordType GetArchiveEntryType(int archiveEntryTypeId);
        bool IsMaskOfTemplateAppliedOnNewDocs(int templateId);

        string GetCorrespondingIndexLineName(int maskId, string docMaskLineKey);

        void UpdateFileNameInIndexdataOf(FWDocument document, string fileToUseForUpdating, bool updateOnlyDocNameExtension);
    }
}
