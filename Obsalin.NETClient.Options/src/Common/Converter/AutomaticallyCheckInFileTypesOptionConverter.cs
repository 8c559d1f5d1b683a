/*
 * Turns the '#'-separated option text that lists file types for automatic check-in into an
 * ObservableCollection of strings, and turns the collection back into text. Both directions drop
 * empty entries and duplicates and keep the order in which entries first appear, so neither the
 * collection nor the stored text holds repeats. Errors are logged and swallowed rather than passed
 * to the binding.
 */
namespace Obsalin.NETClient.Options.Common.Converter
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Windows.Data;
    using Obsalin.NETClient.Common.Extensions;

    #endregion

    /// <summary>
    ///     Converts AtutomaticallyCheckInFileTypes-Values into ObservableCollection.
    /// </summary>
    [ValueConversion(typeof(string), typeof(ObservableCollection<string>))]
    public class AutomaticallyCheckInFileTypesOptionConverter : IValueConverter
    {
        #region Public methods and operators

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The collection is created before any checks, so Convert always returns one; it is
            // empty when the value is null, not a string, empty, or when an exception occurs.
            ObservableCollection<string> automaticallyFileTypesCheckInCollection = new ObservableCollection<string>();
            bool isFileTypesValueValid = value is string;

            try
            {
                this.LogDebug("Converting option value into a list of automatically check in file names...");
                if (isFileTypesValueValid)
                {
                    string automaticallyCheckInFileTypes = value as string;
                    // Dictionary keys are compared ordinally and case-sensitively by default, so
                    // "PDF" and "pdf" are kept as separate entries.
                    var ensureAutomaticCheckInfileNamesAreUnique = new Dictionary<string, bool>();

                    if (!string.IsNullOrEmpty(automaticallyCheckInFileTypes))
                    {
                        // For example, "doc#pdf##doc#" splits into "doc", "pdf", "", "doc" and "";
                        // the loop keeps "doc" and "pdf" in that order.
                        string[] automaticallyCheckInFileTypesArray = automaticallyCheckInFileTypes.Split('#');

                        if (automaticallyCheckInFileTypesArray != null
                            && automaticallyCheckInFileTypesArray.Length > 0)
                        {
                            foreach (string currentFileType in automaticallyCheckInFileTypesArray)
                            {
                                // Empty pieces come from doubled separators and from the trailing
                                // '#' that ConvertBack writes, so skipping them lets the stored
                                // text round-trip.
                                if (!string.IsNullOrEmpty(currentFileType)
                                    && !ensureAutomaticCheckInfileNamesAreUnique.ContainsKey(currentFileType))
                                {
                                    this.LogDebug("Automatically check in filetype " + currentFileType + " loaded successfully from option value..");
                                    automaticallyFileTypesCheckInCollection.Add(currentFileType);
                                    ensureAutomaticCheckInfileNamesAreUnique.Add(currentFileType, true);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                this.LogError("Converting option value into list of automatically check in file names failed...", exc);
            }

            return automaticallyFileTypesCheckInCollection;
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This stays null when the value is not an ObservableCollection<string>, so other
            // types, including null, give null rather than an empty string.
            string automaticallyCheckInFileTypesOptionValue = null;

            try
            {
                if (value is ObservableCollection<string>)
                {
                    ObservableCollection<string> automaticallyCheckInFileTypes = value as ObservableCollection<string>;
                    string automaticallyCheckInFileTypesString = string.Empty;
                    var ensureAutomaticallyFileTypeCheckInIsUnique = new Dictionary<string, bool>();

                    foreach (string automaticallyCheckInFileType in automaticallyCheckInFileTypes)
                    {
                        // The inner catch logs a failing entry and skips it, and the remaining
                        // entries are still written.
                        try
                        {
                            if (!string.IsNullOrEmpty(automaticallyCheckInFileType)
                                && !ensureAutomaticallyFileTypeCheckInIsUnique.ContainsKey(automaticallyCheckInFileType))
                            {
                                ensureAutomaticallyFileTypeCheckInIsUnique.Add(automaticallyCheckInFileType, true);
                                // Each accepted entry is followed by '#', so ["doc","pdf"] becomes
                                // "doc#pdf#" and an empty collection becomes an empty string.
                                automaticallyCheckInFileTypesString = string.Concat(automaticallyCheckInFileTypesString, automaticallyCheckInFileType, "#");
                            }
                        }
                        catch (Exception e)
                        {
                            this.LogError("An unexpected exception has occured.", e);
                        }
                    }

                    automaticallyCheckInFileTypesOptionValue = automaticallyCheckInFileTypesString;
                }
            }
            catch (Exception exc)
            {
                this.LogError("Converting list of automatically check in file names into option value string failed...", exc);
            }

            return automaticallyCheckInFileTypesOptionValue;
        }

        #endregion
    }
}
