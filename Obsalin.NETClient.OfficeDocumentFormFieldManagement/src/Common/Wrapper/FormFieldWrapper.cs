/*
 * Handles Word legacy form fields of the FormField type. Selecting by field or by name reduces to
 * a 1-based index that is passed to SelectFormFieldByIndex, and GetFormFieldIndexByName reports -1
 * when no field has the name. ReplaceCheckBox and ReplaceFormFieldTextBox read the settings of an
 * existing field, add a new field of the same type over its range through FormFields.Add, and copy
 * the settings onto it.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Diagnostics.CodeAnalysis;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Interfaces;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Wrapper
{
    [ExcludeFromCodeCoverage]
    public partial class FormFieldWrapper : IWordFormFieldWrapper
    {
        public OfficeFormFieldType Type => OfficeFormFieldType.FormField;

        public void SelectFormField(_Application wordApplication, OfficeFormField formFieldToSelect)
        {
            if (wordApplication == null)
            {
                throw new ArgumentNullException(nameof(wordApplication));
            }
            if (formFieldToSelect == null)
            {
                throw new ArgumentNullException(nameof(formFieldToSelect));
            }
            // Only IndexInFormFieldCollection is used; the rest of formFieldToSelect is not
            // compared with the field found.
            this.SelectFormFieldByIndex(wordApplication, formFieldToSelect.IndexInFormFieldCollection);
        }

        public void SelectFormFieldByName(_Application wordApplication, string name)
        {
            if (wordApplication == null)
            {
                throw new ArgumentNullException(nameof(wordApplication));
            }
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name is null or empty");
            }
            int formFieldIndex = GetFormFieldIndexByName(wordApplication, name);
            // -1 is the not-found result here and is turned into an InvalidOperationException.
            if (formFieldIndex == -1)
            {
                throw new InvalidOperationException("No FormField has the given name " + name + " in the active word document.");
            }
            this.SelectFormFieldByIndex(wordApplication, formFieldIndex);
        }

        /// <summary>
        /// The checkbox's AutoSize, Default, Size and Value are copied to the new field. The caller
        /// owns the returned field, and this method does not delete the old field.
        /// </summary>
        private FormField ReplaceCheckBox(FormFields formFields, FormField formFieldToReplace)
        {
            FormField replacedFormField = null;
            Range replaceRange = null;
            CheckBox checkbox = null;

            try
            {
                replaceRange = formFieldToReplace.Range;
                checkbox = formFieldToReplace.CheckBox;

                bool autoSize = checkbox.AutoSize;
                bool defaultVal = checkbox.Default;
                float size = checkbox.Size;
                bool value = checkbox.Value;

                // The old checkbox is released and nulled before Add, so the finally block
                // releases only the new one.
                ComHelper.Release(checkbox);
                checkbox = null;

                replacedFormField = formFields.Add(replaceRange, formFieldToReplace.Type);

                checkbox = replacedFormField.CheckBox;
                checkbox.AutoSize = autoSize;
                checkbox.Default = defaultVal;
                checkbox.Size = size;
                checkbox.Value = value;
            }
            finally
            {
                if (checkbox != null)
                {
                    ComHelper.Release(checkbox);
                }
                if (replaceRange != null)
                {
                    ComHelper.Release(replaceRange);
                }
            }

            return replacedFormField;
        }

        /// <summary>
        /// Default, Format, text type, Width, Enabled and Result are taken from the old field. The
        /// caller owns the returned field.
        /// </summary>
        private FormField ReplaceFormFieldTextBox(FormFields formFields, FormField formFieldToReplace)
        {
            FormField replacedFormField = null;
            Range replaceRange = null;
            TextInput textBox = null;

            try
            {
                replaceRange = formFieldToReplace.Range;
                textBox = formFieldToReplace.TextInput;

                string defaultFormat = textBox.Default;
                string format = textBox.Format;
                WdTextFormFieldType textFieldType = textBox.Type;
                int width = textBox.Width;
                bool enabled = formFieldToReplace.Enabled;
                string result = formFieldToReplace.Result;

                ComHelper.Release(textBox);
                textBox = null;

                replacedFormField = formFields.Add(replaceRange, formFieldToReplace.Type);

                textBox = replacedFormField.TextInput;
                textBox.Default = defaultFormat;
                // Default is assigned both before and after EditType, so it holds the old default
                // once EditType has run.
                textBox.EditType(textFieldType, defaultFormat, format, enabled);
                textBox.Default = defaultFormat;
                textBox.Width = width;

                // The old result text is copied only when the field was enabled; a disabled field
                // keeps whatever Add and EditType gave it.
                if (enabled)
                {
                    replacedFormField.Result = result;
                }
            }
            finally
            {
                if (textBox != null)
                {
                    ComHelper.Release(textBox);
                }
                if (replaceRange != null)
                {
                    ComHelper.Release(replaceRange);
                }
            }

            return replacedFormField;
        }
    }
}
