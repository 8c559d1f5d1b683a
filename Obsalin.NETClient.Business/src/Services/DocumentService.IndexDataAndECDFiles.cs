/*
 * Transfers archive index data into Word form fields, checks whether a file is already archived,
 * builds reference paths for an archive entry, and writes and reads ECD link files. Both
 * UpdateDocumentFromIndexData overloads run only when the TransferIndexDataOfArchiveToDocument
 * option is on. They read values through GetIndexDataFromSord, which turns date fields into short
 * date strings by mask line type. They then write those values through
 * TransferIndexDataToWordDocument on a thread-pool task while a progress window is shown on the
 * calling thread. CreateECDFileFor(FWSord) gathers archive and profile names and hands an ECDFile
 * to the overload that writes the line-based link file. LoadECDLinksFromDataObject picks .ecd
 * entries out of Explorer or Outlook drag data, and GetArchiveReferencedByECDFile maps a link to a
 * server by profile name first and by URL second.
 */
using Obsalin.NETClient.Common;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Helpers.Office;
using Obsalin.NETClient.Common.Helpers.Outlook;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.MasterData;
using Obsalin.NETClient.Common.IndexServerFW.Utils;
using Obsalin.NETClient.Common.Interfaces;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Utils;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.StaticData;
using EloixClient.IndexServer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using CultureInfo = System.Globalization.CultureInfo;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace Obsalin.NETClient.Business.Services
{
    public partial class DocumentService : System.Windows.DependencyObject, Common.Interfaces.Business.Services.IDocumentService, System.IDisposable
    {
        /// <summary>
        /// Update document properties with its index data.
        /// </summary>
        /// <param name="fileName">Filename of ms office document for updating metadata properties</param>
        /// <param name="sord">Index data to transfer to document file.</param>
        /// <returns></returns>
        public List<ValidationResult> UpdateDocumentFromIndexData(string fileName, FWDocument sord)
        {
            // Returned empty when the file is not a Word file, the option is off, or a step fails;
            // failures inside the try are logged, not rethrown.
            List<ValidationResult> validationResults = new List<ValidationResult>();

            // These flags are computed before the argument checks so the debug log below records
            // the state even when an exception follows.
            bool fileExists = !string.IsNullOrEmpty(fileName) && File.Exists(fileName);
            bool ixConnectionAvailable = (DataBase != null && DataBase.IXConnection != null);
            bool sordAvailable = (sord != null);

            this.LogDebug(" Transferring index data to document file...");
            this.LogDebug(" Is ix connection available: " + ixConnectionAvailable);
            this.LogDebug(" Exists file: " + fileExists);
            this.LogDebug(" Is sord available: " + sordAvailable);

            // An empty fileName passes this null check but fails the fileExists test below and
            // surfaces as InvalidOperationException instead.
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            if (sord == null)
                throw new ArgumentNullException("sord");

            // These throws sit outside the try block, so they reach the caller instead of being
            // logged and swallowed.
            if (!ixConnectionAvailable)
                throw new InvalidOperationException("Transferring index data to document file failed. Reference to ixconnection in/or database layer is null.");
            if (!fileExists)
                throw new InvalidOperationException("Transferring index data to document file failed. Document file does not exist or could not be found.");

            try
            {
                //Check if the document is supported by ms office word
                OfficeApplication supportedApplication = OfficeApplicationMembershipFileValidator.FileCanBeOpenedBy(fileName);
                // Only files that FileCanBeOpenedBy attributes to Word are handled; Excel,
                // PowerPoint or unknown files return an empty list without the file being touched.
                if (supportedApplication != OfficeApplication.Word)
                    return validationResults;

                bool basicOptionsServiceAvailable = (BusinessLayer != null && BusinessLayer.OptionsServices != null && BusinessLayer.OptionsServices.IsInitialized);
                // The option value is cast to bool, with false as the default; an options service
                // that is missing or not initialized also turns the transfer off.
                bool optionTransferIndexDataOfArchiveToDocumentEnabled = basicOptionsServiceAvailable && (bool)BusinessLayer.OptionsServices.OptionValue.GetValue(ObsalinOptions.TransferIndexDataOfArchiveToDocument, false);

                //Check if this is configured
                if (optionTransferIndexDataOfArchiveToDocumentEnabled)
                {
                    // Created before the task starts because the task's finally block closes it
                    // through CloseWindowAt.
                    ProgressWindow progressWindow = null;
                    //The window must be created in gui thread
                    progressWindow = WindowHelper.CreateProgressWindow(Messages.WordFormFields_TransferringDataToDoc);

                    //Evaluate close time for the dialog for beeing at least for the minimum time open
                    var closeTime = DateTime.Now + MIN_DIALOG_OPEN_TIME;

                    // Word automation runs on a thread-pool thread so the progress dialog can be
                    // shown modally on this thread; the task closes the window when it ends, and
                    // Result then waits for the task's value.
                    Task<List<ValidationResult>> indexDataTransferringTask = Task.Run(() =>
                    {

                        List<ValidationResult> result = new List<ValidationResult>();

                        // Declared outside the try so the finally blocks can quit Word and release
                        // both COM objects even when opening fails.
                        Word.Application ms_word_App = null;
                        Word.Document wordDocument = null;
                        try
                        {

                            //Get sord index data to transfer
                            Dictionary<string, string> indexData = GetIndexDataFromSord(sord);
                            // With no index values there is nothing to write, so Word is never
                            // started; the finally blocks still run and close the progress window.
                            if (indexData.IsNullOrEmpty())
                                return result;

                            //Create Word Instance
                            ms_word_App = new Word.Application();

                            //Open word document
                            wordDocument = TryOpenWordDocument(ms_word_App, fileName, Messages.DocumentEncrypted_TransferIndexData_Title, Messages.DocumentEncrypted_TransferIndexData_Message, false);
                            // A null document means it could not be opened; the task then returns
                            // the empty result without saving anything.
                            if (wordDocument != null)
                            {
                                // TransferIndexDataToWordDocument already saves; this Save and
                                // Close persist and release the document before Word is quit in
                                // the finally block.
                                result = TransferIndexDataToWordDocument(wordDocument, indexData, sord.MaskId);
                                wordDocument.Save();
                                wordDocument.Close();
                            }
                            else
                            {
                                this.LogInfo("Was not able to open word document for transferring index data into document.");
                            }

                            return result;
                        }
                        catch (Exception ex)
                        {
                            // After logging, control falls through to the final return, which
                            // yields the list as last assigned: the empty start list, or the
                            // transfer results if Save or Close threw.
                            this.LogError(string.Format("Transferring index data to word document '{0}' failed.", fileName), ex);
                        }
                        finally
                        {
                            try
                            {
                                #region Closing Operation ver 1
                                // The document reference is released before Quit(false), which
                                // ends Word without saving changes again.
                                if (wordDocument != null)
                                {
                                    Marshal.ReleaseComObject(wordDocument);
                                }
                                if (ms_word_App != null)
                                {
                                    ms_word_App.Quit(false);
                                }

                                //Check if document is still in use
                                for (int i = 0; IsDocumentInUse(fileName) && i < 15; i++)
                                {
                                    // Waits at most 15 × 200 ms = 3 seconds for the file to be
                                    // released after Word quits, stopping as soon as
                                    // IsDocumentInUse reports false.
                                    System.Threading.Tasks.Task.Delay(200).Wait();
                                }

                                #endregion
                                
                            }
                            catch (System.Runtime.InteropServices.COMException ex)
                            {
                                // Only COMException is caught here; other exceptions from this
                                // cleanup leave the task and reach the outer catch through Result.
                                this.LogError("While updating property values of a word document an error has occured.", ex);
                            }
                            finally
                            {
                                // Runs on each path out of the task, including the early return
                                // for empty index data, so the dialog shown below is closed.
                                WindowHelper.CloseWindowAt(progressWindow, closeTime);

                                if (ms_word_App != null)
                                {
                                    // The application object is released last, after Quit in the
                                    // block above has ended Word.
                                    Marshal.ReleaseComObject(ms_word_App);
                                }
                            }
                        }

                        // Reached only after the catch above; the success path returns from inside
                        // the try.
                        return result;
                    });

                    // Shown after the task has started, so the transfer runs while the dialog is
                    // open.
                    WindowHelper.ShowWindowDialog(progressWindow);
                    // An exception leaving the task arrives here wrapped in an AggregateException
                    // and is logged by the outer catch, leaving validationResults empty.
                    validationResults = indexDataTransferringTask.Result;

                }

            }
            catch (Exception ex)
            {
                // Logs any failure from file type detection, option lookup or the background task.
                this.LogError("Transferring index data to file failed.", ex);
            }

            return validationResults;
        }


        /// <summary>
        /// Update document properties with its index data.
        /// </summary>
        /// <param name="officeDocumentCore">Loaded ms office document for updating metadata properties</param>
        /// <param name="sord">Index data to transfer to document file.</param>
        /// <param name="showIndexDataTransferringDialog">Flag wether dialog should be shown while transferring, or not.</param>
        /// <returns></returns>
        public List<ValidationResult> UpdateDocumentFromIndexData(object officeDocumentCore, FWDocument sord, bool showIndexDataTransferringDialog = true)
        {
            // Works on an Office object the caller has already opened; nothing is opened, closed
            // or released here, and the only save is the one inside
            // TransferIndexDataToWordDocument.
            List<ValidationResult> validationResults = new List<ValidationResult>();

            bool ixConnectionAvailable = (DataBase != null && DataBase.IXConnection != null);
            bool sordAvailable = (sord != null);
            // These three type checks decide acceptance; Excel workbooks and PowerPoint
            // presentations pass validation but then return an empty list inside the try.
            bool wordDocumentLoaded = (officeDocumentCore is Word.Document);
            bool excelWorkbookLoaded = (officeDocumentCore is Excel.Workbook);
            bool powerpointDocumentLoaded = (officeDocumentCore is PowerPoint.Presentation);
            bool officeDocumentLoaded = wordDocumentLoaded || excelWorkbookLoaded || powerpointDocumentLoaded;

            this.LogDebug(" Transferring index data to office document...");
            this.LogDebug(" Is ix connection available: " + ixConnectionAvailable);
            this.LogDebug(" Exists office document: " + officeDocumentLoaded);
            this.LogDebug(" Is sord available: " + sordAvailable);

            // Unlike the file overload, a null officeDocumentCore does not raise
            // ArgumentNullException; it fails the officeDocumentLoaded check and raises
            // InvalidOperationException.
            if (sord == null)
                throw new ArgumentNullException("sord");

            if (!ixConnectionAvailable)
                throw new InvalidOperationException("Transferring index data to office document failed. Reference to ix connection in/or database layer is null.");
            if(!officeDocumentLoaded)
                throw new InvalidOperationException("Transferring index data to office document failed. Given office document is not a valid word document, excel workbook or powerpoint presentation.");

            try
            {
                //At the moment only word documents are supported updating its metadata properties corresponding to index data
                if (!wordDocumentLoaded)
                    return validationResults;

                bool basicOptionsServiceAvailable = (BusinessLayer != null && BusinessLayer.OptionsServices != null && BusinessLayer.OptionsServices.IsInitialized);
                bool optionTransferIndexDataOfArchiveToDocumentEnabled = basicOptionsServiceAvailable && (bool) BusinessLayer.OptionsServices.OptionValue.GetValue(ObsalinOptions.TransferIndexDataOfArchiveToDocument, false);

                //Check if this is configured
                if (optionTransferIndexDataOfArchiveToDocumentEnabled)
                {
                    // Index data is read on the calling thread before the window is created, so
                    // empty index data returns without any dialog.
                    var indexData = GetIndexDataFromSord(sord);
                    if (indexData.IsNullOrEmpty())
                        return validationResults;


                    ProgressWindow progressWindow = null;
                    //The window must be created in gui thread
                    progressWindow = WindowHelper.CreateProgressWindow(Messages.WordFormFields_TransferringDataToDoc);

                    //Evaluate close time for the dialog for beeing at least for the minimum time open
                    var closeTime = DateTime.Now + MIN_DIALOG_OPEN_TIME;
                    // The caller's Word document is used from a thread-pool thread here and is
                    // neither closed nor released afterwards.
                    Task<List<ValidationResult>> indexDataTransferringTask = Task.Run(()=>
                    {
                        // Starts as null, so when TransferIndexDataToWordDocument throws, this
                        // overload returns null instead of an empty list.
                        List<ValidationResult> result = null;

                        try
                        {
                            result = TransferIndexDataToWordDocument(officeDocumentCore as Word.Document, indexData, sord.MaskId);
                        }
                        catch (Exception ex)
                        {
                            this.LogError("Transferring index data to word document failed.", ex);
                        }
                        finally
                        {
                            // The window is closed here whether or not it was ever shown.
                            WindowHelper.CloseWindowAt(progressWindow, closeTime);
                        }

                        return result;
                    });

                    // With the flag false the window is created and closed but never displayed,
                    // and Result below blocks the calling thread until the transfer finishes.
                    if (showIndexDataTransferringDialog)
                    {
                        WindowHelper.ShowWindowDialog(progressWindow);
                    }

                    validationResults = indexDataTransferringTask.Result;
                    
                }
            }
            catch (Exception ex)
            {
                this.LogError("Transferring index data to office document failed.", ex);
            }

            return validationResults;
        }

        /// <summary>
        /// Loads the index data of a specific sord into a dictionary.
        /// </summary>
        /// <param name="sord">Sord for reading index data</param>
        /// <returns></returns>
        protected virtual Dictionary<string, string> GetIndexDataFromSord(FWDocument sord)
        {
            // docMask stays null when the mask id is not in the cached master data; the values are
            // then stored without date conversion.
            FWDocMask docMask = null;
            sord.Conn.MasterData.DocMasks.TryGetValue(sord.MaskId, out docMask);

            Dictionary<string, string> indexData = new Dictionary<string, string>();

            // Each ObjKey name becomes a dictionary key, and DataToString supplies its value as
            // text.
            foreach (ObjKey datum in sord.ObjKeys.Items)
            {
                string key = datum.name;
                string value = Common.Helpers.Archive.ObjKeyHelper.DataToString(datum);

                // Empty values and sords without a known mask skip conversion and are stored as
                // they are.
                if (docMask != null && !string.IsNullOrEmpty(value))
                {
                    // Each mask line is scanned for every key; only the type of a line whose key
                    // equals the ObjKey name decides the conversion.
                    foreach (DocMaskLine docMaskLine in docMask.Core.lines)
                    {
                        if(docMaskLine.key == key)
                        {
                            //ISO Date
                            if (docMaskLine.type == 3004)
                            {
                                DateTime dateTimeValue;
                                try
                                {
                                    // The converted date is formatted with the current culture's
                                    // short date pattern, so the text written to Word depends on
                                    // the machine's locale.
                                    dateTimeValue = IXConnection.StaticIsoToDate(value, true);
                                    //Parse to short date string
                                    value = dateTimeValue.ToShortDateString();
                                }
                                catch 
                                {
                                    // A value that fails to convert is stored as null, not as raw
                                    // text, so the matching form field is later set to null.
                                    value = null;
                                }
                            }
                            else if(docMaskLine.type == 3001)
                            {
                                //Date
                                try
                                {
                                    // DateTime.Parse uses the current culture, so the same stored
                                    // text can parse differently or fail under another locale.
                                    value = DateTime.Parse(value).ToShortDateString();
                                }
                                catch
                                {
                                    value = null;
                                }
                            }
                        }
                    }
                }

                // Indexer assignment, so a repeated ObjKey name overwrites the earlier value
                // instead of throwing as Add would.
                indexData[key] = value;
            }

            return indexData;
        }

        /// <summary>
        /// Transfers the given dictionary of sord index data values to a word document.
        /// </summary>
        /// <param name="wordDocument"></param>
        /// <param name="indexData"></param>
        /// <param name="docMaskId">Mask of data to transfer</param>
        /// <returns>Returns validation results.</returns>
        protected virtual List<ValidationResult> TransferIndexDataToWordDocument(Word.Document wordDocument, Dictionary<string, string> indexData, int docMaskId)
        {
            // Holds one entry per form field whose set call threw; an empty list means each
            // changed field was written or nothing needed writing.
            List<ValidationResult> validationResults = new List<ValidationResult>();

            if (wordDocument != null && !indexData.IsNullOrEmpty())
            {
                // The document is activated before its form fields are read and written through
                // WordFormFieldManager.
                wordDocument.Activate();
                //Load form fields metadata
                WordFormFieldManager formFieldManager = new WordFormFieldManager();
                // Fields are looked up by index data key, so only keys that equal a form field key
                // are transferred; other index entries are ignored.
                var formFields = formFieldManager.GetFormFieldsAsDictionary(wordDocument);

                foreach (string fieldKey in indexData.Keys)
                {
                    OfficeFormField formField = null;

                    // TryGetValue leaves formField null for keys without a matching field, and the
                    // check below then skips them.
                    formFields.TryGetValue(fieldKey, out formField);

                    //Try to set property if corresponding field with changed index data was found
                    if (formField != null && !string.Equals(formField.Value.Trim(), indexData[fieldKey], StringComparison.CurrentCulture))
                    {
                        try
                        {
                            // Reached only when the trimmed field text differs from the index
                            // value under current-culture comparison; a field holding "Smith " and
                            // the value "Smith" compare equal and are skipped.
                            formFieldManager.SetValueOfFormField(wordDocument, 
                                                                formField, 
                                                                indexData[fieldKey]);
                        }
                        catch(Exception ex)
                        {
                            // A failing field is logged and recorded, and the loop carries on with
                            // the remaining keys.
                            this.LogError(string.Format("An error occured while setting value of indexfield with key {0}: ", fieldKey), ex);
                            
                            //Load readable index data name from DocMask
                            var readableValueKey = BusinessLayer.ArchiveServices.GetCorrespondingIndexLineName(docMaskId, formField.Name);

                            // The result holds the mask's readable line name, the value that could
                            // not be set and the exception message.
                            validationResults.Add(new ValidationResult(readableValueKey, indexData[fieldKey], ex.Message));
                        }
                    }
                }

                // Saves even when no field changed or some set calls failed.
                wordDocument.Save();
            }

            return validationResults;
        }


        /// <summary>
        /// Looks up an archive entry by the file's MD5 string and returns its EditInfo, or null
        /// when the lookup yields nothing or fails.
        /// </summary>
        public virtual EditInfo DubletCheck(Common.IndexServerFW.FWConnection ixConnection, string fileName)
        {
            EditInfo editInfo = null;
            bool ixConnectionAvailable = (ixConnection != null);
            bool fileExists = (!string.IsNullOrEmpty(fileName) && File.Exists(fileName));

            this.LogDebug(" Doublet check...");
            this.LogDebug(" Is ix connection available: " + ixConnectionAvailable);
            this.LogDebug(" Exists file of document for doublet check: " + fileExists);
            

            // Thrown outside the try, so a missing connection or file reaches the caller; errors
            // from hashing or the server are only logged.
            if(ixConnection == null)
                throw new ArgumentNullException("ixConnection");
            if(!fileExists)
                throw new InvalidOperationException("Doublet check for specific document failed. Document file does not exists or could not be found.");

            try
            {
                //Get checksum
                MD5 md5 = new MD5(fileName);

                //Create special sord for md5 checksum comparison
                string md5StringRepresentation = Messages.MD5 + md5.ToString();
                SordZ sord = new SordZ(562949953421316L);
                EditInfoZ editInfoZero = new EditInfoZ(0, sord);
                // The Messages.MD5 prefix plus the checksum text serve as the object id, and
                // LockC.NO means the check locks nothing.
                editInfo = ixConnection.Ix.checkoutSord(md5StringRepresentation, editInfoZero, LockC.NO);

                this.LogDebug(" Exists document already in archive: " + (editInfo != null));
            }
            catch (Exception ex)
            {
                // Any exception here leaves editInfo null, the same value returned when no entry
                // exists.
                this.LogError("While dublet check an error has occured.", ex);
            }

            return editInfo;
        }

        /// <summary>
        /// Load references of sord. 
        /// </summary>
        /// <param name="sord">RefPaths are taken from sords.</param>
        /// <returns></returns>
        public virtual List<ElementReference> GetReferencesOf(FWSord sord)
        {
            // Stays empty unless the sord has more than one RefPaths entry; a single-entry sord
            // returns an empty list.
            List<ElementReference> references = new List<ElementReference>();

            //Every sord has at least one reference
            if (sord != null && sord.RefPaths != null && sord.RefPaths.Length > 1)
            {
                try
                {
                    //Each RefPaths' path represents a unique string location in the archive structure pointing to the sord element
                    int lastCreatedReferenceGuid = 0;
                    // The root folder supplies both the leading display segment and the first id
                    // of each IdPath.
                    FWFolder rootFolder = sord.Conn.Content.RootFolder;
                    for (int i = 0; i < sord.RefPaths.Length; i++)
                    {
                        //Load the readable partial path in archive structure (root folder + reference path + current sord name)
                        string displayPartialPath = "/" + rootFolder.Name + sord.RefPaths[i].pathAsString + "/" + sord.Name;
                        // The '¶' separators become slashes; with root "Archive", pathAsString
                        // "¶Sales¶Offers" and name "Quote", the display path becomes
                        // "/Archive/Sales/Offers/Quote".
                        displayPartialPath = displayPartialPath.Replace('¶', '/');

                        //Add root folder id to idpath for creating a column with the actual id path to another sord element corresponding to the partial path
                        IdPath actualIdPath = new IdPath(rootFolder.Id);
                        // An empty or null path means the reference sits directly under the root,
                        // so the id path is just the root id followed by the sord id.
                        bool hasNoReference = (sord.RefPaths[i].path == null || sord.RefPaths[i].path.Length == 0);
                        if (!hasNoReference)
                        {
                            //Append the reference path if available
                            actualIdPath = actualIdPath.Append(sord.RefPaths[i]);
                        }
                    
                        //Then append current sord's id to complete the id path
                        actualIdPath = actualIdPath.Append(sord.Id);

                        //Make the first entry of references being the master or main reference for the actual sord, the others are copies coming from
                        //referencing, moving or copying of elements.
                        ElementReference reference = null;
                        // The counter is zero only on the first pass, so only RefPaths[0] becomes
                        // the master reference and every later entry is built as a copy.
                        if (lastCreatedReferenceGuid == 0)
                        {
                            reference = new ElementReference(sord, true, displayPartialPath, actualIdPath);
                            //Increase id for master reference
                            lastCreatedReferenceGuid++;
                        }
                        else
                        {
                            reference = new ElementReference(sord, false, displayPartialPath, actualIdPath);
                        }
                    

                        //Add reference to collection to return
                        references.Add(reference);
                    }
                }
                catch (Exception ex)
                {
                    // An exception stops the loop; references built before it are still returned.
                    this.LogError(string.Format("While loading references of sord element: {0} an error has occured.", sord.Name), ex);
                }
            }

            return references;
        }


        #region ECD files

        /// <summary>
        /// Creates a new ecd file for an archive entry with specified name, id and guids
        /// and name of desired ecdfile.
        /// </summary>
        /// <param name="sord"></param>
        /// <returns></returns>
        public virtual string CreateECDFileFor(FWSord sord)
        {
            string ecdFileFullName = null;

            bool sordAvailable = (sord != null);
            bool archiveNameFromDatabaseAvailable = (DataBase != null && DataBase.IXConnection != null && DataBase.IXConnection.Content.RootFolder != null && !string.IsNullOrEmpty(DataBase.IXConnection.Content.RootFolder.Name));
            bool ixConnectionFromDatabase = (DataBase != null && DataBase.IXConnection != null);

            this.LogDebug(" Preparing creation of ecd link file...");
            this.LogDebug(" Is database layer available: " + (DataBase != null));
            this.LogDebug(" Is ix connection available: " + ixConnectionFromDatabase);
            this.LogDebug(" Is archive name available: " + archiveNameFromDatabaseAvailable);
            this.LogDebug(" Exists archive entry: " + sordAvailable);
            
            // All four checks throw before any file is written, and only the null sord raises
            // ArgumentNullException.
            if (sord == null)
                throw new ArgumentNullException("sord");

            if (DataBase == null)
                throw new InvalidOperationException("Creating ecd link file failed. Reference to database layer is null:");
            if (!ixConnectionFromDatabase)
                throw new InvalidOperationException("Creating ecd link file failed. Reference to connection to ix server is null in database layer.");
            if (!archiveNameFromDatabaseAvailable)
                throw new InvalidOperationException("Creating ecd link file failed. Name of archive could not be loaded from connection.");


            this.LogDebug(String.Format("Preparing creation of ecd link file for archive entry {0} with guid {1}", sord.Name, sord.Guid));

            //Create ecd file with file name
            string rootFolderArchiveName = DataBase.IXConnection.Content.RootFolder.Name;
            // The profile name comes from the last connected server only when it is connected and
            // its URL contains the root folder's archive name; otherwise an empty profile name is
            // passed.
            string profileName = BusinessLayer.IXServerProvider.LastConnectedIXServer.IsConnected 
                                            && BusinessLayer.IXServerProvider.LastConnectedIXServer.Url.Contains(rootFolderArchiveName) ? 
                                                    BusinessLayer.IXServerProvider.LastConnectedIXServer.ArchiveName : string.Empty;
            // The ECDFile carries the sord's name, id as text, guid, the archive name and the
            // chosen profile name.
            ECDFile ecdFile = new ECDFile(sord.Name, sord.Id.ToString(), sord.Guid, null, rootFolderArchiveName, profileName);
            // Writing is delegated to the ECDFile overload, whose full file path is returned
            // unchanged.
            ecdFileFullName = CreateECDFileFor(ecdFile);
            
            return ecdFileFullName;
        }

        /// <summary>
        /// Creates a new ecd file for an archive entry with specified name, id and guids
        /// and name of desired ecdfile.
        /// </summary>
        /// <param name="ecdFile"></param>
        /// <returns></returns>
        public virtual string CreateECDFileFor(ECDFile ecdFile)
        {
            string ecdFileFullName = null;
            FileStream fileStream = null;
            TextWriter writer = null;

            // When the application temp directory is missing or unset, the system temp path is
            // used instead.
            bool pathToTempFilesExists = (DataBase != null && !string.IsNullOrEmpty(DataBase.ApplicationTempFilesDirectory) && Directory.Exists(DataBase.ApplicationTempFilesDirectory));

            this.LogDebug(" Creating ecd link file...");
            this.LogDebug(" Exists obsalin temporary directory for saving ecd link file temporary: " + pathToTempFilesExists);

            try
            {
                this.LogDebug(String.Format("Creating ecd link file for archive entry with guid {0}", ecdFile.ObjGuid));

                //Filename of ecd file for read back
                string fileName = ValidateFileName(ecdFile.ECDLinkFileName);
                
                //Get temporary directory for saving ecd file temporary
                string tempDirectoryPath = pathToTempFilesExists ? DataBase.ApplicationTempFilesDirectory : System.IO.Path.GetTempPath();

               
                // VerifyDestinationPathForANewFile builds the final path from the directory, the
                // validated link name and the ecd extension; that path is the method's return
                // value.
                ecdFileFullName = VerifyDestinationPathForANewFile(tempDirectoryPath, fileName, Messages.FileExtensions_ecd);

                // FileMode.Create overwrites an existing file at the same path.
                fileStream = new FileStream(ecdFileFullName, FileMode.Create, FileAccess.Write);
                writer = new StreamWriter(fileStream);
                // One field per line, each tagged by its first letter after the header line:
                // archive "Main", guid "{X}" and id 42 give "AMain", "G{X}" and "I42", followed by
                // two fixed lines.
                writer.WriteLine("EP");
                writer.WriteLine("A{0}", ecdFile.ArchiveName);
                writer.WriteLine("G{0}", ecdFile.ObjGuid);
                writer.WriteLine("I{0}", ecdFile.ObjId);
                writer.WriteLine("WTOP");
                writer.WriteLine("T");
                
                // The null-conditional treats a null LinkGuids list like an empty one, so the L
                // line is written only with at least one guid, joined by commas.
                if (ecdFile.LinkGuids?.Count > 0)
                {
                    writer.WriteLine("L{0}", string.Join(",", ecdFile.LinkGuids));
                }

                this.LogDebug(String.Format("Creating ecd link file for archive entry with guid {0} done successfully", ecdFile.ObjGuid));
            }
            finally
            {
                // Disposing the StreamWriter flushes the text and closes the FileStream beneath
                // it; there is no catch, so write errors reach the caller after this cleanup.
                if (writer != null)
                    writer.Dispose();
            }

            return ecdFileFullName;
        }

        #endregion

        /// <summary>
        /// Gets the archive if from an ecd link file by checking ecd file's properties regarding to available servers.
        /// </summary>
        /// <param name="ecdLink"></param>
        /// <param name="ixServers"></param>
        /// <returns></returns>
        public virtual IXServer GetArchiveReferencedByECDFile(ECDFile ecdLink, List<IXServer> ixServers)
        {
            // Stays null when either argument is null or no server matches.
            IXServer archiveServer = null;

            if (ecdLink != null && ixServers != null)
            {
                //Load archive name and profilename from ecd link file
                bool profileNameAvailable = !string.IsNullOrEmpty(ecdLink.ProfileName);
                bool archiveNameAvailable = !string.IsNullOrEmpty(ecdLink.ArchiveName);

                /*
                 * If archive name and profile name of ecd file equals a server entry, then use this entry.
                 * First try to match profile name
                 */ 
                foreach (var ixServer in ixServers)
                {
                    //If a matching profile or archive entry was found
                    if (profileNameAvailable && string.Compare(ixServer.ArchiveName, ecdLink.ProfileName, true, CultureInfo.InvariantCulture) == 0)
                    {
                        // The first server whose ArchiveName equals the link's ProfileName,
                        // ignoring case, is chosen, and the URL search below is skipped.
                        archiveServer = ixServer;
                        break;
                    }
                }

                //If servers url name does not contain info about archive name which is included in ecd file
                if (archiveServer == null)
                {
                    foreach (var ixServer in ixServers)
                    {
                        // Fallback match on a URL path segment: ArchiveName "main" matches a
                        // server URL containing "/ix-Main/", because case is ignored.
                        if (archiveNameAvailable && ixServer.Url.IndexOf("/ix-" + ecdLink.ArchiveName + "/", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            archiveServer = ixServer;
                            break;
                        }
                    }
                }
            }

            return archiveServer;
        }


        public virtual string ValidateFileName(string fileName)
        {
            // Kept virtual so subclasses can change how link names are turned into file names
            // before the file is created.
            return Common.Utils.FileUtils.ValidateFileName(fileName);
        }


        /// <summary>
        /// Loads the corresponding ecd link file(s) stored within the given dataobject.
        /// </summary>
        /// <param name="dataObject"></param>
        /// <returns></returns>
        public virtual List<ECDFile> LoadECDLinksFromDataObject(object dataObject)
        {
            // Gets one entry per .ecd file that parses; entries that fail are logged and skipped,
            // so the list can be shorter than the number of dropped .ecd files.
            List<ECDFile> ecdLinks = new List<ECDFile>();

            //Is data object available and a valid one
            bool validDataObject = (dataObject != null && (dataObject is System.Windows.Forms.DataObject || dataObject is System.Windows.DataObject));

            string[] fileNames = null;
            MemoryStream[] fileStreams = null;
            // Only one of these two is set, depending on which DataObject type was passed.
            System.Windows.DataObject wpfDataObject = null;
            System.Windows.Forms.DataObject winFormsDataObject = null;
            bool dataObjectContainsOutlookData = false;
            bool dataObjectContainsWindowsExplorerData = false;

            //WPF Drop, Windows Explorer Drop can be handled by this.
            try
            {
                if (validDataObject)
                {
                    if (dataObject is System.Windows.DataObject)
                    {
                        wpfDataObject = dataObject as System.Windows.DataObject;
                    }
                    else
                    {
                        //Must be a winforms data object
                        winFormsDataObject = dataObject as System.Windows.Forms.DataObject;
                    }

                    //Check if its windows explorer data
                    if (wpfDataObject != null)
                    {
                        // FileDrop data, which lists file paths from Explorer, takes precedence;
                        // Outlook data is checked only when it is absent.
                        dataObjectContainsWindowsExplorerData = wpfDataObject.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop);
                    }
                    else
                    {
                        dataObjectContainsWindowsExplorerData = winFormsDataObject.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop);
                    }

                    //Check if its outlook data
                    if (!dataObjectContainsWindowsExplorerData)
                    {
                        //Check for outlook data
                        if (wpfDataObject != null)
                        {
                            // "FileGroupDescriptorW" is the shell format for virtual files, such
                            // as dragged Outlook attachments, whose bytes arrive separately under
                            // "FileContents".
                            dataObjectContainsOutlookData = wpfDataObject.GetDataPresent("FileGroupDescriptorW");
                        }
                        else
                        {
                            dataObjectContainsOutlookData = winFormsDataObject.GetDataPresent("FileGroupDescriptorW");
                        }
                    }

                    //Process data
                    if (dataObjectContainsWindowsExplorerData)
                    {
                        if (wpfDataObject != null)
                        {
                            fileNames = wpfDataObject.GetData(System.Windows.Forms.DataFormats.FileDrop) as string[];
                        }
                        else
                        {
                            fileNames = winFormsDataObject.GetData(System.Windows.Forms.DataFormats.FileDrop) as string[];
                        }
                    }
                    else if (dataObjectContainsOutlookData)
                    {
                        if (wpfDataObject != null)
                        {
                            // fileNames and fileStreams are read from the same wrapper, and the
                            // loop below pairs them by index.
                            var outlookDataObject = new WPFOutlookDataObject(wpfDataObject);
                            fileNames = outlookDataObject.GetData("FileGroupDescriptorW") as string[];
                            fileStreams = outlookDataObject.GetData("FileContents") as MemoryStream[];
                        }
                        else
                        {
                            //Convert winforms dataobject to wpf dataobject for handling this object with wpfoutlookdataobject class
                            var outlookDataObject = new WPFOutlookDataObject(new DataObjectAdapter(winFormsDataObject));
                            // The WinForms object is adapted so the same WPFOutlookDataObject
                            // reading path serves both data object types.
                            fileNames = outlookDataObject.GetData("FileGroupDescriptorW") as string[];
                            fileStreams = outlookDataObject.GetData("FileContents") as MemoryStream[];
                        }
                    }

                    //Attachments or files were dropped
                    if (fileNames != null && fileNames.Length > 0)
                    {
                        //Dateien nach .ecd durchsuchen
                        for (int i = 0; i < fileNames.Length; i++)
                        {
                            string fileName = string.Empty;
                            MemoryStream fileStream = null;
                            ECDFile ecdLink = null;

                            try
                            {
                                // Null or empty names are skipped without an error.
                                fileName = fileNames[i];
                                if (!string.IsNullOrEmpty(fileName))
                                {
                                    string fileExt = Path.GetExtension(fileName);
                                    // The extension is compared against
                                    // Messages.FileExtensions_ecd ignoring case, so entries with
                                    // other extensions are passed over silently.
                                    bool isEcdFile = (!String.IsNullOrEmpty(fileExt) && fileExt.Equals(Messages.FileExtensions_ecd, StringComparison.InvariantCultureIgnoreCase));
                           
                                    if (isEcdFile)
                                    {
                                        if (dataObjectContainsOutlookData)
                                        {
                                            // The using block disposes the stream after parsing;
                                            // streams for entries that are not .ecd files are
                                            // never opened here.
                                            using (fileStream = fileStreams[i])
                                            {
                                                //Parse ecd file contents, set link properties
                                                if (fileStream != null)
                                                {
                                                    ecdLink = LoadECDLinkDataFrom(fileStream);
                                                    // The stream has no path, so the link file name is
                                                    // taken from the descriptor name without its
                                                    // extension.
                                                    ecdLink.ECDLinkFileName = System.IO.Path.GetFileNameWithoutExtension(fileName);
                                                }
                                            }
                                        }
                                        else if (dataObjectContainsWindowsExplorerData)
                                        {
                                            //Load contents from file
                                            ecdLink = LoadECDLinkDataFrom(fileName);
                                        }

                                        //Add ecd link for being returned
                                        if (ecdLink != null)
                                        {
                                            // Only non-null links are added; a null stream in the
                                            // Outlook case adds nothing.
                                            ecdLinks.Add(ecdLink);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure for one file is logged with its name, and the loop
                                // moves on to the next entry.
                                this.LogError(string.Format("While loading ecd link file data from file {0} an error has occured.", fileName), ex);
                            }
                            finally
                            {

                                // fileStream is assigned only in the Outlook branch, so for
                                // Explorer files nothing is disposed here.
                                if (fileStream != null)
                                    fileStream.Dispose();
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Covers failures while reading the data object; links collected before the
                // failure are still returned.
                this.LogError("Loading ecd link data from given dataobject object failed.", ex);
            }

            return ecdLinks;
        }

    }
}
