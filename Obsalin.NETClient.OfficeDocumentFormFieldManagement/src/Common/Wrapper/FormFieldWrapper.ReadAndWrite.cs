/*
 * The reading and writing half of the wrapper of legacy Word form fields (text inputs, check boxes
 * and drop-downs): fields are addressed by their 1-based index in Document.FormFields, a check
 * box's value is "1" or "0", any other field's value is its result text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Exceptions;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Wrapper
{
    public partial class FormFieldWrapper
    {
        /// <summary>
        /// Walks the fields from 1 to Count and returns one OfficeFormField per field, in index
        /// order, each carrying its index. A field that throws while being read is logged and
        /// skipped, so the result can hold fewer than Count entries and its indexes can have gaps.
        /// </summary>
        public IEnumerable<OfficeFormField> GetFormFields(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            var result = new List<OfficeFormField>();
            FormFields formFields = null;
            try
            {
                formFields = document.FormFields;
                // Count is read again on each pass through the COM collection.
                for (int index = 1; index <= formFields.Count; index++)
                {
                    FormField formField = null;
                    try
                    {
                        formField = formFields[index];
                        // The stored index is how later calls find this field again through
                        // GetFormField. It no longer fits once fields are added or removed before
                        // it.
                        result.Add(CreateOfficeFormField(formField, index));
                    }
                    catch (Exception ex)
                    {
                        this.LogError("An error occured while getting name and value of a form field in a word document: ", ex);
                    }
                    finally
                    {
                        // Released in finally, so the COM reference is given back even when
                        // reading the field failed.
                        ComHelper.Release(formField);
                    }
                }
            }
            finally
            {
                ComHelper.Release(formFields);
            }

            return result;
        }

        /// <summary>
        /// The selected form field is the one whose range holds the start of the selection; null
        /// when there is none.
        /// </summary>
        public OfficeFormField GetSelectedFormField(_Application wordApplication)
        {
            if (wordApplication == null)
            {
                throw new ArgumentNullException(nameof(wordApplication));
            }

            OfficeFormField result = null;
            Selection selection = null;
            Range selectionRange = null;
            Document document = null;
            FormFields formFields = null;
            try
            {
                selection = wordApplication.Selection;
                selectionRange = selection.Range;
                document = wordApplication.ActiveDocument;
                formFields = document.FormFields;
                // The loop stops at the first match, because both bounds of the test are
                // inclusive. For example, with field 1 on 10..20 and field 2 on 20..30, a
                // selection starting at 20 gives field 1.
                for (int index = 1; index <= formFields.Count && result == null; index++)
                {
                    FormField formField = null;
                    Range range = null;
                    try
                    {
                        formField = formFields[index];
                        range = formField.Range;
                        if (range.Start <= selectionRange.Start && selectionRange.Start <= range.End)
                        {
                            result = CreateOfficeFormField(formField, index);
                        }
                    }
                    finally
                    {
                        // Inner objects are released each pass. The outer ones are released in the
                        // reverse order of getting them.
                        ComHelper.Release(range);
                        ComHelper.Release(formField);
                    }
                }
            }
            finally
            {
                ComHelper.Release(formFields);
                ComHelper.Release(document);
                ComHelper.Release(selectionRange);
                ComHelper.Release(selection);
            }

            return result;
        }

        /// <summary>
        /// A field whose name Word does not take (a copied field keeps none) is added anew on its
        /// range with its settings, and the new field takes the name.
        /// </summary>
        public OfficeFormField SetNameOfFormField(Document document, OfficeFormField formFieldToChange, string name)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            if (formFieldToChange == null)
            {
                throw new ArgumentNullException(nameof(formFieldToChange));
            }
            // The name is checked before Word is touched: null or empty ends in ArgumentException.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name is either null or empty");
            }

            FormFields formFields = null;
            FormField formField = null;
            try
            {
                formFields = document.FormFields;
                // An index outside 1..Count makes GetFormField throw InvalidOperationException.
                formField = GetFormField(formFields, formFieldToChange.IndexInFormFieldCollection);
                // If the field already has this name, nothing is written and a fresh snapshot of
                // the field is returned.
                if (formField.Name != name)
                {
                    // Checks every field of the collection before writing. The field being renamed
                    // can't match, since its name differs.
                    if (GetFormFieldIndexByName(formFields, name) != -1)
                    {
                        throw new FormFieldNameAlreadyInUseException(Type, name);
                    }

                    // The COMException is kept rather than thrown so the replacement below can
                    // still be tried. It becomes the inner exception if that fails too.
                    COMException nameException = null;
                    try
                    {
                        formField.Name = name;
                    }
                    catch (COMException comEx)
                    {
                        nameException = comEx;
                    }

                    // The name is read back, since Word may refuse it either with an exception or
                    // by leaving the old name.
                    if (formField.Name != name)
                    {
                        FormField replacedFormField = null;
                        // Only check boxes and text inputs are replaced. Any other type leaves
                        // replacedFormField null and ends in FormFieldNameCanNotBeSetException.
                        if (formField.Type == WdFieldType.wdFieldFormCheckBox)
                        {
                            replacedFormField = ReplaceCheckBox(formFields, formField);
                        }
                        else if (formField.Type == WdFieldType.wdFieldFormTextInput)
                        {
                            replacedFormField = ReplaceFormFieldTextBox(formFields, formField);
                        }

                        if (replacedFormField == null)
                        {
                            throw new FormFieldNameCanNotBeSetException(Type, name, Messages.Office_FormFields_SetNameOfFormFieldFailed,
                                Messages.Office_FormFields_SetNameOfFormFieldFailed, nameException);
                        }

                        // The old field is released and the variable is pointed at the
                        // replacement, so the finally block releases the new one. If naming the
                        // new field throws, that exception leaves the method.
                        ComHelper.Release(formField);
                        formField = replacedFormField;
                        formField.Name = name;
                    }
                }

                // The result keeps the index that was passed in.
                return CreateOfficeFormField(formField, formFieldToChange.IndexInFormFieldCollection);
            }
            finally
            {
                ComHelper.Release(formField);
                ComHelper.Release(formFields);
            }
        }

        /// <summary>
        /// A check box takes "0", "1" or any text bool.TryParse accepts, such as "True" or "false".
        /// Any other field gets the text as its result. The field is then read back through
        /// GetValue, and a mismatch throws FormFieldValueCanNotBeSetException.
        /// </summary>
        public void SetValueOfFormField(Document document, OfficeFormField formFieldToChange, string value)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            if (formFieldToChange == null)
            {
                throw new ArgumentNullException(nameof(formFieldToChange));
            }

            FormFields formFields = null;
            FormField formField = null;
            CheckBox checkBox = null;
            try
            {
                formFields = document.FormFields;
                formField = GetFormField(formFields, formFieldToChange.IndexInFormFieldCollection);
                string valueToSet = value;
                if (formField.Type == WdFieldType.wdFieldFormCheckBox)
                {
                    bool formFieldValueToSet;
                    // "0" and "1" are tested first because bool.TryParse rejects them.
                    if (value == "0" || value == "1")
                    {
                        formFieldValueToSet = value == "1";
                    }
                    else if (!bool.TryParse(value, out formFieldValueToSet))
                    {
                        throw new FormFieldValueCanNotBeSetException(Type, formFieldToChange.Name, value, "Not a valid boolean", "Parsing value was not successful.");
                    }

                    checkBox = formField.CheckBox;
                    checkBox.Value = formFieldValueToSet;
                    // The expected text is put in GetValue's form, so "True" is compared as "1"
                    // and "false" as "0".
                    valueToSet = formFieldValueToSet ? "1" : "0";
                }
                else
                {
                    formField.Result = value;
                }

                // A text value is compared as given. A null value never matches, because GetValue
                // gives at least an empty string, so it ends in the exception.
                if (GetValue(formField) != valueToSet)
                {
                    throw new FormFieldValueCanNotBeSetException(Type, formFieldToChange.Name, value, "Error", "Value has not successfully been set.");
                }
            }
            finally
            {
                // Released in the reverse order of getting them, and also when a check or the
                // parse throws.
                ComHelper.Release(checkBox);
                ComHelper.Release(formField);
                ComHelper.Release(formFields);
            }
        }

        /// <summary>
        /// Selects the field at a 1-based index in the active document. An index outside 1..Count
        /// throws InvalidOperationException before anything is selected.
        /// </summary>
        private void SelectFormFieldByIndex(_Application wordApplication, int index)
        {
            Document document = null;
            FormFields formFields = null;
            FormField formField = null;
            try
            {
                document = wordApplication.ActiveDocument;
                formFields = document.FormFields;
                formField = GetFormField(formFields, index);
                formField.Select();
            }
            finally
            {
                ComHelper.Release(formField);
                ComHelper.Release(formFields);
                ComHelper.Release(document);
            }
        }

        /// <summary>
        /// Opens the active document's collection, looks the name up in it and releases both
        /// objects afterwards.
        /// </summary>
        private int GetFormFieldIndexByName(_Application wordApplication, string name)
        {
            Document document = null;
            FormFields formFields = null;
            try
            {
                document = wordApplication.ActiveDocument;
                formFields = document.FormFields;
                return GetFormFieldIndexByName(formFields, name);
            }
            finally
            {
                ComHelper.Release(formFields);
                ComHelper.Release(document);
            }
        }

        /// <summary>
        /// A linear scan with an exact, case-sensitive comparison that returns the first matching
        /// 1-based index. Because indexes start at 1, -1 can't clash with a found field.
        /// </summary>
        private int GetFormFieldIndexByName(FormFields formFields, string name)
        {
            for (int index = 1; index <= formFields.Count; index++)
            {
                FormField formField = null;
                try
                {
                    formField = formFields[index];
                    if (formField.Name == name)
                    {
                        return index;
                    }
                }
                finally
                {
                    ComHelper.Release(formField);
                }
            }

            return -1;
        }

        /// <summary>
        /// The bounds are checked first; for example, with Count 3 an index of 0 or 4 throws. The
        /// caller owns the returned COM object and must release it.
        /// </summary>
        private FormField GetFormField(FormFields formFields, int index)
        {
            if (index < 1 || index > formFields.Count)
            {
                throw new InvalidOperationException("The specified form field position is not valid.");
            }

            return formFields[index];
        }

        /// <summary>
        /// Snapshots the field: the wrapper's kind, the name, the value as GetValue gives it, the
        /// index and the start of its range in the document. Only the range is released here, and
        /// the field stays with the caller.
        /// </summary>
        private OfficeFormField CreateOfficeFormField(FormField formField, int index)
        {
            Range range = null;
            try
            {
                range = formField.Range;
                return new OfficeFormField(Type, formField.Name, GetValue(formField), index, range.Start);
            }
            finally
            {
                ComHelper.Release(range);
            }
        }

        /// <summary>
        /// A check box gives "1" or "0". Every other field gives its result text, with null turned
        /// into an empty string.
        /// </summary>
        private string GetValue(FormField formField)
        {
            if (formField.Type != WdFieldType.wdFieldFormCheckBox)
            {
                return formField.Result ?? string.Empty;
            }

            CheckBox checkBox = null;
            try
            {
                checkBox = formField.CheckBox;
                return checkBox.Value ? "1" : "0";
            }
            finally
            {
                ComHelper.Release(checkBox);
            }
        }
    }
}
