/*
 * Maps the checked-out document opening option, stored as three flags such as "D1:E0:V0", to a
 * CheckedOutDocumentOpeningMode and back. Exactly one flag set to 1 selects a mode: D shows the
 * edit-or-view dialog, E always opens for editing and V always opens for viewing. Convert falls
 * back to ShowEditOrViewDialog for any text it does not recognise. ConvertBack returns null for
 * input that is not a mode.
 */
namespace Obsalin.NETClient.Options.Common.Converter
{
    #region Usings

    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Windows.Data;

    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.Common.Helpers;

    #endregion

    /// <summary>
    /// Converts "purpose of document opening" value into
    /// a custom datatype called CheckedOutDocumentOpeningMode 
    /// vice versa.
    /// </summary>
    [ValueConversion(typeof(string), typeof(CheckedOutDocumentOpeningMode))]
    public class CheckedOutDocumentOpeningModeOptionConverter : IValueConverter
    {
        #region Constants

        /// <summary>
        /// The pattern is not anchored, so Match succeeds when it appears anywhere in the text; the
        /// exact comparisons below decide the mode.
        /// </summary>
        private const string REGEX_FOR_PURPOSEOFDOCUMENTOPENING_OPT_VALUE = @"(D)[0,1](:E)[0,1](:V)[0,1]";

        protected const string PURPOSEOFDOCUMENTOPENING_SETTINGS_SHOWDIALOG = "D1:E0:V0";

        protected const string PURPOSEOFDOCUMENTOPENING_SETTINGS_SHOWDIALOG_EDIT = "D0:E1:V0";

        protected const string PURPOSEOFDOCUMENTOPENING_SETTINGS_SHOWDIALOG_VIEW = "D0:E0:V1";

        #endregion

        #region Public methods and operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isValueStringType = value is string;
            // This default is also the result for non-string input, for text the regex does not
            // match and after an exception, so Convert never returns null.
            CheckedOutDocumentOpeningMode convertedValue = CheckedOutDocumentOpeningMode.ShowEditOrViewDialog;

            if (isValueStringType)
            {
                try
                {
                    string purposeOfDocumentSettings = value as string;
                    Regex r = new Regex(REGEX_FOR_PURPOSEOFDOCUMENTOPENING_OPT_VALUE);

                    if (r.Match(purposeOfDocumentSettings).Success)
                    {
                        // The comparison ignores case, so "d0:e1:v0" is read as AlwaysEdit.
                        if (string.Equals(purposeOfDocumentSettings, PURPOSEOFDOCUMENTOPENING_SETTINGS_SHOWDIALOG, StringComparison.InvariantCultureIgnoreCase)
                            )
                        {
                            convertedValue = CheckedOutDocumentOpeningMode.ShowEditOrViewDialog;
                        }
                        else if (string.Equals(purposeOfDocumentSettings, PURPOSEOFDOCUMENTOPENING_SETTINGS_SHOWDIALOG_EDIT, StringComparison.InvariantCultureIgnoreCase)
                            )
                        {
                            convertedValue = CheckedOutDocumentOpeningMode.AlwaysEdit;
                        }
                        else if (string.Equals(purposeOfDocumentSettings, PURPOSEOFDOCUMENTOPENING_SETTINGS_SHOWDIALOG_VIEW, StringComparison.InvariantCultureIgnoreCase)
                            )
                        {
                            convertedValue = CheckedOutDocumentOpeningMode.AlwaysView;
                        }
                        else
                        {
                            // Text that fits the pattern but matches none of the three constants,
                            // such as "D1:E1:V0" or "D0:E0:V0", falls back to showing the dialog.
                            convertedValue = CheckedOutDocumentOpeningMode.ShowEditOrViewDialog;
                        }
                    }
                }
                catch (Exception exc)
                {
                    this.LogError("Converting value of option 'checked out document opening mode' into CheckedOutDocumentOpeningMode datatype failed.", exc);
                }
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string convertedValue = null;

            try
            {
                if (value is CheckedOutDocumentOpeningMode)
                {
                    CheckedOutDocumentOpeningMode settingValue = (CheckedOutDocumentOpeningMode)value;
                    // Each of the three flags is set separately, so every mode turns only its own
                    // flag to "1" and leaves the others at "0".
                    string showDialogValue = "1";
                    string alwaysEditValue = "0";
                    string alwaysViewValue = "0";

                    if (settingValue != CheckedOutDocumentOpeningMode.ShowEditOrViewDialog)
                    {
                        showDialogValue = "0";
                    }

                    if (settingValue == CheckedOutDocumentOpeningMode.AlwaysEdit)
                    {
                        alwaysEditValue = "1";
                    }

                    if (settingValue == CheckedOutDocumentOpeningMode.AlwaysView)
                    {
                        alwaysViewValue = "1";
                    }

                    // For example, AlwaysView gives "D0:E0:V1", which equals
                    // PURPOSEOFDOCUMENTOPENING_SETTINGS_SHOWDIALOG_VIEW, so Convert reads it back
                    // as AlwaysView.
                    convertedValue = "D" + showDialogValue + ":E" + alwaysEditValue + ":V" + alwaysViewValue;
                }
            }
            catch (Exception exc)
            {
                this.LogError("Converting back value of option 'checked out document opening mode' into option value string failed.", exc);
            }

            return convertedValue;
        }

        #endregion
    }
}
