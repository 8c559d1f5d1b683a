/*
 * Reads a Word document's built-in properties and form-field values into one name/value
 * dictionary. The file is opened through a helper that asks the user for a password when Word
 * reports it as locked. LoadIndexDataFromWordFile gets the document from TryOpenWordDocument,
 * walks the built-in properties, and merges in the form fields from a WordFormFieldManager. It
 * then closes the document without saving and releases the COM objects it took.
 * TryOpenWordDocument calls itself again with each entered password until the file opens, the user
 * cancels or the dialog fails. The caller owns the Word application, and neither method quits it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using word = Microsoft.Office.Interop.Word;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.StaticData;
using CommonInterfaces = Obsalin.NETClient.Common.Interfaces;
using OfficeDocumentManagement = Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common;

namespace Obsalin.NETClient.Business.Services
{
    #region DocumentService

    /// <summary>
    /// Service for working with documents.
    /// </summary>
    public partial class DocumentService : DependencyObject, CommonInterfaces.Business.Services.IDocumentService, IDisposable
    {
        #region Methods

        /// <summary>
        /// Loads index data from word file.
        /// </summary>
        /// <param name="wordApp">The word application</param>
        /// <param name="fileName">The word document filename</param>
        /// <returns></returns>
        protected virtual Dictionary<string, string> LoadIndexDataFromWordFile(word.Application wordApp, String fileName)
        {
            // Stays null unless Word is given, the document opens, and the built-in properties or
            // the form fields come back non-null.
            Dictionary<String, String> dictionary = null;
            word.Document doc = null;
            if (null != wordApp)
            {
                // open document readonly and decrypt if password exists
                doc = this.TryOpenWordDocument(wordApp, fileName, Messages.DocumentEncrypted_ReadFormFields_Title, Messages.WordDocumentEncrypted_ToReadFormFieldsPleaseDecrypt);
                // document opened
                if (null != doc)
                {
                    // Declared outside the try so that the finally can release it, even when
                    // reading fails part way.
                    dynamic buildInProps = null;
                    try
                    {
                        // build in properties 
                        buildInProps = doc.BuiltInDocumentProperties;

                        // get custom fields
                        OfficeDocumentManagement.Interfaces.IWordFormFieldManager formFieldMan = new OfficeDocumentManagement.WordFormFieldManager();
                        // Form-field values come from WordFormFieldManager; a null result only
                        // skips the merge below.
                        var properties = formFieldMan.GetFormFieldsValuesAsDictionary(doc);
                        if (null != buildInProps || null != properties)
                        {
                            dictionary = new Dictionary<string, string>();
                            if (null != buildInProps)
                            {
                                // 1..(tot)
                                for (int iCnt = 1; iCnt <= buildInProps.Count; iCnt++)
                                {
                                    //try read the value property (maybe create error) -> then no value 
                                    dynamic property = null;
                                    try
                                    {
                                        // Built-in properties are indexed from 1 to Count, as in
                                        // Word's COM collections. Reading a property or its Value
                                        // can throw, and the empty catch then just skips that
                                        // property.
                                        property = buildInProps[iCnt];
                                        String strName = property.Name;
                                        object oValue = property.Value;
                                        // Properties whose name is null or empty, or whose value
                                        // is null or empty as text, are left out.
                                        if (!String.IsNullOrEmpty(strName) && null != oValue && !String.IsNullOrEmpty(oValue.ToString()))
                                        {
                                            // Add throws on a duplicate name, and the inner catch
                                            // skips that property, so the first value read for a
                                            // name is the one kept.
                                            dictionary.Add(strName, oValue.ToString());
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    finally
                                    {
                                        if (null != property)
                                        {
                                            // Each property object is released inside the loop,
                                            // including when reading it failed.
                                            ComHelper.Release(property);
                                        }
                                    }
                                }
                            }
                            if (null != properties)
                            {
                                // Form-field values are merged after the built-in properties
                                // through the AddRange extension; its true argument decides how
                                // keys already present are treated there.
                                dictionary.AddRange(properties, true);
                            }
                        }
                    }
                    finally
                    {
                        // close temporarily document
                        doc.Close(false);
                        // release COM pointer
                        if (null != buildInProps)
                        {
                            // The document has been closed without saving just above; the property
                            // collection and then the document are released after that.
                            ComHelper.Release(buildInProps);
                        }
                        if (null != doc)
                        {
                            ComHelper.Release(doc);
                        }
                    }
                }
            }
            // Null here means there was no Word application, the document could not be opened, or
            // neither source returned anything.
            return dictionary;
        }

        /// <summary>
        /// Tries to open a word document. If document is locked already it tries to ask the password and opens with the given one.
        /// </summary>
        /// <param name="wordApp">The word application</param>
        /// <param name="fileName">The word document filename.</param>
        /// <param name="title">The title of password entering window.</param>
        /// <param name="message">The message of password entering window.</param>
        /// <param name="isReadOnly">Sets, whether the document should be opened readonly or not.</param>
        /// <param name="password">A optional password.</param>
        /// <returns>The word document. If opening failed or entering password was failed then <see langword="null"/> is returned.</returns>
        protected virtual word.Document TryOpenWordDocument(word.Application wordApp, String fileName, String title, String message, Boolean isReadOnly = true, String password = "?#nonsense@$")
        {
            word.Document doc = null;
            // An empty password argument is swapped for the same non-empty default as the
            // parameter's, so Word is always handed a PasswordDocument value.
            if (String.IsNullOrEmpty(password))
            {
                password = "?#nonsense@$";
            }
            try
            {
                // Opens the file hidden and keeps it out of the recent-files list; it opens
                // read-only unless the caller passes false.
                doc = wordApp.Documents.Open(FileName: fileName, ReadOnly: isReadOnly, AddToRecentFiles: false, PasswordDocument: password, Visible: false);
            }
            catch (COMException comExc)
            {
                // -2146822880 means 'file locked'
                if (comExc.ErrorCode == -2146822880)
                {
                    // Only the locked-file error code leads to a password prompt; any other COM
                    // error is logged and gives null.
                    this.LogDebug("Word document is encrypted. Trying to decrypt word document.");
                    PasswordEnteringWindow passwordEnteringWindow = null;
                    DispatcherHelper.CheckInvokeOnUI(() =>
                    {
                        // The window is built and shown inside DispatcherHelper.CheckInvokeOnUI.
                        // This method can run on a Task.Run thread when reached from
                        // LoadIndexDataFromWordDocFile.
                        try
                        {
                            passwordEnteringWindow = new PasswordEnteringWindow()
                            {
                                Title = title,
                                BusinessLayer = this.BusinessLayer,
                                Description = message
                            };

                            // The window is registered with WindowStateManager only when that
                            // manager exists and is initialised.
                            if (null != this.BusinessLayer && null != this.BusinessLayer.WindowStateManager && this.BusinessLayer.WindowStateManager.IsInitialized)
                            {
                                this.BusinessLayer.WindowStateManager.Register(passwordEnteringWindow);
                            }
                            //set the window owner automatically
                            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(passwordEnteringWindow);
                            passwordEnteringWindow.ShowDialog();
                            // A null DialogResult counts as cancel.
                            bool dialogResult = passwordEnteringWindow.DialogResult ?? false;
                            if (dialogResult)
                            {
                                // Confirming with an empty password keeps the previous one, so the
                                // retry below sends the same password again.
                                if (!String.IsNullOrEmpty(passwordEnteringWindow.Password))
                                {
                                    password = passwordEnteringWindow.Password;
                                }
                            }
                            else
                            {
                                // Cancel sets password to null, which ends the retries.
                                password = null;
                            }
                        }
                        catch (Exception ex)
                        {
                            this.LogError("An error occured while showing password entering window: ", ex);
                            password = null;
                        }
                    });
                    // If Word rejects the new password with the same error code, the recursive
                    // call prompts again. This repeats until the file opens, the user cancels, or
                    // showing the window throws.
                    if (null != password)
                    {
                        doc = this.TryOpenWordDocument(wordApp, fileName, title, message, isReadOnly, password);
                    }
                    else
                    {
                        this.LogError($"Opening word document '{fileName}' failed because document is encrypted.", comExc);
                    }
                }
                else
                {
                    this.LogError($"Opening word document '{fileName}' failed.", comExc);
                }
            }
            catch (Exception ex)
            {
                // Any other failure is logged, and the method returns null.
                this.LogError($"Opening word document '{fileName}' failed.", ex);
            }
            return doc;
        }

        #endregion
    }

    #endregion
}
