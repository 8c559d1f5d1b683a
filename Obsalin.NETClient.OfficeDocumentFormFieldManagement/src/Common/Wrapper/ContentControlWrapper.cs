/*
 * Reads and writes Word content controls as OfficeFormField objects of the ContentControl type.
 * Every lookup walks document.ContentControls by its 1-based position, and that position is stored
 * in each OfficeFormField as IndexInFormFieldCollection, so the select and set calls find the
 * control again by that index alone. GetName and GetValue turn a control into the name and text
 * value handed to callers. The setters write through Tag, the range text, list entries or Checked,
 * then read the control back through GetValue or Checked and throw if the result differs. Each COM
 * object obtained along the way is passed to ComHelper.Release in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Exceptions;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Interfaces;
using Microsoft.Office.Interop.Word;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Wrapper
{
    /// <summary>
    /// Holds no state between calls, so a stored index points at whatever control holds that
    /// position when it is used; adding or removing controls in between shifts the positions.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ContentControlWrapper : IWordFormFieldWrapper
    {
        /// <summary>
        /// Stamped on every OfficeFormField built here and passed to
        /// FormFieldValueCanNotBeSetException.
        /// </summary>
        public OfficeFormFieldType Type => OfficeFormFieldType.ContentControl;

        /// <summary>
        /// A control whose range, name or value cannot be read is logged and left out while the
        /// rest keep their real collection index, so a field's place in the returned list and its
        /// IndexInFormFieldCollection can differ.
        /// </summary>
        public IEnumerable<OfficeFormField> GetFormFields(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            var result = new List<OfficeFormField>();
            ContentControls contentControls = null;
            try
            {
                contentControls = document.ContentControls;
                // Word collections are 1-based, so index runs from 1 through Count inclusive.
                for (int index = 1; index <= contentControls.Count; index++)
                {
                    ContentControl contentControl = null;
                    Range range = null;
                    try
                    {
                        contentControl = contentControls[index];
                        range = contentControl.Range;
                        // range.Start becomes StartPositionInDoc, which GetSelectedFormField
                        // compares to pick the innermost control.
                        result.Add(new OfficeFormField(Type, GetName(contentControl), GetValue(contentControl), index, range.Start));
                    }
                    catch (Exception ex)
                    {
                        this.LogError("An error occured while getting name and value of a content control in a word document: ", ex);
                    }
                    finally
                    {
                        ComHelper.Release(range);
                        ComHelper.Release(contentControl);
                    }
                }
            }
            finally
            {
                ComHelper.Release(contentControls);
            }

            return result;
        }

        /// <summary>
        /// The selected content control is the innermost one whose range holds the start of the
        /// selection; null when there is none.
        /// </summary>
        public OfficeFormField GetSelectedFormField(_Application wordApplication)
        {
            if (wordApplication == null)
            {
                throw new ArgumentNullException(nameof(wordApplication));
            }

            Selection selection = null;
            Range selectionRange = null;
            // Only the start offset is kept, so the selection and its range are released before
            // the document's controls are walked.
            int selectionStart;
            try
            {
                selection = wordApplication.Selection;
                selectionRange = selection.Range;
                selectionStart = selectionRange.Start;
            }
            finally
            {
                ComHelper.Release(selectionRange);
                ComHelper.Release(selection);
            }

            OfficeFormField result = null;
            Document document = null;
            ContentControls contentControls = null;
            try
            {
                document = wordApplication.ActiveDocument;
                contentControls = document.ContentControls;
                // Unlike GetFormFields, an error reading any control here is not caught and ends
                // the whole call.
                for (int index = 1; index <= contentControls.Count; index++)
                {
                    ContentControl contentControl = null;
                    Range range = null;
                    try
                    {
                        contentControl = contentControls[index];
                        range = contentControl.Range;
                        // Both ends are inclusive, and a later or equal start replaces the current
                        // pick. Example: an outer control spans 10 to 50 and an inner one 20 to
                        // 30, with the selection starting at 25; the outer matches first with
                        // start 10, then the inner's start 20 is at least 10, so the inner control
                        // is returned.
                        if (range.Start <= selectionStart && selectionStart <= range.End
                            && (result == null || range.Start >= result.StartPositionInDoc))
                        {
                            result = new OfficeFormField(Type, GetName(contentControl), GetValue(contentControl), index, range.Start);
                        }
                    }
                    finally
                    {
                        ComHelper.Release(range);
                        ComHelper.Release(contentControl);
                    }
                }
            }
            finally
            {
                ComHelper.Release(contentControls);
                ComHelper.Release(document);
            }

            return result;
        }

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

            Document document = null;
            try
            {
                document = wordApplication.ActiveDocument;
                // Only the stored index is used; the name and start in formFieldToSelect are not
                // compared with the control found there.
                SelectContentControl(document, formFieldToSelect.IndexInFormFieldCollection);
            }
            finally
            {
                ComHelper.Release(document);
            }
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

            Document document = null;
            try
            {
                document = wordApplication.ActiveDocument;
                OfficeFormField formField = null;
                // Names come from GetName, so a match can be on the Tag or, when the Tag is empty,
                // on the Title. The comparison is ordinal and case-sensitive, and with duplicate
                // names the first in collection order wins.
                foreach (var field in GetFormFields(document))
                {
                    if (field.Name == name)
                    {
                        formField = field;
                        break;
                    }
                }
                if (formField == null)
                {
                    // Thrown inside the try, so the finally block still releases the document.
                    throw new InvalidOperationException("No content control has the given name " + name + " in the active word document.");
                }

                SelectContentControl(document, formField.IndexInFormFieldCollection);
            }
            finally
            {
                ComHelper.Release(document);
            }
        }

        /// <summary>
        /// The name goes into the tag, which GetName reads before the title.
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
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name is either null or empty");
            }

            ContentControl contentControl = null;
            Range range = null;
            try
            {
                // Throws InvalidOperationException when the stored index is outside 1 through
                // Count.
                contentControl = GetContentControl(document, formFieldToChange.IndexInFormFieldCollection);
                // Title is left unchanged; because GetName prefers a non-empty Tag, the new name
                // is what later reads return.
                contentControl.Tag = name;
                range = contentControl.Range;
                // The field is rebuilt by reading the control back, so the returned name, value
                // and start reflect the document after the write.
                return new OfficeFormField(Type, GetName(contentControl), GetValue(contentControl), formFieldToChange.IndexInFormFieldCollection, range.Start);
            }
            finally
            {
                ComHelper.Release(range);
                ComHelper.Release(contentControl);
            }
        }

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

            ContentControl contentControl = null;
            try
            {
                contentControl = GetContentControl(document, formFieldToChange.IndexInFormFieldCollection);
                SetContentControlValue(formFieldToChange, contentControl, value);
            }
            finally
            {
                ComHelper.Release(contentControl);
            }
        }

        /// <summary>
        /// The collection is released in the finally block before the caller uses the control. The
        /// caller must release the returned control itself, as each caller in this class does.
        /// </summary>
        private ContentControl GetContentControl(Document document, int index)
        {
            ContentControls contentControls = null;
            try
            {
                contentControls = document.ContentControls;
                if (index < 1 || index > contentControls.Count)
                {
                    throw new InvalidOperationException("The specified content control position is not valid.");
                }

                return contentControls[index];
            }
            finally
            {
                ComHelper.Release(contentControls);
            }
        }

        private void SelectContentControl(Document document, int index)
        {
            ContentControl contentControl = null;
            Range range = null;
            try
            {
                contentControl = GetContentControl(document, index);
                range = contentControl.Range;
                range.Select();
            }
            finally
            {
                ComHelper.Release(range);
                ComHelper.Release(contentControl);
            }
        }

        /// <summary>
        /// Title is consulted only when Tag is null or empty, so the result is itself empty when
        /// both are unset.
        /// </summary>
        private string GetName(ContentControl contentControl)
        {
            string name = contentControl.Tag;
            if (string.IsNullOrEmpty(name))
            {
                name = contentControl.Title;
            }

            return name;
        }

        /// <summary>
        /// Picture, group and any type not listed below yield an empty string. For the text-like
        /// types, a control showing placeholder text also yields an empty string, so a placeholder
        /// is never reported as a value.
        /// </summary>
        private string GetValue(ContentControl contentControl)
        {
            string valueToReturn = string.Empty;

            switch (contentControl.Type)
            {
                case WdContentControlType.wdContentControlRichText:
                case WdContentControlType.wdContentControlText:
                case WdContentControlType.wdContentControlComboBox:
                case WdContentControlType.wdContentControlDropdownList:
                case WdContentControlType.wdContentControlBuildingBlockGallery:
                case WdContentControlType.wdContentControlDate:
                    if (!contentControl.ShowingPlaceholderText)
                    {
                        Range range = null;
                        try
                        {
                            range = contentControl.Range;
                            if (range != null)
                            {
                                valueToReturn = range.Text;
                            }
                        }
                        finally
                        {
                            if (range != null)
                            {
                                ComHelper.Release(range);
                            }
                        }

                        // For combo boxes and dropdowns the displayed text is mapped to the stored
                        // value of the first entry with that text. Example: an entry with Text
                        // "Yes" and Value "Y" turns "Yes" into "Y". Text with no matching entry is
                        // returned unchanged.
                        if (!string.IsNullOrEmpty(valueToReturn))
                        {
                            if (contentControl.Type == WdContentControlType.wdContentControlComboBox
                                || contentControl.Type == WdContentControlType.wdContentControlDropdownList)
                            {
                                ContentControlListEntries listEntries = null;
                                ContentControlListEntry listEntry = null;
                                try
                                {
                                    listEntries = contentControl.DropdownListEntries;
                                    for (int index = 1; index <= listEntries.Count; index++)
                                    {
                                        // A non-matching entry is released and nulled inside the
                                        // loop. On a match the loop breaks with listEntry still
                                        // set, and the finally block releases it, so no entry is
                                        // released twice.
                                        listEntry = listEntries[index];
                                        if (listEntry.Text == valueToReturn)
                                        {
                                            valueToReturn = listEntry.Value;
                                            break;
                                        }

                                        ComHelper.Release(listEntry);
                                        listEntry = null;
                                    }
                                }
                                finally
                                {
                                    if (listEntry != null)
                                    {
                                        ComHelper.Release(listEntry);
                                    }

                                    if (listEntries != null)
                                    {
                                        ComHelper.Release(listEntries);
                                    }
                                }
                            }
                        }

                        // Date text is parsed with the control's DateDisplayFormat under
                        // CurrentUICulture and returned as a short date string. Text that does not
                        // parse is returned as it appears in the document.
                        if (!string.IsNullOrEmpty(valueToReturn)
                            && contentControl.Type == WdContentControlType.wdContentControlDate)
                        {
                            string dateFormat = contentControl.DateDisplayFormat;
                            if (DateTime.TryParseExact(valueToReturn, dateFormat, CultureInfo.CurrentUICulture, DateTimeStyles.AssumeLocal, out DateTime temp))
                            {
                                valueToReturn = temp.ToShortDateString();
                            }
                        }
                    }

                    break;
                case WdContentControlType.wdContentControlCheckBox:
                    // Checkboxes report "1" or "0", the same strings SetContentControlValue
                    // accepts besides bool text.
                    valueToReturn = contentControl.Checked ? "1" : "0";
                    break;
            }

            return valueToReturn;
        }

        
        /// <summary>
        /// Each branch writes the value and then reads it back, throwing
        /// FormFieldValueCanNotBeSetException on a mismatch. The expected value is worked out so
        /// that it matches what GetValue will return. Picture and group controls are skipped
        /// silently, and any other type not listed is logged but left unchanged.
        /// </summary>
        private void SetContentControlValue(OfficeFormField formFieldToChange, ContentControl contentControl, string value)
        {
            if (contentControl.Type != WdContentControlType.wdContentControlPicture
                && contentControl.Type != WdContentControlType.wdContentControlGroup)
            {
                this.LogDebug($"Setting value for {contentControl.Type}: {value}.");
            }

            switch (contentControl.Type)
            {
                case WdContentControlType.wdContentControlPicture:
                case WdContentControlType.wdContentControlGroup:
                    return;
                case WdContentControlType.wdContentControlRichText:
                case WdContentControlType.wdContentControlText:
                case WdContentControlType.wdContentControlBuildingBlockGallery:
                {
                    // GetValue returns an empty string while placeholder text shows, so the check
                    // compares against what a reader would see, not against the raw range text.
                    this.SetRangeText(contentControl, valueToSet: value);
                    if (this.GetValue(contentControl) != value)
                    {
                        throw new FormFieldValueCanNotBeSetException(this.Type,
                            formFieldToChange.Name,
                            value,
                            "Error",
                            "Value has not successfully been set.");
                    }

                    break;
                }
                case WdContentControlType.wdContentControlComboBox:
                case WdContentControlType.wdContentControlDropdownList:
                {
                    this.LogDebug(" setting value in content control combobox or dropdown list");
                    // An empty value skips the entry search and is written straight into the range
                    // as text.
                    string valueToSet = value;
                    bool listEntryFound = false;
                    if (!string.IsNullOrEmpty(value))
                    {
                        ContentControlListEntries listEntries = null;
                        ContentControlListEntry listEntry = null;
                        try
                        {

                            listEntries = contentControl.DropdownListEntries;

                            //find matching value entry
                            for (int index = 1; index <= listEntries.Count; index++)
                            {
                                listEntry = listEntries[index];
                                // The first pass matches on the entry's Value, so a caller can
                                // pass the stored value directly.
                                if (String.Equals(listEntry.Value, value))
                                {
                                    this.LogDebug($"Selecting listEntry for value {value}.");
                                    listEntry.Select();
                                    listEntryFound = true;
                                    break;
                                }

                                ComHelper.Release(listEntry);
                                listEntry = null;
                            }

                            //Check if there is an entry with this text, not value
                            if (!listEntryFound)
                            {
                                for (int index = 1; index <= listEntries.Count; index++)
                                {
                                    listEntry = listEntries[index];
                                    if (String.Equals(listEntry.Text, value))
                                    {
                                        this.LogDebug($"Selecting listEntry with corresponding text for value {value}.");
                                        listEntry.Select();
                                        valueToSet = listEntry.Value;
                                        listEntryFound = true;
                                        break;
                                    }

                                    ComHelper.Release(listEntry);
                                    listEntry = null;
                                }
                            }
                        }
                        finally
                        {
                            if (listEntry != null)
                            {
                                ComHelper.Release(listEntry);
                            }

                            if (listEntries != null)
                            {
                                ComHelper.Release(listEntries);
                            }
                        }
                    }

                    //no listEntry found -> set text
                    if (!listEntryFound)
                    {
                        this.LogDebug($"Value {value} was not contained as an listEntry. Setting the value directly as text.");
                        this.SetRangeText(contentControl, valueToSet);
                    }

                    // When no entry matched, valueToSet still equals value, so the written text
                    // itself must come back from GetValue.
                    if (this.GetValue(contentControl) != valueToSet)
                    {
                        throw new FormFieldValueCanNotBeSetException(this.Type,
                            formFieldToChange.Name,
                            value,
                            "Error",
                            "Value has not successfully been set.");
                    }
                    break;
                }
                case WdContentControlType.wdContentControlDate:
                {
                    string valueToSet = value;
                    string expectedValue = value;
                    // A value that parses is turned to local time and formatted with the control's
                    // DateDisplayFormat. The expected result re-parses that text under
                    // CurrentUICulture into a short date string, as GetValue does. A value that
                    // does not parse is written raw, and the same text is expected back.
                    if (DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out DateTime temp))
                    {
                        temp = temp.ToLocalTime();
                        valueToSet = temp.ToString(contentControl.DateDisplayFormat);
                        expectedValue = DateTime.TryParseExact(valueToSet, contentControl.DateDisplayFormat, CultureInfo.CurrentUICulture, DateTimeStyles.AssumeLocal, out DateTime shown)
                            ? shown.ToShortDateString() : valueToSet;
                        this.LogDebug(" successfully converted date value for content control");
                    }
                    this.SetRangeText(contentControl, valueToSet);

                    if (this.GetValue(contentControl) != expectedValue)
                    {
                        throw new FormFieldValueCanNotBeSetException(this.Type,
                            formFieldToChange.Name,
                            value,
                            "Error",
                            "Value has not successfully been set.");
                    }

                    break;
                }
                case WdContentControlType.wdContentControlCheckBox:
                {
                    bool formFieldValueToSet = false;
                    // "0" and "1" are accepted first. Anything else must parse with bool.TryParse,
                    // such as "true" or "False", or the call throws before the control is touched.
                    if ((value == "0") || (value == "1"))
                    {
                        formFieldValueToSet = value == "1";
                    }
                    else if (!bool.TryParse(value, out formFieldValueToSet))
                    {
                        throw new FormFieldValueCanNotBeSetException(this.Type,
                            formFieldToChange.Name,
                            value,
                            "Not a valid boolean",
                            "Parsing value was not successful.");
                    }

                    contentControl.Checked = formFieldValueToSet;
                    // Checked is read back after the write, and the call throws if the control did
                    // not take the new state.
                    if (contentControl.Checked != formFieldValueToSet)
                    {
                        throw new FormFieldValueCanNotBeSetException(this.Type,
                            formFieldToChange.Name,
                            value,
                            "Error",
                            "Value has not successfully been set.");
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Replaces the whole range text of the control. It is virtual so a derived class can
        /// change how text is written; every text, list and date write in this class goes through
        /// it.
        /// </summary>
        protected virtual void SetRangeText(ContentControl contentControl, string valueToSet)
        {
            Range range = null;

            try
            {
                range = contentControl.Range;

                if (range != null)
                {
                    range.Text = valueToSet;
                }
            }
            finally
            {
                if (range != null)
                {
                    ComHelper.Release(range);
                }
            }
        }
    }
}
