/*
 * Exposes the inherited checked-out-documents manager through the IFWCheckedOutDocumentsManager
 * interface by turning each interface call into a call on the base class or on its
 * MainCheckedOutDocumentsSource. Most members first throw ObjectDisposedException once the
 * component is disposed, and InvalidOperationException until it is initialized. Both Initialize
 * overloads here throw NotSupportedException, so initialization has to happen elsewhere before
 * these members can be used. Checked-out entries are handed out either as file paths or as their
 * Core FWDocument objects. The lock members act on the main source's lock, while the path-building
 * and directory-monitoring members throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Obsalin.NETClient.Common.Interfaces.Documents;
using Obsalin.NETClient.Common.IndexServerFW.Common;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Business.Manager;
using Obsalin.NETClient.Common.Extensions;

namespace Obsalin.NETClient.Business.Adapter
{
    /// <summary>
    /// All state used here is inherited rather than declared in this class: IsDisposed,
    /// IsInitialized, CheckedOutDocuments and MainCheckedOutDocumentsSource.
    /// </summary>
    public class CheckedOutDocumentsManagerAdapter : CheckedOutDocumentsManager, IFWCheckedOutDocumentsManager
    {
        #region constructors
        public CheckedOutDocumentsManagerAdapter()
            : base()
        { }

        #endregion

        public event EventHandler CheckOutDirectoryEntriesChanged;

        #region IFWCheckedOutDocumentsManager Members

        /// <summary>
        /// Reports whether the main checked-out-documents source is locked at all, whichever
        /// application holds the lock.
        /// </summary>
        public bool IsCheckOutDirectoryLocked
        {
            get
            {
                if (this.IsDisposed)
                {
                    throw new ObjectDisposedException(this.GetType().FullName);
                }

                if (!IsInitialized)
                {
                    throw new InvalidOperationException("The component for management of checked out documents is not initialized.");
                }

                return IsMainCheckedOutDocumentsSourceLocked;
            }
        }

        /// <summary>
        /// True only when the source is locked and the lock is not held by another application; a
        /// lock held by another application gives true &amp;&amp; !true, which is false.
        /// </summary>
        public bool IsCheckOutDirectoryLockedByThisComponent
        {
            get
            {
                if (this.IsDisposed)
                {
                    throw new ObjectDisposedException(this.GetType().FullName);
                }

                if (!IsInitialized)
                {
                    throw new InvalidOperationException("The component for management of checked out documents is not initialized.");
                }

                return IsMainCheckedOutDocumentsSourceLocked && !IsMainCheckedOutDocumentsSourceLockedByAnotherApplication;
            }
        }

        public void Initialize(string checkourDir)
        {
            throw new NotSupportedException();
        }

        public void Initialize(IFWCheckedOutDocumentsManager adapterToFWCheckedOutDocsManagerToUseInsteadThisOne)
        {
            throw new NotSupportedException();
        }

        public void Cleanup()
        {
              
        }

        public void ForceCleanup()
        {
                   
        }

        /// <summary>
        /// Returns the File paths of checked-out documents, optionally filtered by extension;
        /// passing null or no arguments returns every file, in the order of CheckedOutDocuments.
        /// </summary>
        public string[] GetCheckedoutFiles(params string[] fileExtensionsToConsider)
        {
            bool considerExtension = fileExtensionsToConsider != null && fileExtensionsToConsider.Length > 0;

            var files = new List<string>();

            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            if (!IsInitialized)
            {
                throw new InvalidOperationException("The component for management of checked out documents is not initialized.");
            }

            List<string> validExtensions = new List<string>();

            // The filter is copied into a List so that FindIndex can do the case-insensitive
            // lookup below.
            if (considerExtension == true)
            {
                validExtensions = new List<string>(fileExtensionsToConsider);
            }


            // A null collection yields an empty array rather than an exception.
            if (this.CheckedOutDocuments != null)
            {
                foreach (ICheckedOutDocument cod in this.CheckedOutDocuments)
                {
                    if (considerExtension == true)
                    {
                        try
                        {
                            // Include the file only if its extension is one
                            // of the extension which shall be considered.

                            string fileExt = Path.GetExtension (cod.File);

                            // Path.GetExtension keeps the dot, giving ".pdf" for "report.pdf";
                            // stripping it gives "pdf", so filter entries must be given without a
                            // dot, and ".pdf" would never match. A file with no extension gives ""
                            // and is left out.
                            if (fileExt.StartsWith ("."))
                            {
                                fileExt = fileExt.Substring (1);
                            }

                            // Ordinal, case-insensitive match: "pdf" matches a filter entry "PDF",
                            // so index is 0 or more and the file is added.
                            int index = validExtensions.FindIndex (delegate (string element)
                            {
                                return string.Compare (fileExt, element, StringComparison.OrdinalIgnoreCase) == 0;
                            });

                            if (index >= 0)
                            {
                                files.Add (cod.File);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure for one document, such as a null File making StartsWith
                            // throw, is logged and that document is skipped; the loop goes on with
                            // the remaining documents.
                            this.LogError ($"Couldn't determine if {cod.File} should be included.", ex);
                        }
                    }
                    else
                    {
                        files.Add (cod.File);
                    }
                }
            }

            return files.ToArray();
        }

        /// <summary>
        /// Builds a new list of each entry's Core document on every call, so changing the returned
        /// list does not touch the manager's collection; the list is empty when CheckedOutDocuments
        /// is null.
        /// </summary>
        public IList<FWDocument> GetCheckedOutDocuments()
        {
            IList<FWDocument> checkedOutDocuments = new List<FWDocument>();

           if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            if (!IsInitialized)
            {
                throw new InvalidOperationException("The component for management of checked out documents is not initialized.");
            }

            if (this.CheckedOutDocuments != null)
            {
                foreach (ICheckedOutDocument cod in this.CheckedOutDocuments)
                {
                    checkedOutDocuments.Add(cod.Core);
                }
            }

            return checkedOutDocuments;
        }

        /// <summary>
        /// Returns null when the base lookup finds no checked-out document for the given file.
        /// </summary>
        public FWDocument GetFWDocumentFromFile(string file)
        {
            FWDocument document = null;

            ICheckedOutDocument cod = this.GetCheckedOutDocumentFromFile(file);

            if (cod != null)
            {
                document = cod.Core;
            }

            return document;
        }

        public string GetCheckedOutFileOf(FWDocument document)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            if (!IsInitialized)
            {
                throw new InvalidOperationException("The component for management of checked out documents is not initialized.");
            }

            // After the guards, resolving the file is left entirely to the base implementation.
            return base.GetCheckedOutFileOf(document);
        }

        public void LockCheckOutDirectory()
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            if (!IsInitialized)
            {
                throw new InvalidOperationException("The component for management of checked out documents is not initialized.");
            }

            // Lock, unlock and force-unlock all act on the main source only, the same lock that
            // IsCheckOutDirectoryLocked reports.
            MainCheckedOutDocumentsSource.Lock();
        }

        public void UnlockCheckOutDirectory()
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            if (!IsInitialized)
            {
                throw new InvalidOperationException("The component for management of checked out documents is not initialized.");
            }

            MainCheckedOutDocumentsSource.UnLock();
        }

        public void ForceRemoveLock()
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            if (!IsInitialized)
            {
                throw new InvalidOperationException("The component for management of checked out documents is not initialized.");
            }

            // Calls ForceUnLock, not the UnLock call that UnlockCheckOutDirectory makes.
            MainCheckedOutDocumentsSource.ForceUnLock();
        }

        public void RemoveCheckedOutDocumentFiles(FWDocument document)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            if (!IsInitialized)
            {
                throw new InvalidOperationException("The component for management of checked out documents is not initialized.");
            }

            // The files belonging to the checked-out document are deleted by the base class; the
            // document argument is passed through unchanged.
            base.DeleteFilesOfCheckedOutDocument(document);
        }

        #region obsolete methods

        /// <summary>
        /// Unlike the other members, every failure, including the disposed and not-initialized
        /// guards, is reported through the returned CheckoutResult instead of being thrown.
        /// </summary>
        public CheckoutResult Checkout (FWDocument document)
        {
            // Starts as a failure that holds the input document, so a failed checkout returns the
            // caller's document unchanged.
            CheckoutResult result = new CheckoutResult () { FWDocument = document, Success = false };

            try
            {
                if (this.IsDisposed) {
                    throw new ObjectDisposedException (this.GetType ().FullName);
                }

                if (!IsInitialized) {
                    throw new InvalidOperationException ("The component for management of checked out documents is not initialized.");
                }

                ICheckedOutDocument cod = this.CheckOut (document, true);

                result.Success = true;
                // On success the result carries the checked-out entry's Core document rather than
                // the one passed in.
                result.FWDocument = cod.Core;
            }
            catch (Exception exc)
            {
                result.Success = false;
                // The exception's text is inserted into the message template from
                // StaticData.Messages; the exception itself is not kept in the result.
                result.Message =string.Format (Obsalin.NETClient.StaticData.Messages.CheckOutOfDocumentFailedBecauseOfFollowingError, exc.Message);
            }
            return result;
        }

        public string MakeCheckOutFilePath(string documentName, string fileExtension)
        {
            throw new NotSupportedException();
        }

        public string MakeCheckOutFilePath(FWDocument document)
        {
            throw new NotSupportedException();
        }

        public string MakeCheckOutFilePathWithGuid (FWDocument document)
        {
            throw new NotSupportedException ();
        }

        #endregion

        public FWDocument ApplyDocumentTemplate (FWDocument document, FWDocument template)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            if (!IsInitialized)
            {
                throw new InvalidOperationException("The component for management of checked out documents is not initialized.");
            }

            // The template is applied by the main source, and a null result from it is passed on
            // as null.
            ICheckedOutDocument cod = this.MainCheckedOutDocumentsSource.ApplyDocumentTemplate(document, template);

            if (cod != null)
            {
                return cod.Core;
            }

            return null;
        }

        public virtual void ActivateMonitoringOfCheckOutDirectory ()
        {
            throw new NotSupportedException();
        }

        public virtual void DeactivateMonitoringOfCheckOutDirectory()
        {
            throw new NotSupportedException();
        }

        public bool IsMonitoringOfCheckoutDirectoryActive => throw new NotSupportedException();

        public string CheckoutDir
        {
            get
            {
                if (this.IsDisposed)
                {
                    throw new ObjectDisposedException(this.GetType().FullName);
                }

                if (!IsInitialized)
                {
                    throw new InvalidOperationException("The component for management of checked out documents is not initialized.");
                }

                // The checkout directory reported here is the main source's Path.
                return MainCheckedOutDocumentsSource.Path;
            }
        }

        #endregion
    }
}
