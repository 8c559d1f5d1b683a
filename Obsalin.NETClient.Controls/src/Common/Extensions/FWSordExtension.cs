/*
 * Extension methods over the index-server wrapper types used by archive views. Decrypt downloads a
 * document and, for encrypted ones, asks the user for the key-cycle password through a dialog,
 * hands it to the server and downloads again. CompareTo orders two entries by a named property, an
 * index field ("#" prefix) or a priority field ("!" prefix), the last through
 * GetPriorityFieldContent. The GetObjKeyContent overloads and GetPriorityFieldContent resolve the
 * entry's mask through its connection's master data, return null for hidden mask lines and format
 * key values with ObjKeyExtensions.FormatValue. CheckInDocVersionChanges writes edited version
 * records back, and CreatePreviewImageInfo builds a preview request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.MasterData;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Extensions
{
    public static class FWSordExtension
    {
        /// <summary>
        /// Data type passed to FormatValue when no mask line describes the key; it differs from the
        /// date type there, so values are appended without date conversion.
        /// </summary>
        private const int TextDataType = 3000;

        /// <summary>
        /// Server error code that IsException matches in Decrypt's catch; on it the cached password
        /// of the encryption set is cleared and the user is told the entered password does not
        /// exist.
        /// </summary>
        private const int CryptNoPasswordErrorCode = 2004;

        /// <summary>
        /// Returns the path of a readable local copy of the document, or null when the user cancels
        /// the password dialog or decryption fails; failures inside the encrypted branch are logged
        /// or shown in a message box instead of being thrown. Missing arguments or a missing ix
        /// connection throw before anything is downloaded.
        /// </summary>
        public static string Decrypt(this FWDocument document, IBusinessLayer businessLayer)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            if (businessLayer == null)
            {
                throw new ArgumentNullException("businessLayer");
            }
            if (businessLayer.DataBase?.IXConnection == null)
            {
                throw new ArgumentException(
                    "Decrypting given archive document failed. Reference to ix connection is not available.");
            }
            string decryptedFile = null;
            try
            {
                int encryptionSetNumber = document.Core.details.encryptionSet;
                // Set number 0 takes the plain download branch at the end; any other number goes
                // through the cached-password check or the dialog.
                if (encryptionSetNumber != 0)
                {
                    FWConnection ixConnection = businessLayer.DataBase.IXConnection;
                    try
                    {
                        document.Download();
                        // This throw is caught by the catch below, so the caller gets null plus a
                        // logged error and a message box, not an exception.
                        if (string.IsNullOrEmpty(document.LocalFile) || !File.Exists(document.LocalFile))
                        {
                            throw new ArgumentException("Decrypting given archive document failed. No document file exists.");
                        }
                        // The downloaded file is used as is only when the session already holds a
                        // password for this set and the file does not end in .etf, checked
                        // case-insensitively; otherwise the user is prompted.
                        if (!string.IsNullOrEmpty(ixConnection.Session.EncrPasswords[encryptionSetNumber.ToString()]) &&
                            !document.LocalFile.EndsWith(".etf", true, CultureInfo.InvariantCulture))
                        {
                            decryptedFile = document.LocalFile;
                        }
                        else
                        {
                            string passwordForAKeyCycleMsg = string.Format(
                                Messages.PleaseEnterPasswordForAKeyCycleForDecryptionOfEncryptedDocument,
                                document.Name, encryptionSetNumber.ToString());
                            var window = new EncryptionDocumentWindow(ixConnection, Messages.EncryptedDocument,
                                Messages.EncryptedDocument_Caption, passwordForAKeyCycleMsg, encryptionSetNumber)
                            {
                                BusinessLayer = businessLayer
                            };
                            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);
                            // The dialog is registered with the window state manager only when
                            // that manager exists and is initialized.
                            if (businessLayer != null && businessLayer.WindowStateManager != null && businessLayer.WindowStateManager.IsInitialized)
                            {
                                businessLayer.WindowStateManager.Register(window);
                            }
                            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);
                            window.ShowDialog();
                            // Only an explicit true continues; a null or false result leaves
                            // decryptedFile null.
                            bool successful = window.DialogResult.HasValue && window.DialogResult.Value;
                            if (successful)
                            {
                                string stringEncryptionSetNumber = Convert.ToString(encryptionSetNumber);
                                // The chained assignment caches the entered password in the
                                // session under the set number and also keeps it for encryption,
                                // so later calls for this set skip the dialog unless the file
                                // still ends in .etf.
                                string plainPassword =
                                    ixConnection.Session.EncrPasswords[stringEncryptionSetNumber] = window.Password;
                                string encryptedPassword = ixConnection.EncryptPassword(plainPassword);
                                // The password is sent to the server in the form returned by the
                                // connection's EncryptPassword, before the document is fetched
                                // again.
                                ixConnection.Ix.provideCryptPassword(
                                    stringEncryptionSetNumber, encryptedPassword);
                                // The document is reloaded by id and downloaded again after the
                                // server has the password; the reloaded instance is also the one
                                // refreshed in the finally block.
                                document = ixConnection.Content.GetDocument(document.Id);
                                document.Download();
                                decryptedFile = document.LocalFile;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ixConnection.IsException(ex, CryptNoPasswordErrorCode))
                        {
                            string stringEncryptionSetNumber =
                                Convert.ToString(encryptionSetNumber);
                            // Clearing the cached password makes the next call for this set prompt
                            // again instead of reusing the rejected value.
                            ixConnection.Session.EncrPasswords[stringEncryptionSetNumber] = null;
                            CustomMessageBoxWindow.Show(
                                Messages.InfoMessage_Title,
                                Messages.DecryptionFailed,
                                Messages.EnteredPasswordForDecryptionDoesNotExists);
                        }
                        else
                        {
                            string exDescription =
                                string.Format("Decrypting of document {0} failed.", document.Name);
                            typeof(FWSordExtension).LogError(exDescription, ex);
                            CustomMessageBoxWindow.Show(
                                Messages.InfoMessage_Title,
                                Messages.DecryptionFailed,
                                ex.Message);
                        }
                    }
                }
                else
                {
                    // Exceptions from this plain download are not caught here; they propagate
                    // after the finally block has run.
                    document.Download();
                    decryptedFile = document.LocalFile;
                }
            }
            finally
            {
                // Runs on every path, including exceptions, and refreshes whichever document
                // instance is current, which after a successful prompt is the reloaded one.
                document?.Refresh();
            }
            return decryptedFile;
        }

        /// <summary>
        /// Returns a negative, zero or positive order for two entries by the named column. Names
        /// match case-insensitively, an unknown name yields 0, and any exception, such as one from
        /// a null entry, is swallowed and also yields 0.
        /// </summary>
        public static int CompareTo(this FWSord xArchiveEntry, FWSord yArchiveEntry, string objectPropertyToCompare)
        {
            // Both values start empty, so an index field that one entry lacks compares as an empty
            // string.
            string xValue = string.Empty;
            string yValue = string.Empty;
            int orderResult = 0;
            try
            {
                if (string.Equals(objectPropertyToCompare, "Name", StringComparison.OrdinalIgnoreCase))
                {
                    xValue = xArchiveEntry.Name;
                    yValue = yArchiveEntry.Name;
                    orderResult = StringExtensions.CompareStrings(xValue, yValue);
                }
                else if (string.Equals(objectPropertyToCompare, "XDate", StringComparison.OrdinalIgnoreCase))
                {
                    // Dates compare chronologically; every other column goes through
                    // CompareStrings on a string value.
                    DateTime xValueDateTime = xArchiveEntry.XDate;
                    orderResult = xValueDateTime.CompareTo(yArchiveEntry.XDate);
                }
                else if (string.Equals(objectPropertyToCompare, "IDate", StringComparison.OrdinalIgnoreCase))
                {
                    DateTime xValueDateTime = xArchiveEntry.IDate;
                    orderResult = xValueDateTime.CompareTo(yArchiveEntry.IDate);
                }
                else if (string.Equals(objectPropertyToCompare, "LockName", StringComparison.OrdinalIgnoreCase))
                {
                    xValue = xArchiveEntry.LockName;
                    yValue = yArchiveEntry.LockName;
                    orderResult = StringExtensions.CompareStrings(xValue, yValue);
                }
                else if (string.Equals(objectPropertyToCompare, "ArcPathString", StringComparison.OrdinalIgnoreCase))
                {
                    xValue = xArchiveEntry.ArcPathString;
                    yValue = yArchiveEntry.ArcPathString;
                    orderResult = StringExtensions.CompareStrings(xValue, yValue);
                }
                else if (string.Equals(objectPropertyToCompare, "OwnerName", StringComparison.OrdinalIgnoreCase))
                {
                    xValue = xArchiveEntry.OwnerName;
                    yValue = yArchiveEntry.OwnerName;
                    orderResult = StringExtensions.CompareStrings(xValue, yValue);
                }
                else if (string.Equals(objectPropertyToCompare, "Core.maskName", StringComparison.OrdinalIgnoreCase))
                {
                    xValue = xArchiveEntry.Core.maskName;
                    yValue = yArchiveEntry.Core.maskName;
                    orderResult = StringExtensions.CompareStrings(xValue, yValue);
                }
                else if (string.Equals(objectPropertyToCompare, "Type", StringComparison.OrdinalIgnoreCase))
                {
                    // Type and the boolean columns below compare their ToString texts through
                    // CompareStrings, not their underlying values.
                    xValue = xArchiveEntry.Type.ToString();
                    yValue = yArchiveEntry.Type.ToString();
                    orderResult = StringExtensions.CompareStrings(xValue, yValue);
                }
                else if (string.Equals(objectPropertyToCompare, "Core.deleted", StringComparison.OrdinalIgnoreCase))
                {
                    xValue = xArchiveEntry.Core.deleted.ToString();
                    yValue = yArchiveEntry.Core.deleted.ToString();
                    orderResult = StringExtensions.CompareStrings(xValue, yValue);
                }
                else if (string.Equals(objectPropertyToCompare, "LockId", StringComparison.OrdinalIgnoreCase))
                {
                    // Sorts by whether the entry is locked (LockId other than -1), not by who
                    // holds the lock, so all locked entries compare equal to each other.
                    bool xLockState = xArchiveEntry.LockId != -1;
                    bool yLockState = yArchiveEntry.LockId != -1;
                    xValue = xLockState.ToString();
                    yValue = yLockState.ToString();
                    orderResult = StringExtensions.CompareStrings(xValue, yValue);
                }
                else if (string.Equals(objectPropertyToCompare, "IsLinked", StringComparison.OrdinalIgnoreCase))
                {
                    xValue = xArchiveEntry.IsLinked.ToString();
                    yValue = yArchiveEntry.IsLinked.ToString();
                    orderResult = StringExtensions.CompareStrings(xValue, yValue);
                }
#pragma warning disable 618
                else if (objectPropertyToCompare != null && objectPropertyToCompare.StartsWith("#"))
                {
                    string sordKeyName = objectPropertyToCompare.Substring(1);
                    bool xObjectHasKeys =
                        xArchiveEntry.ObjKeys != null && xArchiveEntry.ObjKeys.Items != null;
                    bool yObjectHasKeys =
                        yArchiveEntry.ObjKeys != null && yArchiveEntry.ObjKeys.Items != null;
                    // If either entry has no key list, the result stays 0 and the two entries sort
                    // as equal.
                    if (xObjectHasKeys && yObjectHasKeys)
                    {
                        int keyId;
                        if (!int.TryParse(sordKeyName, out keyId))
                        {
                            keyId = -1;
                        }

                        // Only the first matching key of each entry is used, and its values are
                        // joined by GetValueAsString.
                        foreach (ObjKey objectKey in xArchiveEntry.ObjKeys.Items)
                        {
                            if (keyId == objectKey.id || sordKeyName.Equals(objectKey.name))
                            {
                                xValue = ObjKeyExtensions.GetValueAsString(objectKey);
                                break;
                            }
                        }
                        foreach (ObjKey objectKey in yArchiveEntry.ObjKeys.Items)
                        {
                            if (keyId == objectKey.id || sordKeyName.Equals(objectKey.name))
                            {
                                yValue = ObjKeyExtensions.GetValueAsString(objectKey);
                                break;
                            }
                        }
                        orderResult = StringExtensions.CompareStrings(xValue, yValue);
                    }
                }
                else if (objectPropertyToCompare != null && objectPropertyToCompare.StartsWith("!"))
                {
                    int priorityFieldIndex;
                    if (!int.TryParse(objectPropertyToCompare.Substring(1), out priorityFieldIndex))
                    {
                        return orderResult;
                    }
                    // Null results for hidden or missing fields are passed straight on to
                    // CompareStrings.
                    xValue = GetPriorityFieldContent(xArchiveEntry, priorityFieldIndex);
                    yValue = GetPriorityFieldContent(yArchiveEntry, priorityFieldIndex);
                    orderResult = StringExtensions.CompareStrings(xValue, yValue);
                }
            }
            catch
            {
                orderResult = 0;
            }
            return orderResult;
        }

        /// <summary>
        /// Writes the document's current version records back to the server and returns a freshly
        /// loaded instance. When the document, its Versions or its Conn is null, or the check-in
        /// fails, the passed instance is returned; a failure is also logged and shown to the user.
        /// </summary>
        public static FWDocument CheckInDocVersionChanges(this FWDocument document)
        {
            bool paramNotNull = document != null;
            bool paramSordZNotNull = document != null && document.Versions != null;
            bool paramConnNotNull = document != null && document.Conn != null;
            FWDocument documentOutput = document;
            if (paramNotNull && paramSordZNotNull && paramConnNotNull)
            {
                try
                {
                    var docVersions = new List<DocVersion>();
                    // Only the underlying DocVersion records are sent, in the order Versions
                    // yields them.
                    foreach (FWDocVersion docVersion in document.Versions)
                    {
                        docVersions.Add(docVersion.Core);
                    }

                    var sordZ = new SordZ {bset = (1L << 44)};
                    var ixDocument = new Document
                    {
                        objId = document.Guid,
                        docs = docVersions.ToArray()
                    };
                    // The result of the check-in is not read; the document is loaded again by Guid
                    // so the caller works with what the server now returns.
                    document.Conn.Ix.checkinDocEnd(document.Core, sordZ, ixDocument, LockC.NO);
                    documentOutput = document.Conn.Content.GetDocument(document.Guid);
                }
                catch (Exception ex)
                {
                    string exDescription =
                        string.Format("Checkin of document versions changes of document {0} failed.", document.Name);
                    typeof(FWSordExtension).LogError(exDescription, ex);
                    string msg = string.Format(Messages.SavingDocVersionsChangesFailedBecauseOfFollowingFailure,
                        document.Name, ex.Message);
                    CustomMessageBoxWindow.Show(Messages.InfoMessage_Title,
                        Messages.SavingDocVersionsChangesFailed, msg);
                }
            }
            return documentOutput;
        }

        /// <summary>
        /// Builds a preview request for the document's current version, starting at page 1. Options
        /// decide whether annotations are rendered, whether they are rendered alone, and whether
        /// their metadata is included.
        /// </summary>
        public static PreviewImageInfo CreatePreviewImageInfo(this FWDocument document, PreviewImageOptions options = PreviewImageOptions.OnlyDocument)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            bool renderAnnotations = false;
            bool renderAnnotationsOnly = false;
            bool renderAnnotationsData = false;
            // OnlyDocument (the default) and any unlisted value leave all three flags false. For
            // example, OnlyAnnotationsWithMetadata sets all three, while BothWithMetadata sets
            // rendering and metadata but not annotations-only.
            switch (options)
            {
                case PreviewImageOptions.Both:
                    renderAnnotations = true;
                    break;
                case PreviewImageOptions.OnlyAnnotations:
                    renderAnnotations = true;
                    renderAnnotationsOnly = true;
                    break;
                case PreviewImageOptions.BothWithMetadata:
                    renderAnnotations = true;
                    renderAnnotationsData = true;
                    break;
                case PreviewImageOptions.OnlyAnnotationsWithMetadata:
                    renderAnnotations = true;
                    renderAnnotationsOnly = true;
                    renderAnnotationsData = true;
                    break;
            }
            // Without a current version no request is built, so null is returned.
            if (document.Version == null)
            {
                return null;
            }
            // Ids are formatted with the invariant culture so the request text does not depend on
            // the user's regional settings.
            string id = document.Id.ToString(CultureInfo.InvariantCulture);
            string versionId = document.Version.Id.ToString(CultureInfo.InvariantCulture);

            var previewInfo = new PreviewImageInfo {objectId = id, documentId = versionId, startPage = 1};
            previewInfo.endPage = -1;

            previewInfo.previewSize = 0x10000;
            previewInfo.processDocument = false;
            previewInfo.renderAnnotations = renderAnnotations;
            previewInfo.renderAnnotationsData = renderAnnotationsData;
            previewInfo.renderAnnotationsOnly = renderAnnotationsOnly;
            return previewInfo;
        }

        /// <summary>
        /// Returns the formatted value of the index field with the given id, or null when its mask
        /// line is hidden or the entry has no such key; sord.ObjKeys must not be null.
        /// </summary>
        public static string GetObjKeyContent([NotNull] this FWSord sord, int objKeyId)
        {
            if (sord == null)
            {
                throw new ArgumentNullException("sord");
            }
            FWConnection ixConnection = sord.Conn;
            // A missing connection, master data or mask list gives null here, and the value is
            // then formatted as text.
            FWDocMask sordDocMask = ixConnection?.MasterData?.DocMasks?[sord.MaskId];
            DocMaskLine maskLine = null;
            if (sordDocMask != null)
            {
                foreach (DocMaskLine line in sordDocMask.Core.lines)
                {
                    if (line != null && line.id == objKeyId)
                    {
                        maskLine = line;
                        break;
                    }
                }
            }
            // Hidden fields yield null even when the entry holds a value.
            if (maskLine != null && maskLine.hidden)
            {
                return null;
            }
            foreach (ObjKey objKey in sord.ObjKeys.Items)
            {
                if (objKey.id == objKeyId)
                {
                    // The mask line's data type decides the formatting; for example, a line whose
                    // type equals the date type in ObjKeyExtensions gets culture date formatting.
                    // Without a line the value is treated as text.
                    if (maskLine != null)
                    {
                        return objKey.FormatValue(maskLine.type);
                    }
                    return objKey.FormatValue(TextDataType);
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup as the id overload, but it matches the mask line by its key and the object
        /// key by its name, both with case-sensitive ordinal string equality.
        /// </summary>
        public static string GetObjKeyContent([NotNull] this FWSord sord, string key)
        {
            if (sord == null)
            {
                throw new ArgumentNullException("sord");
            }

            FWConnection ixConnection = sord.Conn;
            FWDocMask sordDocMask = ixConnection?.MasterData?.DocMasks?[sord.MaskId];
            DocMaskLine maskLine = null;
            if (sordDocMask != null)
            {
                foreach (DocMaskLine line in sordDocMask.Core.lines)
                {
                    if (line != null && line.key == key)
                    {
                        maskLine = line;
                        break;
                    }
                }
            }
            if (maskLine != null && maskLine.hidden)
            {
                return null;
            }
            foreach (ObjKey objKey in sord.ObjKeys.Items)
            {
                if (objKey.name == key)
                {
                    if (maskLine != null)
                    {
                        return objKey.FormatValue(maskLine.type);
                    }
                    return objKey.FormatValue(TextDataType);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the formatted value of the priorityFieldIndex-th important mask line, counting
        /// from zero and only over lines marked important. It returns null when the mask is
        /// unknown, the index is out of range, the line is hidden or the entry has no key for that
        /// line.
        /// </summary>
        public static string GetPriorityFieldContent([NotNull] this FWSord sord, int priorityFieldIndex)
        {
            if (sord == null)
            {
                throw new ArgumentNullException("sord");
            }
            FWConnection ixConnection = sord.Conn;
            FWDocMask sordDocMask = ixConnection?.MasterData?.DocMasks?[sord.MaskId];
            if (sordDocMask?.Core?.lines == null)
            {
                return null;
            }
            // ReSharper disable HeapView.ObjectAllocation
            // ReSharper disable PossibleNullReferenceException
            int maskLineIndex = -1;
            DocMaskLine maskLine = null;
            if (sordDocMask?.Core?.lines != null)
            {
                foreach (DocMaskLine line in sordDocMask.Core.lines)
                {
                    if (line != null && line.important)
                    {
                        // Example: for lines [A important, B not, C important], index 0 selects A
                        // and index 1 selects C; B is never counted.
                        maskLineIndex++;
                        if (maskLineIndex == priorityFieldIndex)
                        {
                            maskLine = line;
                            break;
                        }
                    }
                }

                if (maskLine != null)
                {
                    if (maskLine.hidden)
                    {
                        return null;
                    }
                    // Values are read from the raw Core.objKeys array, matched by the mask line
                    // id, and always formatted with the line's type.
                    foreach (ObjKey objKey in sord.Core.objKeys)
                    {
                        if (objKey.id == maskLine.id)
                        {
                            return objKey.FormatValue(maskLine.type);
                        }
                    }
                }
            }
            // ReSharper restore PossibleNullReferenceException
            // ReSharper restore HeapView.ObjectAllocation
            return null;
        }
    }
}
