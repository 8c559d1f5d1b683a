/*
 * Contract of a manager of checked-out document files, as the business layer offers it to the
 * index-server layer.
 */
using System;
using System.Collections.Generic;
using Obsalin.NETClient.Common.IndexServerFW.Common;

namespace Obsalin.NETClient.Common.IndexServerFW.Content
{
    public interface IFWCheckedOutDocumentsManager
    {
        /// <summary>
        /// The handler gets plain EventArgs, so subscribers learn only that the checkout folder's
        /// entries changed, not which ones.
        /// </summary>
        event EventHandler CheckOutDirectoryEntriesChanged;

        bool IsCheckOutDirectoryLocked { get; }

        bool IsCheckOutDirectoryLockedByThisComponent { get; }

        bool IsMonitoringOfCheckoutDirectoryActive { get; }

        string CheckoutDir { get; }

        void Initialize(string checkoutDir);

        /// <summary>
        /// This overload takes another manager of the same contract in place of a folder path.
        /// </summary>
        void Initialize(IFWCheckedOutDocumentsManager adapterToFWCheckedOutDocsManagerToUseInsteadThisOne);

        void Cleanup();

        void ForceCleanup();

        /// <summary>
        /// Because the parameter is a params array, a call with no extensions passes an empty array
        /// rather than null.
        /// </summary>
        string[] GetCheckedoutFiles(params string[] fileExtensionsToConsider);

        IList<FWDocument> GetCheckedOutDocuments();

        FWDocument GetFWDocumentFromFile(string file);

        string GetCheckedOutFileOf(FWDocument document);

        void LockCheckOutDirectory();

        void UnlockCheckOutDirectory();

        void ForceRemoveLock();

        void RemoveCheckedOutDocumentFiles(FWDocument document);

        /// <summary>
        /// The result is the same CheckoutResult type that FWDocument.Checkout returns, which
        /// carries FWDocument, Success and Message.
        /// </summary>
        CheckoutResult Checkout(FWDocument document);

        string MakeCheckOutFilePath(string documentName, string fileExtension);

        string MakeCheckOutFilePath(FWDocument document);

        string MakeCheckOutFilePathWithGuid(FWDocument document);

        FWDocument ApplyDocumentTemplate(FWDocument document, FWDocument template);

        void ActivateMonitoringOfCheckOutDirectory();

        void DeactivateMonitoringOfCheckOutDirectory();
    }
}
