/*
 * Moves index data between Word files and document masks. LoadIndexDataFromWordDocument reads
 * key/value pairs only from a file whose extension classifies as Word, and returns an empty
 * dictionary for any other file or on error. GetValidatedObjKeyData checks those values against
 * the lines of the document's mask and converts the accepted ones to object-key data. It also
 * removes rejected values from the caller's dictionary and reports them. The third method loads a
 * named WPF data template from another assembly's resources.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.MasterData;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Validator;
using Obsalin.NETClient.StaticData;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Obsalin.NETClient.Common.Helpers.Office
{
    public static class IndexDataSynchronizationHelper
    {
        public static Dictionary<string, string> LoadIndexDataFromWordDocument(IBusinessLayer businessLayer,
                string filePathToDocument,
                bool showProgress)
        {
            // These argument checks run before the try block, so their exceptions reach the caller
            // instead of being logged.
            if (businessLayer == null) throw new ArgumentNullException(nameof(businessLayer));

            if (string.IsNullOrEmpty(filePathToDocument))
                throw new ArgumentException("File path to document is either null or empty.",
                                   nameof(filePathToDocument));

            var indexData = new Dictionary<string, string>();

            try
            {
                // Classification uses only the extension; the file's content is not inspected
                // here.
                OfficeApplication Application = OfficeApplicationMembershipFileValidator.FileCanBeOpenedBy(filePathToDocument);

                // This is an exact comparison: only a result equal to Word alone passes, and any
                // other classification returns the empty dictionary.
                if (Application != OfficeApplication.Word)
                {
                    return indexData;
                }

                typeof(IndexDataSynchronizationHelper).LogDebug("Loading index data from document.");

                indexData = businessLayer.DocumentServices.LoadIndexDataFromDocFile(filePathToDocument, showProgress);
            }
            catch (Exception e)
            {
                // Failures from classification or loading are only logged. indexData still holds
                // the empty dictionary because the assignment above never completed.
                typeof(IndexDataSynchronizationHelper).LogError("An error occured while loading index data from document file: ", e);
            }

            return indexData;
        }

        public static Dictionary<string, string[]> GetValidatedObjKeyData(IBusinessLayer businessLayer, FWDocument document, Dictionary<string, string> indexData, out List<ValidationResult> invalidLines)
        {
            if (businessLayer == null) throw new ArgumentNullException(nameof(businessLayer));
            if (document == null) throw new ArgumentNullException(nameof(document));
            if (indexData == null) throw new ArgumentNullException(nameof(indexData));

            var output = new Dictionary<string, string[]>();
            // Assigned before the early returns, so the out list is never null even when nothing
            // is validated.
            invalidLines = new List<ValidationResult>();

            if (indexData.Count == 0)
            {
                typeof(IndexDataSynchronizationHelper).LogDebug("No index data available for validation.");
                return output;
            }

            typeof(IndexDataSynchronizationHelper).LogDebug("Starting validation of index data...");

            FWDocMask mask = null;
            // A missing or null mask ends validation with empty results and leaves indexData
            // untouched.
            if (!document.Conn.MasterData.DocMasks.TryGetValue(document.MaskId, out mask) || mask == null)
            {
                typeof(IndexDataSynchronizationHelper).LogDebug($"Document mask {document.MaskId} not found in master data. No index data validated.");
                return output;
            }

            var validator = new IndexLineValidator(document.Conn, true);
            // The loop follows the mask's lines, so keys in indexData with no matching line are
            // not validated, returned or removed.
            foreach (var line in mask.Core.lines)
            {
                string indexLineValueForKey = null;

                bool indexLineState = indexData.TryGetValue(line.key, out indexLineValueForKey);
                if (indexLineState)
                {
                    ValidationResult validation = null;

                    // A read-only line accepts only the value already stored on the document. For
                    // example, stored "A" with incoming "A" passes, while incoming "B", or a line
                    // with no stored data, is rejected with FieldCanNotBeEdited.
                    if (line.canEdit == false)
                    {
                        // check if value is different
                        // get the objkey from document
                        var objectKey = ObjKeyHelper.TryGetObjKeyDataFor(document.Core.objKeys, line.key);
                        if (objectKey == null || !(string.Equals(indexLineValueForKey, ObjKeyHelper.DataToString(objectKey.data))))
                        {
                            validation = new ValidationResult(line.name, indexLineValueForKey, Messages.FieldCanNotBeEdited);
                        }
                        else
                        {
                            validation = new ValidationResult(line.name, indexLineValueForKey, null);
                        }
                    }
                    else
                    {
                        validation = validator.Validate(indexLineValueForKey, IndexingDialogMode.IndexingMode, line);
                    }

                    // A null ErrorMessage marks success. On failure the key is also removed from
                    // the caller's indexData, so anyone holding that dictionary sees only accepted
                    // values afterwards.
                    if (validation.ErrorMessage != null)
                    {
                        typeof(IndexDataSynchronizationHelper).LogDebug($" Value is not valid. Cannot update index line {validation.PropertyName} with value {validation.ValidatedValue}: {validation.ErrorMessage}");
                        // remove value from index data to prevent changes on index line later in process
                        indexData.Remove(line.key);
                        invalidLines.Add(validation);
                    }
                    else
                    {
                        typeof(IndexDataSynchronizationHelper).LogDebug($" Validated index line value {validation.ValidatedValue} for index line {validation.PropertyName} successfully");
                        // Stores the value after converting it to the document's object-key data
                        // form, keyed by the line key.
                        output[line.key] = ObjKeyHelper.StringToData(document.Conn, line, indexLineValueForKey);
                    }
                }
            }

            return output;
        }

        public static DataTemplate GetFormFieldValidationResultDataTemplate()
        {
            // Each call loads a new ResourceDictionary from the pack URI. The cast throws if the
            // named resource is not a DataTemplate, and a missing key makes the method return
            // null.
            var rs = new ResourceDictionary { Source = new Uri("pack://application:,,,/Obsalin.NETClient.Controls;Component/Common/DataTemplates/ValidationResultDataTemplate.xaml") };
            var dataTemplate = (DataTemplate)rs["FormFieldValidationResultDataTemplate"];
            return dataTemplate;
        }

    }
}
