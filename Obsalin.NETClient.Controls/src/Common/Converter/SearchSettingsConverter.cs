/*
 * Turns a search view model (index data search or direct search) into one of several display
 * forms: a two-column WPF Grid of label/value rows, a newline-separated tooltip string, or a short
 * title. Convert reads the wanted form from the binding parameter and hands the value to
 * ConvertValue, which picks the method for that view model by its SearchType. That method calls
 * ConvertIndexDataSearch or ConvertDirectSearch, which build the grid, the string and the title
 * together in one pass over the search settings and return only the requested one. The grid is
 * null for text forms, so the grid helpers do nothing there. GetTitle, GetToolTip and
 * GetSearchDetails skip Convert and call the same builders directly.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.Controls.Common.Interfaces.Search;
using Obsalin.NETClient.Controls.Common.Search;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.Common.Helpers;
    using Obsalin.NETClient.Common.IndexServerFW.Content;
    using Obsalin.NETClient.Controls.Common.Extensions;

    /// <summary>
    ///     Converts search settings to UI representation
    /// </summary>
    [ValueConversion(typeof(ISearchExtensionViewModel), typeof(Grid))]
    [ValueConversion(typeof(ISearchExtensionViewModel), typeof(string))]
    public class SearchSettingsConverter : IValueConverter
    {
        #region Fields

        /// <summary>
        /// Created once per converter and reused by ConvertDirectSearch to turn a SearchScope value
        /// into localized text, using Messages.ResourceManager as the parameter.
        /// </summary>
        private readonly EnumValueToLocalizedStringConverter _enumValueToLocalizedStringConverter;

        #endregion

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="SearchSettingsConverter" /> class.
        /// </summary>
        public SearchSettingsConverter()
        {
            _enumValueToLocalizedStringConverter = new EnumValueToLocalizedStringConverter();
        }

        #endregion

        #region IValueConverter Members

        /// <summary>
        ///     Converts search settings into the represantation, defined in parameter.
        /// </summary>
        /// <param name="value">The value to convert. It must be sort of OBSALIN search settings.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter: Grid or string.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Converted search settings</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays null on every path that fails, on unsupported values and on parse problems, so
            // the binding then receives null rather than an exception.
            object convertedValue = null;
            try
            {
                // Both interfaces pass this check, but ConvertValue only produces a result for an
                // ISearchExtensionViewModel, so a bare ISearchModel passes here and still ends up
                // as null.
                bool isTypeCorrect = value is ISearchExtensionViewModel || value is ISearchModel;
                // Grid is the form used when the parameter is missing or is neither the enum nor a
                // string.
                var searchSettingsConversionType = SearchSettingsConversionType.Grid;

                // The parameter may be the enum value itself or its name as a string, which is
                // parsed case-insensitively; if Enum.TryParse fails, it writes the enum's default
                // value into the variable, replacing the Grid preset.
                if (parameter is SearchSettingsConversionType)
                {
                    //-> parameter is Type
                    searchSettingsConversionType = (SearchSettingsConversionType) parameter;
                }
                else if (parameter is string)
                {
                    //-> parameter == Type as string
                    Enum.TryParse((string) parameter, true, out searchSettingsConversionType);
                }

                if (isTypeCorrect)
                {
                    // Both grid forms create WPF elements, so the work is passed as a delegate to
                    // DispatcherHelper.CheckInvokeOnUI. The delegate writes the captured
                    // convertedValue, and that result only reaches the return statement if the
                    // helper runs the delegate before it returns.
                    if (searchSettingsConversionType == SearchSettingsConversionType.Grid ||
                        searchSettingsConversionType == SearchSettingsConversionType.ShortGrid)
                    {
                        DispatcherHelper.CheckInvokeOnUI(() =>
                        {
                            // Exceptions inside the delegate are caught and logged here with their
                            // details. The outer catch only writes a debug message without the
                            // exception.
                            try
                            {
                                convertedValue = ConvertValue(value, searchSettingsConversionType);
                            }
                            catch (Exception ex)
                            {
                                this.LogError("An error occured while converting search settings to a grid: ", ex);
                            }
                        });
                    }
                    else
                    {
                        // Text forms create no UI elements and run directly on the calling thread.
                        convertedValue = ConvertValue(value, searchSettingsConversionType);

                        // Trim removes leading and trailing whitespace, including any newline left
                        // at the ends of the tooltip or title text.
                        if (convertedValue is string)
                        {
                            convertedValue = (convertedValue as string).Trim();
                        }
                    }
                }
            }
            catch
            {
                // Any failure outside the delegate is swallowed after a debug log, and the method
                // returns whatever convertedValue holds, usually null.
                this.LogDebug("An error occured while converting search settings.");
            }

            return convertedValue;
        }

        /// <summary>
        ///     There's no need for this method.
        /// </summary>
        /// <param name="value">-</param>
        /// <param name="targetType">-</param>
        /// <param name="parameter">-</param>
        /// <param name="culture">-</param>
        /// <returns>-</returns>
        [Obsolete]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way, and this method always returns null whatever it is given.
            return null;
        }

        /// <summary>
        ///     Gets the formatted search settings for the current context menu.
        /// </summary>
        /// <param name="vm">The docview model.</param>
        /// <returns>Formatted search settings.</returns>
        /// <exception cref="System.ArgumentNullException">vm</exception>
        public virtual Grid GetSearchDetails([NotNull] IndexDataSearchViewModel vm)
        {
            // Unlike Convert, nothing is dispatched here, so the Grid is built on the calling
            // thread. The cast result is null when the view model has no model or no
            // SearchDataProvider.
            if (vm == null)
            {
                throw new ArgumentNullException(nameof(vm));
            }

            return (Grid) ConvertIndexDataSearchViewModel(vm, SearchSettingsConversionType.ShortGrid);
        }

        /// <summary>
        ///     Gets the title for the specified direct search or index data search.
        /// </summary>
        /// <param name="viewModel">The direct search or index data search.</param>
        /// <returns>The title of the specified search setting.</returns>
        /// <exception cref="ArgumentNullException">viewModel</exception>
        public virtual string GetTitle([NotNull] ISearchExtensionViewModel viewModel)
        {
            // Takes the model from whichever concrete view model this is. For any other type, or
            // for a null viewModel, searchModel becomes null, and the overload then throws
            // ArgumentNullException for searchModel, not for viewModel.
            var searchModel = (ISearchModel)(viewModel as DirectSearchViewModel)?.DirectSearchModel ??
                              (viewModel as IndexDataSearchViewModel)?.Model;
            return GetTitle(searchModel, viewModel);
        }

        /// <summary>
        ///     Gets the title for the specified search settings.
        /// </summary>
        /// <param name="searchModel">The search settings.</param>
        /// <param name="viewModel">The search view model.</param>
        /// <returns>The title of the specified search settings.</returns>
        /// <exception cref="ArgumentNullException">
        ///     searchModel
        ///     or
        ///     viewModel
        /// </exception>
        /// <exception cref="System.ArgumentException">Both model and view model must have the compatible search types.</exception>
        public virtual string GetTitle([NotNull] ISearchModel searchModel, [NotNull] ISearchExtensionViewModel viewModel)
        {
            if (searchModel == null)
            {
                throw new ArgumentNullException(nameof(searchModel));
            }

            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            // A model and a view model of different search kinds are rejected before any type
            // matching, for example a direct search model paired with an index search view model.
            if (searchModel.SearchType != viewModel.SearchType)
            {
                throw new ArgumentException("Both model and view model must have the compatible search types.");
            }

            // The pairs are matched by concrete type; the first pair needs both a DirectSearch and
            // a DirectSearchViewModel.
            var model = searchModel as DirectSearch;
            var vm = viewModel as DirectSearchViewModel;

            if (model != null && vm != null)
            {
                // The title form of a direct search is the search term (or "*" when it is empty),
                // followed by the filter terms when there are any.
                return (string) ConvertDirectSearch(model, SearchSettingsConversionType.RecentSearchTitle, vm);
            }

            var indexDataSearch = searchModel as IndexDataSearch;
            var indexDataSearchViewModel = viewModel as IndexDataSearchViewModel;

            if (indexDataSearch != null && indexDataSearchViewModel != null)
            {
                // The title form of an index data search is the first non-empty setting value,
                // picked in the order laid out in ConvertIndexDataSearch.
                return (string) ConvertIndexDataSearch(indexDataSearch, SearchSettingsConversionType.RecentSearchTitle,
                    indexDataSearchViewModel);
            }

            // Reached when the types pass the SearchType check but neither concrete pair matches.
            return null;
        }

        /// <summary>
        ///     Gets the tool tip for the specified direct search or index data search.
        /// </summary>
        /// <param name="viewModel">The direct search or index data search.</param>
        /// <returns>The title of the specified search setting.</returns>
        /// <exception cref="ArgumentNullException">viewModel</exception>
        public virtual string GetToolTip([NotNull] ISearchExtensionViewModel viewModel)
        {
            // Takes the model the same way as GetTitle, so a null or unknown view model also ends
            // in ArgumentNullException for searchModel.
            var searchModel = (ISearchModel)(viewModel as DirectSearchViewModel)?.DirectSearchModel ??
                              (viewModel as IndexDataSearchViewModel)?.Model;
            return GetToolTip(searchModel, viewModel);
        }

        /// <summary>
        ///     Gets the tool tip for the specified search settings.
        /// </summary>
        /// <param name="searchModel">The search settings.</param>
        /// <param name="viewModel">The search view model.</param>
        /// <returns>The title of the specified search settings.</returns>
        /// <exception cref="ArgumentNullException">
        ///     searchModel
        ///     or
        ///     viewModel
        /// </exception>
        /// <exception cref="System.ArgumentException">Both model and view model must have the compatible search types.</exception>
        public virtual string GetToolTip([NotNull] ISearchModel searchModel, [NotNull] ISearchExtensionViewModel viewModel)
        {
            if (searchModel == null)
            {
                throw new ArgumentNullException(nameof(searchModel));
            }

            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            if (searchModel.SearchType != viewModel.SearchType)
            {
                throw new ArgumentException("Both model and view model must have the compatible search types.");
            }

            var model = searchModel as DirectSearch;
            var vm = viewModel as DirectSearchViewModel;

            if (model != null && vm != null)
            {
                // In the tooltip form the folder lookup is skipped: a direct search leaves out the
                // search area row, and an index search shows the current-folder line without a
                // folder name.
                return (string) ConvertDirectSearch(model, SearchSettingsConversionType.RecentSearchToolTip, vm);
            }

            var indexDataSearch = searchModel as IndexDataSearch;
            var indexDataSearchViewModel = viewModel as IndexDataSearchViewModel;

            if (indexDataSearch != null && indexDataSearchViewModel != null)
            {
                return (string) ConvertIndexDataSearch(indexDataSearch, SearchSettingsConversionType.RecentSearchToolTip,
                    indexDataSearchViewModel);
            }

            // Reached when neither concrete model/view-model pair matches.
            return null;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Adds one column text to the specified search settings grid.
        /// </summary>
        /// <param name="searchSettingsGrid">The search settings grid.</param>
        /// <param name="text">The text.</param>
        /// <param name="topMargin">Top margin.</param>
        /// <param name="bottomMargin">Bottom margin.</param>
        protected virtual void AddColumnTextBlock(Grid searchSettingsGrid, string text, int topMargin = 5,
            int bottomMargin = 3)
        {
            // A null grid makes this a no-op, which lets the text-only conversions call it without
            // checking.
            if (searchSettingsGrid != null)
            {
                // Every call appends one Auto-height row, so rows appear in the order the calls
                // are made.
                var rowDefinition = new RowDefinition
                {
                    Height = GridLength.Auto
                };

                searchSettingsGrid.RowDefinitions.Add(rowDefinition);

                // Interpolation turns a null text into an empty string instead of passing null to
                // the TextBlock.
                var textBlock = new TextBlock
                {
                    Text = $"{text}",
                    TextTrimming = TextTrimming.CharacterEllipsis,
                    TextWrapping = TextWrapping.WrapWithOverflow,
                    Margin = new System.Windows.Thickness(0, topMargin, 0, bottomMargin)
                };

                // Spanning both columns made by CreateSettingsGrid lets a heading or a
                // free-standing line use the full width instead of only the narrow label column.
                textBlock.SetValue(Grid.ColumnProperty, 0);
                textBlock.SetValue(Grid.ColumnSpanProperty, 2);
                // The row index is the row just added. For example, after the third row is added
                // Count is 3, so the block goes into row 2.
                textBlock.SetValue(Grid.RowProperty, searchSettingsGrid.RowDefinitions.Count - 1);

                searchSettingsGrid.Children.Add(textBlock);
            }
        }

        /// <summary>
        ///     Adds two columns text to the specified search settings grid.
        /// </summary>
        /// <param name="searchSettingsGrid">The search settings grid.</param>
        /// <param name="label">The label.</param>
        /// <param name="value">The value.</param>
        /// <param name="topMargin">Top margin.</param>
        /// <param name="bottomMargin">Bottom margin.</param>
        protected virtual void AddColumnTextBlocks(Grid searchSettingsGrid, string label, string value,
            int topMargin = 0, int bottomMargin = 0)
        {
            // A null grid makes this a no-op, so text-only conversions can call it unchecked.
            if (searchSettingsGrid != null)
            {
                var rowDefinition = new RowDefinition
                {
                    Height = GridLength.Auto
                };

                searchSettingsGrid.RowDefinitions.Add(rowDefinition);

                //-> Create label TextBlock and add it to the grid
                var labelTextBlock = new TextBlock
                {
                    Text = $"{label}: ",
                    TextTrimming = TextTrimming.CharacterEllipsis,
                    TextWrapping = TextWrapping.WrapWithOverflow,
                    Margin = new System.Windows.Thickness(0, topMargin, 5, bottomMargin)
                };

                // The label goes into column 0, whose width is Auto, and gets a ": " suffix and a
                // right margin of 5 that separates it from the value.
                labelTextBlock.SetValue(Grid.ColumnProperty, 0);
                labelTextBlock.SetValue(Grid.RowProperty, searchSettingsGrid.RowDefinitions.Count - 1);

                //-> Create value TextBlock and add it to the grid
                var valueTextBlock = new TextBlock
                {
                    Text = value,
                    TextTrimming = TextTrimming.CharacterEllipsis,
                    TextWrapping = TextWrapping.WrapWithOverflow,
                    Margin = new System.Windows.Thickness(0, topMargin, 0, bottomMargin)
                };

                // The value goes into the Star-width column 1 in the same row, so long values wrap
                // or are trimmed there instead of pushing the label aside.
                valueTextBlock.SetValue(Grid.ColumnProperty, 1);
                valueTextBlock.SetValue(Grid.RowProperty, searchSettingsGrid.RowDefinitions.Count - 1);

                // Both blocks are positioned before they are added and share the row index taken
                // from the row just appended.
                searchSettingsGrid.Children.Add(labelTextBlock);
                searchSettingsGrid.Children.Add(valueTextBlock);
            }
        }

        /// <summary>
        ///     Adds the text line to search settings string.
        /// </summary>
        /// <param name="searchSettingsString">The search settings string.</param>
        /// <param name="label">The label.</param>
        /// <param name="value">The value.</param>
        /// <returns>The new search settings string</returns>
        protected virtual string AddTextLineToString(string searchSettingsString, string label, string value = null)
        {
            // Every line ends in "\n", so callers trim the trailing newline once at the end. For
            // example, label "Mask" with value "Invoices" appends "Mask: Invoices\n", and with no
            // value only "Mask\n" is appended.
            if (value != null)
            {
                return searchSettingsString + $"{label}: {value}\n";
            }
            return searchSettingsString + $"{label}\n";
        }

        /// <summary>
        ///     Converts the direct search view model.
        /// </summary>
        /// <param name="directSearchViewModel">The direct search view model.</param>
        /// <param name="searchSettingsConversionType">Type of the value on which the converter will be parsed.</param>
        /// <returns>Converted string</returns>
        protected virtual object ConvertDirectSearchViewModel(DirectSearchViewModel directSearchViewModel,
            SearchSettingsConversionType searchSettingsConversionType)
        {
            // A null view model gives null, and so does a view model whose model or connection is
            // missing, through ConvertDirectSearch.
            if (directSearchViewModel == null)
            {
                return null;
            }

            Grid grid = null;
            var text = string.Empty;
            // ConvertDirectSearch returns only the form asked for, which is then sorted below into
            // either grid or text.
            var converted = ConvertDirectSearch(directSearchViewModel.DirectSearchModel, searchSettingsConversionType,
                directSearchViewModel);

            // For text forms grid stays null, so the result-count rows added below do nothing
            // there.
            if (searchSettingsConversionType == SearchSettingsConversionType.Grid ||
                searchSettingsConversionType == SearchSettingsConversionType.ShortGrid)
            {
                grid = converted as Grid;
            }
            else
            {
                text = converted as string;
            }

            //-> Highlight current search
            if (directSearchViewModel.SearchWorker != null && directSearchViewModel.SearchWorker.IsFinished)
            {
                // Result counts are shown only once the search worker has finished. A term such as
                // " (12)" loses its leading space, then "(", then ")", which leaves "12".
                if (!string.IsNullOrEmpty(directSearchViewModel.OBSALINNumberOfResultsTerm))
                {
                    var numberOfResultsString =
                            directSearchViewModel.OBSALINNumberOfResultsTerm.TrimStart(' ')
                                .TrimStart('(')
                                .TrimEnd(')');

                    // The first result row gets a top margin of 5 so it stands apart from the
                    // settings rows above it; the Outlook row that follows has no margin.
                    AddColumnTextBlocks(grid, Messages.FindResultsInObsalin,
                        numberOfResultsString, 5, 0);
                }

                if (!string.IsNullOrEmpty(directSearchViewModel.OutlookNumberOfResultsTerm))
                {
                    var numberOfResultsString =
                            directSearchViewModel.OutlookNumberOfResultsTerm.TrimStart(' ')
                                .TrimStart('(')
                                .TrimEnd(')');

                    AddColumnTextBlocks(grid, Messages.FindResultsInOutlook,
                        numberOfResultsString, 0, 0);
                }
            }

            // Removes any newlines left at the end of the text form.
            if (!string.IsNullOrEmpty(text))
            {
                text = text.TrimEnd('\n');
            }

            // Only the Grid form returns the grid with any result rows; every other form returns
            // the text.
            if (searchSettingsConversionType == SearchSettingsConversionType.Grid)
            {
                return grid;
            }

            return text;
        }

        /// <summary>
        ///     Converts the index data search.
        /// </summary>
        /// <param name="indexDataSearch">The index data search.</param>
        /// <param name="searchSettingsConversionType">Type of the value on which the converter will be parsed.</param>
        /// <param name="vm">The vm.</param>
        /// <returns>Converted string</returns>
        protected virtual object ConvertIndexDataSearch(IndexDataSearch indexDataSearch,
            SearchSettingsConversionType searchSettingsConversionType,
            IndexDataSearchViewModel vm)
        {
            // Returns null without a model or without a SearchDataProvider on the view model. In
            // that case GetSearchDetails also yields a null Grid.
            if (indexDataSearch == null || vm?.SearchDataProvider == null)
            {
                return null;
            }

            // All three outputs are built side by side by the same sequence of checks, and the
            // grid exists only for the two grid forms.
            var isGridConversion = searchSettingsConversionType == SearchSettingsConversionType.Grid ||
                                   searchSettingsConversionType == SearchSettingsConversionType.ShortGrid;
            Grid searchSettingsGrid = isGridConversion ? CreateSettingsGrid() : null;
            var searchSettingsString = string.Empty;
            // The title keeps the first non-empty value offered, in this order: full text, short
            // name, document date, filing date, first filled index value (title form only),
            // additional text, object type, filed by, expiry date, file name, notes text, the
            // current-folder label, and finally the mask name.
            var searchSettingsTitle = string.Empty;

            //-> Document mask
            var mask = vm.GetDocMask(indexDataSearch.DocMaskId);
            // When the mask lookup returns nothing, both the mask row and the whole index data
            // field section are left out.
            EloixClient.IndexServer.DocMask docMask = mask != null ? mask.DocMask : null;

            // The mask row comes first in the grid and the string, but the mask name only feeds
            // the title at the very end, so any other filled field wins over it.
            if (docMask != null)
            {
                AddColumnTextBlocks(searchSettingsGrid, Messages.SearchMask, docMask.name, 0, 0);
                searchSettingsString = AddTextLineToString(searchSettingsString, Messages.SearchMask, docMask.name);
            }

            //-> Full text
            var fullText = indexDataSearch.FullText;

            if (!string.IsNullOrEmpty(fullText))
            {
                AddColumnTextBlocks(searchSettingsGrid, Messages.FullText, fullText, 0, 0);
                searchSettingsString = AddTextLineToString(searchSettingsString, Messages.FullText, fullText);
                searchSettingsTitle = GetNewValueIfNoOldOneExists(searchSettingsTitle, fullText);
            }

            //-> Short name
            var shortName = indexDataSearch.ShortName;

            if (!string.IsNullOrEmpty(shortName))
            {
                AddColumnTextBlocks(searchSettingsGrid, Messages.BriefDescription, shortName, 0, 0);
                searchSettingsString = AddTextLineToString(searchSettingsString, Messages.BriefDescription, shortName);
                searchSettingsTitle = GetNewValueIfNoOldOneExists(searchSettingsTitle, shortName);
            }

            //-> Document date
            var formattedDate = FormatDate(indexDataSearch.DocumentDate);

            // FormatDate returns an empty string when neither end of the range is set, and then
            // the row is skipped.
            if (!string.IsNullOrEmpty(formattedDate))
            {
                AddColumnTextBlocks(searchSettingsGrid, Messages.Date, formattedDate, 0, 0);
                searchSettingsString = AddTextLineToString(searchSettingsString, Messages.Date,
                    formattedDate);
                searchSettingsTitle = GetNewValueIfNoOldOneExists(searchSettingsTitle, formattedDate);
            }

            //-> Filing date
            var formattedFilingDate = FormatDate(indexDataSearch.FilingDate);

            if (!string.IsNullOrEmpty(formattedFilingDate))
            {
                AddColumnTextBlocks(searchSettingsGrid, Messages.CheckInDate, formattedFilingDate, 0, 0);
                searchSettingsString = AddTextLineToString(searchSettingsString, Messages.CheckInDate,
                    formattedFilingDate);
                searchSettingsTitle = GetNewValueIfNoOldOneExists(searchSettingsTitle, formattedFilingDate);
            }

            //-> First filled index line value as title
            if (searchSettingsConversionType == SearchSettingsConversionType.RecentSearchTitle &&
                string.IsNullOrEmpty(searchSettingsTitle))
            {
                // The index values are consulted only for the title form and only when no earlier
                // field gave a title. The first non-empty value in the dictionary's enumeration
                // order is taken, and the loop breaks after it.
                foreach (var filterId in indexDataSearch.IndexLineValues.Keys)
                {
                    var filter = indexDataSearch.IndexLineValues[filterId];

                    if (!string.IsNullOrEmpty(filter))
                    {
                        searchSettingsTitle = GetNewValueIfNoOldOneExists(searchSettingsTitle, filter);
                        break;
                    }
                }
            }

            //-> Additional text
            var additionalText = indexDataSearch.AdditionalText;

            if (!string.IsNullOrEmpty(additionalText))
            {
                AddColumnTextBlocks(searchSettingsGrid, Messages.AdditionalText, additionalText, 0, 0);
                searchSettingsString = AddTextLineToString(searchSettingsString, Messages.AdditionalText,
                    additionalText);
                searchSettingsTitle = GetNewValueIfNoOldOneExists(searchSettingsTitle, additionalText);
            }

            //-> Object type
            var objectType = vm.GetObjectType(indexDataSearch.ObjectType, indexDataSearch.SordTypeId);

            // The row needs a resolved object type and an ObjectType other than Unknown.
            if (objectType != null && indexDataSearch.ObjectType != IXObjectType.Unknown)
            {
                AddColumnTextBlocks(searchSettingsGrid, Messages.EntryType, objectType.Text, 0, 0);
                searchSettingsString = AddTextLineToString(searchSettingsString, Messages.EntryType, objectType.Text);
                searchSettingsTitle = GetNewValueIfNoOldOneExists(searchSettingsTitle, objectType.Text);
            }

            //-> Check in
            var filedBy = indexDataSearch.FiledBy;

            if (!string.IsNullOrEmpty(filedBy))
            {
                AddColumnTextBlocks(searchSettingsGrid, Messages.CheckedInBy, filedBy, 0, 0);
                searchSettingsString = AddTextLineToString(searchSettingsString, Messages.CheckedInBy, filedBy);
                searchSettingsTitle = GetNewValueIfNoOldOneExists(searchSettingsTitle, filedBy);
            }

            //-> Expiry date
            var formattedExpiryDate = FormatDate(indexDataSearch.ExpiryDate);

            if (!string.IsNullOrEmpty(formattedExpiryDate))
            {
                AddColumnTextBlocks(searchSettingsGrid, Messages.ExpiryDate, formattedExpiryDate, 0, 0);
                searchSettingsString = AddTextLineToString(searchSettingsString, Messages.ExpiryDate,
                    formattedExpiryDate);
                searchSettingsTitle = GetNewValueIfNoOldOneExists(searchSettingsTitle, formattedExpiryDate);
            }

            //-> File name
            var fileName = indexDataSearch.FileName;

            if (!string.IsNullOrEmpty(fileName))
            {
                AddColumnTextBlocks(searchSettingsGrid, Messages.FileName, fileName, 0, 0);
                searchSettingsString = AddTextLineToString(searchSettingsString, Messages.FileName, fileName);
                searchSettingsTitle = GetNewValueIfNoOldOneExists(searchSettingsTitle, fileName);
            }

            //-> Notes
            var notesText = indexDataSearch.NotesText;
            // Notes need both non-empty text and a note type that can be resolved. The row shows
            // the text combined with the type name through the NotesInNotesTypeList format, but
            // the title takes only the raw text.
            var notesType = vm.GetNoteType(indexDataSearch.NoteType);

            if (!string.IsNullOrEmpty(notesText) && notesType != null)
            {
                AddColumnTextBlocks(searchSettingsGrid, Messages.Notes,
                    string.Format(Messages.NotesInNotesTypeList, notesText, notesType.Text), 0, 0);
                searchSettingsString = AddTextLineToString(searchSettingsString, Messages.Notes,
                    string.Format(Messages.NotesInNotesTypeList, notesText, notesType.Text));
                searchSettingsTitle = GetNewValueIfNoOldOneExists(searchSettingsTitle, notesText);
            }

            //-> Search only in currently selected archive folder
            var searchOnlyInCurrentlySelectedDirectory = indexDataSearch.SearchOnlyInCurrentlySelectedDirectory;

            // This line has no label and is added with AddColumnTextBlock, so it spans both grid
            // columns.
            if (searchOnlyInCurrentlySelectedDirectory)
            {
                var fullPath = string.Empty;

                // The tooltip form skips the folder lookup on the connection. Any exception from
                // the lookup leaves fullPath empty, so the line still appears without a folder
                // name.
                if (searchSettingsConversionType != SearchSettingsConversionType.RecentSearchToolTip)
                {
                    try
                    {
                        var id = vm.SearchDataProvider.SelectedArchiveFolderId;
                        FWFolder folder = vm.SearchDataProvider.IxConnection.Content.GetFolder(id);
                        fullPath = $" (\"{folder.Name}\")";
                    }
                    catch
                    {
                    }
                }

                // Trim('.') removes periods at both ends of the message before the quoted folder
                // name in parentheses is appended.
                var searchOnlyInCurrentlySelectedDirectoryMessage =
                    Messages.SearchOnlyInActuallySelectedArchiveFolder.Trim('.') + fullPath;
                AddColumnTextBlock(searchSettingsGrid, searchOnlyInCurrentlySelectedDirectoryMessage, 0, 0);
                searchSettingsString = AddTextLineToString(searchSettingsString,
                    searchOnlyInCurrentlySelectedDirectoryMessage);
                // The title uses the separate SearchScope_CurrentFolder message, not the folder
                // name.
                searchSettingsTitle = GetNewValueIfNoOldOneExists(searchSettingsTitle,
                    Messages.SearchScope_CurrentFolder);
            }

            //-> Search Mode
            var searchMode = indexDataSearch.SearchMode;
            var searchModeString = string.Empty;

            // Only the Or mode produces a row; any other mode leaves the string empty, and nothing
            // is shown.
            if (searchMode == IXSearchMode.Or)
            {
                searchModeString = Messages.SearchMode_OR;
            }

            if (!string.IsNullOrEmpty(searchModeString))
            {
                AddColumnTextBlocks(searchSettingsGrid, Messages.SearchMode, searchModeString, 0, 0);
                searchSettingsString = AddTextLineToString(searchSettingsString, Messages.SearchMode, searchModeString);
            }

            //-> Index data structure
            if (docMask != null && indexDataSearch.IndexLineValues != null)
            {
                var addedIndexDataFieldsTitle = false;

                foreach (var lineId in indexDataSearch.IndexLineValues.Keys)
                {
                    foreach (EloixClient.IndexServer.DocMaskLine docMaskLine in docMask.lines)
                    {
                        if (docMaskLine != null && docMaskLine.id == lineId)
                        {
                            var filterName = docMaskLine.name;
                            var filterValue = indexDataSearch.IndexLineValues[lineId];

                            if (!string.IsNullOrEmpty(filterName) && !string.IsNullOrEmpty(filterValue))
                            {
                                //-> If the index data structure is not empty and the current converted type is not Short Grid, print the index
                                //   data structure label
                                if (searchSettingsConversionType != SearchSettingsConversionType.ShortGrid &&
                                    !addedIndexDataFieldsTitle)
                                {
                                    AddColumnTextBlock(searchSettingsGrid, Messages.IndexDataFields, 5, 3);
                                    searchSettingsString = AddTextLineToString(searchSettingsString,
                                        Messages.IndexDataFields);
                                    addedIndexDataFieldsTitle = true;
                                }

                                AddColumnTextBlocks(searchSettingsGrid, filterName, filterValue, 0, 0);
                                searchSettingsString = AddTextLineToString(searchSettingsString, filterName, filterValue);
                            }
                        }
                    }
                }
            }

            //-> Add Docmask to title
            if (docMask != null)
            {
                // The mask name is the last fallback for the title, used only when no setting
                // above produced a value.
                searchSettingsTitle = GetNewValueIfNoOldOneExists(searchSettingsTitle, docMask.name);
            }

            // Removes the "\n" that AddTextLineToString leaves after the last line.
            searchSettingsString = searchSettingsString.TrimEnd('\n');

            if (searchSettingsConversionType == SearchSettingsConversionType.Grid ||
                searchSettingsConversionType == SearchSettingsConversionType.ShortGrid)
            {
                return searchSettingsGrid;
            }
            // The tooltip form and any other text form both return the multi-line string; only the
            // title form returns the single title.
            if (searchSettingsConversionType == SearchSettingsConversionType.RecentSearchToolTip)
            {
                return searchSettingsString;
            }
            if (searchSettingsConversionType == SearchSettingsConversionType.RecentSearchTitle)
            {
                return searchSettingsTitle;
            }

            return searchSettingsString;
        }

        /// <summary>
        ///     Converts the index data search view model.
        /// </summary>
        /// <param name="indexDataSearchViewModel">The index data search view model.</param>
        /// <param name="searchSettingsConversionType">Type of the value on which the converter will be parsed.</param>
        /// <returns>Converted string</returns>
        protected virtual object ConvertIndexDataSearchViewModel(IndexDataSearchViewModel indexDataSearchViewModel,
            SearchSettingsConversionType searchSettingsConversionType)
        {
            // A null view model gives null; a missing model or SearchDataProvider gives null
            // through ConvertIndexDataSearch.
            if (indexDataSearchViewModel == null)
            {
                return null;
            }

            Grid grid = null;
            var text = string.Empty;
            var converted = ConvertIndexDataSearch(indexDataSearchViewModel.Model, searchSettingsConversionType,
                indexDataSearchViewModel);

            if (searchSettingsConversionType == SearchSettingsConversionType.Grid ||
                searchSettingsConversionType == SearchSettingsConversionType.ShortGrid)
            {
                grid = converted as Grid;
                
                // The result count is added only for the full Grid form, never for ShortGrid, and
                // only after the worker has finished. Trimming works as in the direct search, so "
                // (7)" becomes "7". No Outlook count is shown for index searches.
                if ((indexDataSearchViewModel.SearchWorker != null && indexDataSearchViewModel.SearchWorker.IsFinished) &&
                         (searchSettingsConversionType == SearchSettingsConversionType.Grid && 
                         !string.IsNullOrEmpty(indexDataSearchViewModel.OBSALINNumberOfResultsTerm)))
                {
                    var numberOfResultsString =
                            indexDataSearchViewModel.OBSALINNumberOfResultsTerm.TrimStart(' ')
                                .TrimStart('(')
                                .TrimEnd(')');
                    AddColumnTextBlocks(grid, Messages.FindResultsInObsalin, numberOfResultsString, 5, 0);
                }
            }
            else
            {
                text = converted as string;
            }

            // Both grid forms return the grid; every other form returns the text, which may be
            // null if the builder returned null.
            if (searchSettingsConversionType == SearchSettingsConversionType.Grid || searchSettingsConversionType == SearchSettingsConversionType.ShortGrid)
            {
                return grid;
            }
            return text;
        }

        /// <summary>
        ///     Converts the search settings into the settings particular to the specific search type.
        /// </summary>
        /// <param name="value">The value (e.g. IndexDataSearchViewModel).</param>
        /// <param name="searchSettingsConversionType">Type of the value on which the converter will be parsed.</param>
        /// <returns>Converted value</returns>
        protected virtual object ConvertValue(object value, SearchSettingsConversionType searchSettingsConversionType)
        {
            // Values that are not search view models, or that report some other SearchType, come
            // back as null.
            object convertedValue = null;

            if (value is ISearchExtensionViewModel)
            {
                ISearchExtensionViewModel extensionViewModel = value as ISearchExtensionViewModel;

                // The dispatch goes by the reported SearchType, not by the runtime type. If the
                // two disagree, the as-cast gives null, and the called method returns null.
                if (extensionViewModel.SearchType == SearchType.Index)
                {
                    convertedValue = ConvertIndexDataSearchViewModel(value as IndexDataSearchViewModel,
                        searchSettingsConversionType);
                }
                else if (extensionViewModel.SearchType == SearchType.Direct)
                {
                    convertedValue = ConvertDirectSearchViewModel(value as DirectSearchViewModel,
                        searchSettingsConversionType);
                }
            }

            return convertedValue;
        }

        /// <summary>
        ///     Creates the settings grid.
        /// </summary>
        /// <returns>New search settings grid</returns>
        protected virtual Grid CreateSettingsGrid()
        {
            // Column 0 has Auto width for labels and column 1 has Star width for values;
            // AddColumnTextBlocks places blocks into these two columns, and AddColumnTextBlock
            // spans both.
            var grid = new Grid();

            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(0, GridUnitType.Auto)
            });

            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            return grid;
        }

        /// <summary>
        ///     Formats the date in tuple.
        /// </summary>
        /// <param name="dateTuple">The date tuple.</param>
        /// <returns>Formatted date as a string.</returns>
        protected virtual string FormatDate(Tuple<DateTime?, DateTime?> dateTuple)
        {
            // Formats a date range with ToShortDateString in the current culture: both ends set
            // and different give "A - B", only a start gives "A", only an end gives "< B", and a
            // null tuple or no dates give an empty string.
            var result = string.Empty;

            try
            {
                var fromDate = string.Empty;
                var toDate = string.Empty;

                if (dateTuple != null)
                {
                    if (dateTuple.Item1 != null)
                    {
                        fromDate = dateTuple.Item1.Value.ToShortDateString();
                    }
                }

                if (dateTuple != null)
                {
                    if (dateTuple.Item2 != null)
                    {
                        toDate = dateTuple.Item2.Value.ToShortDateString();
                    }
                }

                // The comparison is made on the formatted strings, so two values on the same day
                // collapse into a single date instead of a range.
                if (!string.IsNullOrEmpty(fromDate) && !string.IsNullOrEmpty(toDate) && fromDate != toDate)
                {
                    result = fromDate + " - " + toDate;
                }
                else if (!string.IsNullOrEmpty(fromDate))
                {
                    result = fromDate;
                }
                else if (!string.IsNullOrEmpty(toDate))
                {
                    result = "< " + toDate;
                }
            }
            catch
            {
            }

            return result;
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///     Converts the direct search view model.
        /// </summary>
        /// <param name="directSearch">The direct search.</param>
        /// <param name="searchSettingsConversionType">Type of the value on which the converter will be parsed.</param>
        /// <param name="vm">The view model (needed for the correct export of the filter settings).</param>
        /// <returns>Converted string</returns>
        private object ConvertDirectSearch(DirectSearch directSearch,
            SearchSettingsConversionType searchSettingsConversionType,
            DirectSearchViewModel vm)
        {
            // Builds the direct search output and needs an IxConnection, because the folder name
            // is looked up through it; without one, or without a model, it returns null.
            if (directSearch == null || vm?.SearchDataProvider?.IxConnection == null)
            {
                return null;
            }

            var isGridConversion = searchSettingsConversionType == SearchSettingsConversionType.Grid ||
                                   searchSettingsConversionType == SearchSettingsConversionType.ShortGrid;
            Grid grid = isGridConversion ? CreateSettingsGrid() : null;
            var searchSettingsString = string.Empty;
            // An empty search term is shown as "*". The same value seeds the title, which later
            // gets the filter terms appended.
            var searchTitle = !string.IsNullOrEmpty(directSearch.SearchTerm) ? directSearch.SearchTerm : "*";

            //-> SearchTerm
            AddColumnTextBlocks(grid, Messages.SearchTerm, searchTitle, 0, 0);
            searchSettingsString = AddTextLineToString(searchSettingsString, Messages.SearchTerm, searchTitle);

            //-> SearchArea
            if (directSearch.Scope == SearchScope.CurrentFolder || directSearch.Scope == SearchScope.Subfolders)
            {
                //-> If the scope is the current folder or subfolders, append the folder path
                var fullPath = string.Empty;

                // For current-folder or subfolder scopes the search area row is built only outside
                // the tooltip form, so the tooltip leaves it out entirely. A failed folder lookup
                // is swallowed, and the localized scope name is then shown without a folder name.
                if (searchSettingsConversionType != SearchSettingsConversionType.RecentSearchToolTip)
                {
                    try
                    {
                        var id = vm.SearchDataProvider.SelectedArchiveFolderId;
                        FWFolder folder = vm.SearchDataProvider.IxConnection.Content.GetFolder(id);
                        fullPath = $" (\"{folder.Name}\")";
                    }
                    catch
                    {
                    }

                    //-> add the search area setting 
                    var searchArea = (string) _enumValueToLocalizedStringConverter.Convert(directSearch.Scope,
                            typeof(string), Messages.ResourceManager, CultureInfo.CurrentCulture) + fullPath;
                    AddColumnTextBlocks(grid, Messages.SearchArea, searchArea, 0, 0);
                    searchSettingsString = AddTextLineToString(searchSettingsString, Messages.SearchArea, searchArea);
                }
            }

            //-> Search Options
            if (directSearch.Options != null && directSearch.Options.Count == 5)
            {
                // Options are read only when exactly five entries are present. Each set flag adds
                // its label followed by ", "; for example, only short name and index fields set
                // give "Brief, Index, " before trimming.
                var searchOptionsString = (directSearch.Options[DirectSearchOption.IsShortNameSearched]
                                              ? Messages.BriefDescription + ", "
                                              : "") +
                                          (directSearch.Options[DirectSearchOption.IsFullTextSearched]
                                              ? Messages.FullText + ", "
                                              : "") +
                                          (directSearch.Options[DirectSearchOption.IsIndexFieldsSearched]
                                              ? Messages.IndexDataFields + ", "
                                              : "") +
                                          (directSearch.Options[DirectSearchOption.IsExtraTextSearched]
                                              ? Messages.AdditionalText + ", "
                                              : "") +
                                          (directSearch.Options[DirectSearchOption.IsVersionCommentSearched]
                                              ? Messages.SearchOptions_VersionComment
                                              : "");

                // Removes the trailing separator left when the last included option is not the
                // version comment, which is appended without one.
                searchOptionsString = searchOptionsString.TrimEnd(' ', ',');
                AddColumnTextBlocks(grid, Messages.OBSALINSearchOptions, searchOptionsString, 0, 0);
                searchSettingsString = AddTextLineToString(searchSettingsString, Messages.OBSALINSearchOptions,
                    searchOptionsString);
            }

            //-> Filter
            if (!directSearch.FilterList.IsNullOrEmpty() && vm != null)
            {
                // Each filter's term is appended without a separator. Filters whose type has no
                // entry in SearchFilterDictionary are skipped, so the row can appear with an empty
                // value.
                var filters = string.Empty;

                //-> Iterate over SearchFilterTypes and get the correct filter for each SearchFilterType
                foreach (var filter in directSearch.FilterList)
                {
                    if (vm != null && vm.SearchFilterDictionary.ContainsKey(filter.Item1))
                    {
                        IDirectSearchFilter searchFilter = vm.SearchFilterDictionary[filter.Item1];
                        var filterSetting = searchFilter.GetFilterTermFromSearchString(filter.Item2);
                        filters += filterSetting;
                    }
                }

                // Removes trailing spaces from the concatenated filter terms.
                filters = filters.TrimEnd(' ');
                AddColumnTextBlocks(grid, Messages.Filter, filters, 0, 0);
                searchSettingsString = AddTextLineToString(searchSettingsString, Messages.Filter, filters);
                // For example, title "invoice" with filters "PDF" becomes "invoice PDF"; empty
                // filters leave the title unchanged.
                searchTitle += (string.IsNullOrEmpty(filters) ? "" : " ") + filters;
            }

            searchSettingsString = searchSettingsString.TrimEnd('\n');

            // Only the Grid form returns the grid; the tooltip form and any unmatched form return
            // the string.
            if (searchSettingsConversionType == SearchSettingsConversionType.Grid)
            {
                return grid;
            }
            if (searchSettingsConversionType == SearchSettingsConversionType.RecentSearchToolTip)
            {
                return searchSettingsString;
            }
            if (searchSettingsConversionType == SearchSettingsConversionType.RecentSearchTitle)
            {
                return searchTitle;
            }

            return searchSettingsString;
        }

        /// <summary>
        ///     Gets the new value if no old one exists.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>Old value if text is no null or empty new one else.</returns>
        private string GetNewValueIfNoOldOneExists(string oldValue, string newValue)
        {
            // Keeps the first non-empty value, which lets the title builders offer candidates in
            // priority order and keep only the earliest one.
            if (!string.IsNullOrEmpty(oldValue))
            {
                return oldValue;
            }

            return newValue;
        }

        #endregion
    }
}
