using System;
using System.Collections.Generic;
using System.ComponentModel;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;

using System.Windows.Controls;

namespace Obsalin.NETClient.Common.Interfaces.Documents.Sources
{
    /// <summary>
    /// Interface ICheckedOutDocumentsSource
    /// </summary>
    public interface ICheckedOutDocumentsSource : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Ocurrs when entries of the source has been changed
        /// </summary>
        event EventHandler EntriesChanged;

        /// <summary>
        /// Ocurrs when the source has been activated
        /// </summary>
        event EventHandler Activated;

        /// <summary>
        /// Ocurrs when the source has been deactivated
        /// </summary>
        event EventHandler DeActivated;

        /// <summary>
        /// Ocurrs when the source has been disposed
        /// </summary>
        event EventHandler Disposed;

        /// <summary>
        /// Is fired when the source Path is not accessible.
        /// In this case you should create a new source
        /// </summary>
        event EventHandler SourcePathNotAccessible;

        /// <summary>
        /// Is fired when the source is marked as main source
        /// </summary>
        event EventHandler MarkedAsMainSource;

        /// <summary>
        /// Gets if the Source is already disposed
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        /// Gets if the Source is initialized
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        ///   Returns, if the source is locked
        /// </summary>
        bool IsLocked { get; }

        /// <summary>
        /// Indicates if the source which contains the checked-out documents is locked by this instance
        /// </summary>
        bool IsManagedSourceOfCheckedOutDocsLockedByThisInstance { get; }

        /// <summary>
        ///   Gets, if the source is actived
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        ///   Gets the name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the path to the source
        /// </summary>
        string Path { get; }

        /// <summary>
        /// Gets the   id of the source
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Get or sets if the source is the main source i.e where all checked out documents are managed by the DMSDesktopClient
        /// </summary>
        bool IsMainSource { get; set; }

        /// <summary>
        /// Gets the ui cotrol for the source
        /// </summary>
        Control Control { get; }

        /// <summary>
        /// Gets the active index server connection
        /// </summary>
        FWConnection IxConnection { get; }

        /// <summary>
        /// Gets the business layer
        /// </summary>
        IBusinessLayer BusinessLayer { get; }

        /// <summary>
        /// Gets if source supports import data operation
        /// </summary>
        bool SupportsImport { get; }

        /// <summary>
        /// Gets if source supports export data operation
        /// </summary>
        bool SupportsExport { get; }

        /// <summary>
        /// Activates the automatic source clean up after a number of minutes
        /// </summary>
        void ActivateAutomaticallySourceCleanUp();

        /// <summary>
        /// Deactivates the automatic source clean up
        /// </summary>
        void DeactivateAutomaticallySourceCleanUp();

        /// <summary>
        /// Locks the source
        /// </summary>
        void Lock();

        /// <summary>
        ///  Unlocks the source
        /// </summary>
        bool UnLock();

        /// <summary>
        ///  Unlocks the source
        /// </summary>
        bool ForceUnLock();

        /// <summary>
        ///   Removes entries which are not longer existing in the real world
        /// </summary>
        void Clean();

        /// <summary>
        /// Removes all entries which are not longer existing in the real world and checked out files for the source
        /// </summary>
        void ForceCleanup();

        /// <summary>
        ///   Gets the checked out documents
        /// </summary>
        /// <returns>Checked out documents</returns>
        IList<ICheckedOutDocument> GetCheckedOutDocuments();

        /// <summary>
        ///   Gets the checked out folders
        /// </summary>
        /// <returns>Checked out folders</returns>
        IList<ICheckedOutFolder> GetCheckedOutFolders();

        /// <summary>
        /// Checks out a document
        /// </summary>
        /// <param name="document">The document</param>
        /// <returns>A <see cref="ICheckedOutDocument"/></returns>
        ICheckedOutDocument CheckOutDocument(FWDocument document);

        /// <summary>
        /// Gets the checked out file of a document
        /// </summary>
        /// <param name="document">The document</param>
        /// <returns>Document's checked out file</returns>
        string GetCheckedOutFileOf(FWDocument document);

        /// <summary>
        ///   Gets the list of checked out documents IDs
        /// </summary>
        /// <returns>List of checked out document IDs</returns>
        Dictionary<int, ICheckedOutDocument> GetListOfCheckedOutDocumentsIDs();

        /// <summary>
        /// Activates the source
        /// </summary>
        void Activate();

        /// <summary>
        /// Deactivates the source
        /// </summary>
        void DeActivate();

        /// <summary>
        /// Creates a link to the checked out document
        /// </summary>
        /// <param name="checkedOutDocument">The checked out document</param>
        /// <remarks>NOTE: This method has to updated the checked out document</remarks>
        void CreateLinkToCheckedOutDocument(ICheckedOutDocument checkedOutDocument);

        /// <summary>
        /// Removes checked out document files for the specified document
        /// </summary>
        /// <param name="document">The document</param>
        void RemoveCheckedOutDocumentFiles(FWDocument document);

        /// <summary>
        /// Removes checked out files of contained folders
        /// </summary>
        /// <param name="folder">The folder</param>
        void RemoveCheckedOutFiles(FWFolder folder);

        /// <summary>
        /// Gets the checked out documnet for the specified document
        /// </summary>
        /// <param name="document">The document</param>
        /// <returns>The checked out document</returns>
        ICheckedOutDocument GetCheckedOutDocumentFor(FWDocument document);

        /// <summary>
        /// Indicates if the document is checked out by the user
        /// </summary>
        /// <param name="document">The document</param>
        /// <returns>True is the document is checked out from the source by the user otherwise false</returns>
        bool IsDocumentCheckedOutByUser(FWDocument document);

        /// <summary>
        ///Indicates if the source contains the document
        /// </summary>
        /// <param name="document">The document to search for</param>
        bool Contains(FWDocument document);

        /// <summary>
        /// Applies the document template onto the newly created document
        /// and returns a checked out document to the target file
        /// </summary>
        /// <param name="newCreatedDocument">The newly created document</param>
        /// <param name="template">Document template to be applied</param>
        /// <returns>The checked out document</returns>
        ICheckedOutDocument ApplyDocumentTemplate(FWDocument newCreatedDocument, FWDocument template);

        /// <summary>
        /// Indocates if checked out document is opened for existing
        /// </summary>
        /// <returns>True if checked out document is opened for editing</returns>
        bool IsAnyDocumentOpenedForEditing();

        /// <summary>
        /// Imports checked out documents from a source
        /// </summary>
        void ImportCheckedOutDocumentsFrom();

        /// <summary>
        /// Exports checked out documents to a source
        /// </summary>
        void ExportCheckedOutDocumentsTo();
    }
}
