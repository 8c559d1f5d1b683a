/*
 * Holds checkout folder descriptors in a list plus three dictionaries keyed by id, lower-cased
 * path and lower-cased name, all four kept in step. Add validates a descriptor against every key
 * before inserting it anywhere; Remove finds the stored entry by id and drops it from all four
 * collections; Contains, ExistsSourcePath, ExistsSourceName and GetSource only read the
 * dictionaries. Every change raises PropertyChanged with the name "CheckedOutDocumentsSources".
 * After Dispose the collections are set to null and the public methods throw
 * ObjectDisposedException instead of touching them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using Obsalin.NETClient.Common.Helpers.Descriptor;
using Obsalin.NETClient.Common.Interfaces.Documents.Sources;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Common.CheckOut.DocumentSources {
  public class CheckOutDocumentsSourcesRegistry : INotifyPropertyChanged, IDisposable {
        /// <summary>
        /// Insertion-ordered list behind CheckedOutDocumentsSources; it holds the same descriptor
        /// instances as the three dictionaries.
        /// </summary>
        protected IList<CheckedOutDocumentsSourceDescriptor> checkedOutDocumentsSources;

        /// <summary>
        /// Lookup by SourceId, used by GetSource, Remove and the duplicate-id check in Add.
        /// </summary>
        protected Dictionary<Guid, CheckedOutDocumentsSourceDescriptor> checkedOutDocumentsSourcesIdsCache;

        /// <summary>
        /// Keys are paths passed through ToLower, so "C:\Docs" and "c:\docs" map to one key; every
        /// lookup must lower-case the same way or it will miss.
        /// </summary>
        protected Dictionary<string, CheckedOutDocumentsSourceDescriptor> checkedOutDocumentsSourcesPathsCache;

        /// <summary>
        /// Keys are names passed through ToLower, matching how Add, Remove and ExistsSourceName
        /// build their keys.
        /// </summary>
        protected Dictionary<string, CheckedOutDocumentsSourceDescriptor> checkedOutDocumentsSourcesNamesCache;

        /// <summary>
        /// The dictionaries use the default comparer, so case-insensitive matching comes only from
        /// the ToLower calls at each call site.
        /// </summary>
        public CheckOutDocumentsSourcesRegistry() {
            checkedOutDocumentsSources = new List<CheckedOutDocumentsSourceDescriptor>();
            CheckedOutDocumentsSourcesIdsCache = new Dictionary<Guid, CheckedOutDocumentsSourceDescriptor>();
            CheckedOutDocumentsSourcesPathsCache = new Dictionary<string, CheckedOutDocumentsSourceDescriptor>();
            CheckedOutDocumentsSourcesNamesCache = new Dictionary<string, CheckedOutDocumentsSourceDescriptor>();
    } // CheckOutDocumentsSourcesRegistry()

    #region Implementation of INotifyPropertyChanged
    /// <summary>
    /// INotifyPropertyChanged Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion  Implementation of INotifyPropertyChanged

    #region Implementation of IDisposable
    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing,
    /// or resetting managed resources.
    /// </summary>
    public void Dispose() {
      // Dispose(true) drops the collections and sets IsDisposed; SuppressFinalize follows the
      // usual dispose pattern.
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Gets a value that indicates whether this instance is disposed.
    /// </summary>
    /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
    public virtual bool IsDisposed { get; private set; }
    #endregion Implementation of IDisposable

    #region Public Properties (6)
    /// <summary>
    /// Gets a value that indicates whether this instance is initialized.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is initialized; otherwise, <c>false</c>.
    /// </value>
    public virtual bool IsInitialized { get; private set; }

    /// <summary>
    /// Gets the checked out documents sources.
    /// </summary>
    /// <value>The checked out documents sources.</value>
    public ReadOnlyCollection<CheckedOutDocumentsSourceDescriptor> CheckedOutDocumentsSources {
      get {
        // A new read-only wrapper is built on each call; it wraps the live list, so later Add or
        // Remove calls show through it.
        return new ReadOnlyCollection<CheckedOutDocumentsSourceDescriptor>(checkedOutDocumentsSources ?? new List<CheckedOutDocumentsSourceDescriptor>());
      } // get
    } // CheckedOutDocumentsSources


    /// <summary>
    /// Gets or sets the internal list of checked out documents sources.
    /// </summary>
    /// <value>The internal list of checked out documents sources.</value>
    protected IList<CheckedOutDocumentsSourceDescriptor> InternalListOfCheckedOutDocumentsSources {
      get {
        return checkedOutDocumentsSources;
      } // get
      set {
        // Reference comparison, so assigning the list that is already held raises no notification.
        if (checkedOutDocumentsSources != value) {
          checkedOutDocumentsSources = value;
          OnPropertyChanged("CheckedOutDocumentsSources");
        } // if
      } // set
    } // InternalListOfCheckedOutDocumentsSources


        protected Dictionary<Guid, CheckedOutDocumentsSourceDescriptor> CheckedOutDocumentsSourcesIdsCache {
            get {
                return checkedOutDocumentsSourcesIdsCache;
            } // get
            set {
                checkedOutDocumentsSourcesIdsCache = value;
            } // set
    } // CheckedOutDocumentsSourcesIdsCache


        protected Dictionary<string, CheckedOutDocumentsSourceDescriptor> CheckedOutDocumentsSourcesPathsCache
        {
            get
            {
                return checkedOutDocumentsSourcesPathsCache;
            } // get
            set {
                checkedOutDocumentsSourcesPathsCache = value;
            } // set
    } // CheckedOutDocumentsSourcesPathsCache


        protected Dictionary<string, CheckedOutDocumentsSourceDescriptor> CheckedOutDocumentsSourcesNamesCache {
            get {
                return checkedOutDocumentsSourcesNamesCache;
            } // get
            set {
                checkedOutDocumentsSourcesNamesCache = value;
            } // set
    } // CheckedOutDocumentsSourcesNamesCache
    #endregion Public Properties

    #region Public Methods (8)
    /// <summary>
    /// Adds the specified checked out documents source descriptor.
    /// </summary>
    /// <param name="checkedOutDocumentsSourceDescriptor">The checked out documents source descriptor.</param>
    public virtual void Add(CheckedOutDocumentsSourceDescriptor checkedOutDocumentsSourceDescriptor) {
        // Every check runs before any insertion, so a rejected descriptor leaves all four
        // collections unchanged.
        if (IsDisposed) {
            throw new ObjectDisposedException(GetType().FullName);
        } 

        if (checkedOutDocumentsSourceDescriptor == null) {
            throw new ArgumentNullException("checkedOutDocumentsSourceDescriptor");
        } 

        // The id is checked before Path and Name are validated, so a duplicate id is reported even
        // when the path is empty.
        if (CheckedOutDocumentsSourcesIdsCache.ContainsKey(checkedOutDocumentsSourceDescriptor.SourceId)) {
            throw new ArgumentException(Messages.CheckOutDirectoryWithGivenIDAlreadyExists);
        } 

        if (String.IsNullOrEmpty(checkedOutDocumentsSourceDescriptor.Path)) {
            throw new ArgumentException(Messages.PathToCheckOutDirectoryIsNullOrEmpty);
        } 

        if (String.IsNullOrEmpty(checkedOutDocumentsSourceDescriptor.Name)) {
            throw new ArgumentException(Messages.NameOfCheckOutDirectoryIsNullOrEmpty);
        } 

        // Example: with "C:\Checkout" registered, adding path "c:\checkout" under a new id and
        // name fails here, because both lower-case to the same key.
        if (CheckedOutDocumentsSourcesPathsCache.ContainsKey(checkedOutDocumentsSourceDescriptor.Path.ToLower())) {
            throw new ArgumentException(Messages.CheckOutDirectoryWithTheSamePathIsAlreadyDefined);
        } 

        if (CheckedOutDocumentsSourcesNamesCache.ContainsKey(checkedOutDocumentsSourceDescriptor.Name.ToLower())) {
            throw new ArgumentException(Messages.CheckOutDirectoryWithTheSameNameIsAlreadyDefined);
        } // if

        // Insertion cannot throw for a duplicate key because each key was tested above; the list
        // is appended last, after all three dictionaries hold the entry.
        CheckedOutDocumentsSourcesIdsCache.Add(checkedOutDocumentsSourceDescriptor.SourceId, checkedOutDocumentsSourceDescriptor);
        CheckedOutDocumentsSourcesPathsCache.Add(checkedOutDocumentsSourceDescriptor.Path.ToLower(), checkedOutDocumentsSourceDescriptor);
        CheckedOutDocumentsSourcesNamesCache.Add(checkedOutDocumentsSourceDescriptor.Name.ToLower(), checkedOutDocumentsSourceDescriptor);

        InternalListOfCheckedOutDocumentsSources.Add(checkedOutDocumentsSourceDescriptor);
        OnPropertyChanged("CheckedOutDocumentsSources");
    } // Add()


        /// <summary>
        /// Removal is by id only; the argument's Path and Name are not used to find keys.
        /// </summary>
        public virtual void Remove(CheckedOutDocumentsSourceDescriptor sourceDescriptor) {
            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().FullName);
            } 

            if (sourceDescriptor == null){
                throw new ArgumentNullException("sourceDescriptor");
            } 

            if (!CheckedOutDocumentsSourcesIdsCache.ContainsKey(sourceDescriptor.SourceId)) {
                throw new ArgumentException(Messages.IDOfCheckOutDirectoryWhichHaveToBeDeletedCouldNotBeFound);
            } 

            // The stored instance supplies the path and name keys, so removal still works when the
            // caller's descriptor has the same id but a changed path or name.
            CheckedOutDocumentsSourceDescriptor checkedOutDocumentsSourceDescriptor = CheckedOutDocumentsSourcesIdsCache[sourceDescriptor.SourceId];
            CheckedOutDocumentsSourcesIdsCache.Remove(sourceDescriptor.SourceId);
            CheckedOutDocumentsSourcesPathsCache.Remove(checkedOutDocumentsSourceDescriptor.Path.ToLower());
            CheckedOutDocumentsSourcesNamesCache.Remove(checkedOutDocumentsSourceDescriptor.Name.ToLower());
            // The instance taken from the id dictionary is passed here, so the list is searched
            // for the very object that Add stored.
            InternalListOfCheckedOutDocumentsSources.Remove(checkedOutDocumentsSourceDescriptor);
            OnPropertyChanged("CheckedOutDocumentsSources");
        } // Remove()


        /// <summary>
        /// Returns null for an unknown id rather than throwing; the id needs no null check because
        /// Guid is a value type.
        /// </summary>
        public virtual CheckedOutDocumentsSourceDescriptor GetSource(Guid sourceId) {
            CheckedOutDocumentsSourceDescriptor result = null;

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (CheckedOutDocumentsSourcesIdsCache.ContainsKey(sourceId)) {
                result = CheckedOutDocumentsSourcesIdsCache[sourceId];
            } // if

            return result;
        } // GetSource()


        /// <summary>
        /// True if any one of id, path or name is already registered. This is a conflict test, not
        /// an exact match: a descriptor with a new id but an existing name still returns true.
        /// </summary>
        public virtual bool Contains(CheckedOutDocumentsSourceDescriptor sourceDescriptor) {
            bool result = false;

            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().FullName);
            } 

            if (sourceDescriptor == null) {
                throw new ArgumentNullException("sourceDescriptor");
            } 

            // Path and Name must be non-empty, as in Add, because ToLower is called on both below.
            if (String.IsNullOrEmpty(sourceDescriptor.Path)) {
                throw new ArgumentException(Messages.PathToCheckOutDirectoryIsNullOrEmpty);
            } 

            if (String.IsNullOrEmpty(sourceDescriptor.Name)) {
                throw new ArgumentException(Messages.NameOfCheckOutDirectoryIsNullOrEmpty);
            } 

            result = CheckedOutDocumentsSourcesIdsCache.ContainsKey(sourceDescriptor.SourceId);

            if (!result) {
                // Only reached when the id is unknown; ExistsSourcePath lower-cases again, which
                // gives the same key.
                result = ExistsSourcePath(sourceDescriptor.Path.ToLower());
            } // if

            if (!result) {
                result = ExistsSourceName(sourceDescriptor.Name.ToLower());
            } // if

            return result;
        } // Contains()


        /// <summary>
        /// Same conflict test as the descriptor overload, keyed on Id instead of SourceId.
        /// </summary>
        public virtual bool Contains(ICheckedOutDocumentsSource source) {
            bool result = false;

            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().FullName);
            } 

            if (source == null) {
                throw new ArgumentNullException("source");
            } 

            if (String.IsNullOrEmpty(source.Path)) {
                throw new ArgumentException(Messages.PathToCheckOutDirectoryIsNullOrEmpty);
            } 

            if (String.IsNullOrEmpty(source.Name)) {
                throw new ArgumentException(Messages.NameOfCheckOutDirectoryIsNullOrEmpty);
            } 

            // Short-circuits in the same order: id first, then path, then name.
            result = CheckedOutDocumentsSourcesIdsCache.ContainsKey(source.Id);

            if (!result) {
                result = ExistsSourcePath(source.Path.ToLower());
            } // if

            if (!result) {
                result = ExistsSourceName(source.Name.ToLower());
            } // if

            return result;
        } // Contains()

        /// <summary>
        /// Determines whether the specified source name exists.
        /// </summary>
        /// <param name="sourceName">The source name.</param>
        /// <returns>
        /// 	<c>true</c> if the specified source name exists; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool ExistsSourceName(string sourceName) {
            // Returns false rather than throwing for null; an empty name also gives false, because
            // Add never stores an empty key.
            bool result = false;

            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().FullName);
            } 

            if (sourceName != null) {
                // The argument is lower-cased here, so callers may pass any casing.
                result = CheckedOutDocumentsSourcesNamesCache.ContainsKey(sourceName.ToLower());
            } // if

            return result;
    } // ExistsSourceName()


        /// <summary>
        /// Determines whether the specified source path exists.
        /// </summary>
        /// <param name="sourcePath">The source path.</param>
        /// <returns>
        /// 	<c>true</c> if the specified source path exists; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool ExistsSourcePath(string sourcePath) {
            // Null gives false, and empty gives false because Add rejects empty paths.
            bool result = false;

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (sourcePath != null) {
                result = CheckedOutDocumentsSourcesPathsCache.ContainsKey(sourcePath.ToLower());
            } // if

            return result;
        } // ExistsSourcePath()


        /// <summary>
        /// Clears the register of CheckOut folders.
        /// </summary>
        public virtual void Clear() {
            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().FullName);
            } 

            // The list is cleared in place, so wrappers already handed out by
            // CheckedOutDocumentsSources become empty, while the dictionaries are replaced with
            // new instances.
            InternalListOfCheckedOutDocumentsSources.Clear();
            CheckedOutDocumentsSourcesIdsCache = new Dictionary<Guid, CheckedOutDocumentsSourceDescriptor>();
            CheckedOutDocumentsSourcesPathsCache = new Dictionary<string, CheckedOutDocumentsSourceDescriptor>();
            CheckedOutDocumentsSourcesNamesCache = new Dictionary<string, CheckedOutDocumentsSourceDescriptor>();
            // A single notification covers the whole clear, however many folders were removed.
            OnPropertyChanged("CheckedOutDocumentsSources");
        } // Clear()
        #endregion Public Methods

        #region Protected Methods (2)
        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName) {
            // The event field is null when nothing is subscribed, so raising it without this check
            // would throw NullReferenceException.
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            } // if
        } // OnPropertyChanged()


        /// <summary>
        /// With isDisposing false only the flag is set. A second Dispose call skips the body
        /// because IsDisposed is already true.
        /// </summary>
        protected virtual void Dispose(bool isDisposing) {
            if (isDisposing && !IsDisposed) {
                // Dispose all other elements.
                CheckedOutDocumentsSourcesIdsCache = null;
                CheckedOutDocumentsSourcesPathsCache = null;
                CheckedOutDocumentsSourcesNamesCache = null;
                // Assigning through the property raises PropertyChanged, because the reference
                // changes from the list to null, while IsDisposed is still false.
                InternalListOfCheckedOutDocumentsSources = null;
                IsInitialized = false;
            } // if

            // Set last and unconditionally; from here on every public method except the
            // CheckedOutDocumentsSources getter throws ObjectDisposedException.
            IsDisposed = true;
        } // Dispose()
        #endregion Protected Methods
    } // CheckOutDocumentsSourcesRegistry
}
