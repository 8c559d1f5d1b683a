using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Exceptions;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Interfaces;
using Microsoft.Office.Interop.Word;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Wrapper
{
    [ExcludeFromCodeCoverage]
    public class ContentControlWrapper : IWordFormFieldWrapper
    {
        public OfficeFormFieldType Type => OfficeFormFieldType.ContentControl;

        private string GetName(ContentControl contentControl)
        {
            string name = contentControl.Tag;
            if (string.IsNullOrEmpty(name))
            {
                name = contentControl.Title;
            }

            return name;
        }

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
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
                            }
                        }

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
                                        listEntry = listEntries[index];
                                        if (listEntry.Text == valueToReturn)
                                        {
                                            valueToReturn = listEntry.Value;
                                            break;
                                        }
                                    }
                                }
                                finally
                                {
                                    if (listEntry != null)
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(listEntry);
                                    }

                                    if (listEntries != null)
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(listEntries);
                                    }
                                }
                            }
                        }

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
                    valueToReturn = contentControl.Checked ? "1" : "0";
                    break;
            }

            return valueToReturn;
        }

        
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
                                if (String.Equals(listEntry.Value, value))
                                {
                                    this.LogDebug($"Selecting listEntry for value {value}.");
                                    listEntry.Select();
                                    listEntryFound = true;
                                    break;
                                }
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
                                }
                            }
                        }
                        finally
                        {
                            if (listEntry != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(listEntry);
                            }

                            if (listEntries != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(listEntries);
                            }
                        }
                    }

                    //no listEntry found -> set text
                    if (!listEntryFound)
                    {
                        this.LogDebug($"Value {value} was not contained as an listEntry. Setting the value directly as text.");
                        this.SetRangeText(contentControl, valueToSet);
                    }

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
                    if (DateTime.TryParse(value, out DateTime temp))
                    {
                        temp = temp.ToLocalTime();
                        valueToSet = temp.ToString(contentControl.DateDisplayFormat);
                        this.LogDebug(" successfully converted date value for content control");
                    }
                    this.SetRangeText(contentControl, valueToSet);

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
                case WdContentControlType.wdContentControlCheckBox:
                {
                    bool formFieldValueToSet = false;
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
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
                }
            }
        }
    }
}
