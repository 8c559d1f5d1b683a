/*
 * A search filter on the value of one index field in one document mask. Entries are typed as
 * "mask":"field":"value", and CreateFilterViewModelFromFilterString resolves the mask and the
 * field by name. It stores a parameter made of the mask name, line name and line type.
 * GetISearchFilterQuery resolves each parameter to a DocMaskLine again and writes a date, numeric
 * or text condition on that line's key, joining the conditions with AND. Masks come from the data
 * provider, and each mask's lines are cached by mask id. Saved searches use the id form
 * mask.line.value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Controls.Common.Exceptions;
using Obsalin.NETClient.Controls.Common.Helpers;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Search.Filters
{
    public class IndexFieldSearchFilter : AbstractDirectSearchFilter
    {
        /// <summary>
        /// This quote opens and closes an entry. DELIMITER_INBETWEEN separates the mask name, field
        /// name and value, and it also separates the parts of a stored parameter.
        /// </summary>
        protected const string OUTER_SEQUENCE = "\"";
        protected const string DELIMITER_INBETWEEN = "\":\"";
        /// <summary>
        /// Filled from the provider's mask list on demand. While it is empty, every lookup tries to
        /// load it again.
        /// </summary>
        protected List<DocMask> docMasks;
        /// <summary>
        /// Holds each mask's lines, keyed by mask id, and is filled on first lookup. This class
        /// never replaces or removes an entry once it is added.
        /// </summary>
        protected Dictionary<int, List<DocMaskLine>> indexLineDictionary;

        public IndexFieldSearchFilter()
        {
            Name = Messages.SearchFilter_IndexField;
            FilterTerm = Messages.SearchFilter_IndexField_Term;
            FilterType = DirectSearchFilterType.DirectSearchMaskLine;
            // The default text is the three localized placeholders joined in the entry form, so it
            // shows the user the expected layout.
            DefaultFilterString = OUTER_SEQUENCE + Messages.SearchFilter_IndexField_MaskName + DELIMITER_INBETWEEN + Messages.SearchFilter_IndexField_IndexField + DELIMITER_INBETWEEN + Messages.SearchFilter_IndexField_Content + OUTER_SEQUENCE;
            docMasks = new List<DocMask>();
            indexLineDictionary = new Dictionary<int, List<DocMaskLine>>();
        }

        public override String GetISearchFilterQuery()
        {
            // With no filters or no index server connection, the query is an empty string.
            var filterList = GetAllFilters();
            var ixConn = businessLayer?.DataBase?.IXConnection;
            if (filterList.Count == 0 || ixConn == null)
            {
                return String.Empty;
            }

            String filterQuery = String.Empty;

            foreach (var filterModel in filterList)
            {
                // The stored parameter, not the typed text, decides which mask and line are used.
                // A filter whose parameter does not resolve to a known mask and line is skipped
                // without error.
                var maskNamePairAndLineName = GetDocMaskAndLineNameTupleFromParameter(filterModel?.Parameter);
                if (filterModel != null && maskNamePairAndLineName != null)
                {
                    var docMaskLine = GetDocMaskAndLineByName(maskNamePairAndLineName.Item1, maskNamePairAndLineName.Item2)?.Item2;
                    if (docMaskLine != null)
                    {
                        var subFilterQuery = String.Empty;
                        // Appending "" turns a null value into an empty string, so the checks
                        // below never see null.
                        var filterValue = filterModel.FilterValue + "";

                        switch (docMaskLine.type)
                        {
                            case (int)DocMaskLineType.DATE:
                                {
                                    // The value is parsed into dates, turned into ISO from/until
                                    // strings and then into a range. If no range results,
                                    // subFilterQuery stays empty and the check after the switch
                                    // may throw.
                                    var filterDates = DateTimeHelper.ParseDateFromString(filterValue);
                                    var filterValuesForQuery = DateTimeHelper.GetFromUntilIsoDateStrings(ixConn, filterDates);
                                    var dateRangeForQuery = DateTimeHelper.GetDateRangeForQuery(filterValuesForQuery);
                                    var ixDateFieldWithKeyNumber = ixConn.CONST.FIND_DIRECT.FIELD_OBJ_KEY_DATE;

                                    if (!String.IsNullOrEmpty(dateRangeForQuery))
                                    {
                                        // The field name is the key-date field with the line's key
                                        // number appended.
                                        subFilterQuery = ixDateFieldWithKeyNumber + docMaskLine.key + ":" + dateRangeForQuery + AND;
                                    }
                                    break;
                                }
                            case (int)DocMaskLineType.TEXT:
                            case (int)DocMaskLineType.WORDLIST:
                            case (int)DocMaskLineType.TABLE:
                            case (int)DocMaskLineType.AUTOINCREMENT:
                            case (int)DocMaskLineType.GUID:
                            case (int)DocMaskLineType.FULL_TEXT_PLAIN:
                            case (int)DocMaskLineType.FULL_TEXT_XML:
                                // All text-like line types share the text path, which chooses the
                                // tokenized or untokenized key field.
                                subFilterQuery = GetISearchFilterQueryFromTextValue(ixConn, docMaskLine, filterValue);
                                break;
                            case (int)DocMaskLineType.CURRENCY:
                            case (int)DocMaskLineType.DECIMAL:
                            case (int)DocMaskLineType.MONEY:
                            case (int)DocMaskLineType.NUMBER:
                            case (int)DocMaskLineType.EXPRESSION:
                            case (int)DocMaskLineType.CURRENCY_CONVERSION:
                                {
                                    // " TO " is matched with its spaces and case. Under a
                                    // comma-decimal culture, "1,5 TO 3" parses to 1.5 and 3 and
                                    // becomes "[1.5 TO 3]". The invariant format is used, so the
                                    // query always has dot decimals whatever the UI culture.
                                    if (filterValue.Contains(" TO "))
                                    {
                                        var rangeValues = filterValue.Split(new string[] { " TO " }, StringSplitOptions.None);
                                        // Only exactly two parts form a range. "1 TO 2 TO 3"
                                        // splits into three parts and falls through to the text
                                        // path.
                                        var isRange = rangeValues.Length == 2;
                                        var fromValue = -1.0;
                                        var toValue = -1.0;
                                        if (isRange)
                                        {
                                            isRange = Double.TryParse(rangeValues[0], NumberStyles.Any, NumberFormatInfo.CurrentInfo, out fromValue);
                                            isRange &= Double.TryParse(rangeValues[1], NumberStyles.Any, NumberFormatInfo.CurrentInfo, out toValue);
                                        }
                                        if (isRange)
                                        {
                                            var ixNumericFieldWithKeyNumber = ixConn.CONST.FIND_DIRECT.FIELD_OBJ_KEY_NUMERIC;
                                            var numberRangeForQuery = String.Format("[{0} TO {1}]", fromValue.ToString(NumberFormatInfo.InvariantInfo), toValue.ToString(NumberFormatInfo.InvariantInfo));
                                            subFilterQuery = ixNumericFieldWithKeyNumber + docMaskLine.key + ":" + numberRangeForQuery + AND;
                                        }
                                    }
                                    else
                                    {
                                        // A single number is normalized to invariant form, so
                                        // "2,5" under a comma-decimal culture becomes "2.5" and is
                                        // then searched as text. Input that does not parse is
                                        // searched exactly as typed.
                                        var doubleValue = -1.0;
                                        var parseSuccess = Double.TryParse(filterValue, NumberStyles.Any, NumberFormatInfo.CurrentInfo, out doubleValue);
                                        if (parseSuccess)
                                        {
                                            filterValue = doubleValue.ToString(NumberFormatInfo.InvariantInfo);
                                        }
                                    }

                                    // This is also reached when a range failed to parse. In that
                                    // case the raw text, including " TO ", is searched as a text
                                    // value.
                                    if (String.IsNullOrEmpty(subFilterQuery))
                                    {
                                        subFilterQuery = GetISearchFilterQueryFromTextValue(ixConn, docMaskLine, filterValue);
                                    }
                                    break;
                                }
                            default:
                                subFilterQuery = GetISearchFilterQueryFromTextValue(ixConn, docMaskLine, filterValue);
                                break;
                        }

                        // A value that produced no condition raises an error only when both a
                        // value and a typed entry exist. Empty values are ignored.
                        if(!String.IsNullOrEmpty(subFilterQuery))
                        {
                           filterQuery += subFilterQuery;
                        }
                        else if (!String.IsNullOrEmpty(filterValue) && !String.IsNullOrEmpty(filterModel.FilterString))
                        {
                            throw new SearchFilterValueNotValidException(FilterType, FilterTerm, filterModel.FilterString);
                        }
                    }
                }
            }

            // The trailing AND left by the last condition is removed. What remains is wrapped as "
            // (…)" with a leading space.
            filterQuery = filterQuery.RemoveAtEnd(AND);
            if (filterQuery.Length > 0)
            {
                filterQuery = " (" + filterQuery + ")";
            }

            return filterQuery;
        }

        /// <summary>
        /// Builds "key:(value) AND " for a text search, returning an empty string when the value is
        /// empty. Untokenized lines use the plain key field with the escaped value in quotes.
        /// Tokenized lines use the tokenized key field with the escaped value unquoted. In both
        /// cases the line's key number is appended to the field name.
        /// </summary>
        private String GetISearchFilterQueryFromTextValue(FWConnection ixConn, DocMaskLine docMaskLine, String filterValue)
        {
            if (String.IsNullOrEmpty(filterValue))
            {
                return String.Empty;
            }

            var ixFieldWithKeyName = docMaskLine.notTokenized ? ixConn.CONST.FIND_DIRECT.FIELD_OBJ_KEY : ixConn.CONST.FIND_DIRECT.FIELD_OBJ_KEY_TOKENIZED;
            var filterValueEscaped = SearchTermHelper.EscapeSearchTerm(filterValue);
            var filterValueWithQuotes = docMaskLine.notTokenized ? OUTER_SEQUENCE + filterValueEscaped + OUTER_SEQUENCE : filterValueEscaped;
            return ixFieldWithKeyName + docMaskLine.key + ":(" + filterValueWithQuotes + ") AND ";
        }

        /// <summary>
        /// Left empty, so this filter adds no context terms to the FindInfo.
        /// </summary>
        public override void UpdateContextTerms(FindInfo findInfo)
        {
        }

        /// <summary>
        /// Masks are loaded only after the base initialization has succeeded.
        /// </summary>
        protected override bool TryInitializeValueList()
        {
            var initialized = base.TryInitializeValueList();
            if (initialized)
            {
                InitializeDocMasks();
            }
            return initialized;
        }

        /// <summary>
        /// There are no predefined choices; values are typed as text in the entry form.
        /// </summary>
        protected override ObservableCollection<Object> GetTypeValueList()
        {
            return new ObservableCollection<Object>();
        }

        /// <summary>
        /// The first filter for a given parameter is labelled with the field name and gets a
        /// tooltip naming the mask and the field. Any later filter with an equal parameter string
        /// is labelled with the localized "or" text and has no tooltip. A filter whose parameter
        /// does not split into a mask and a line gets an empty name.
        /// </summary>
        protected override void UpdateUIFilterNamesAndToolTips()
        {
            var queryDocMaskAndLines = new List<Object>();
            foreach (var uiFilter in uiFilters)
            {
                var maskNamePairAndLineName = GetDocMaskAndLineNameTupleFromParameter(uiFilter.Parameter);
                var filterName = String.Empty;
                String filterToolTip = null;

                if (queryDocMaskAndLines.Contains(uiFilter.Parameter))
                {
                    filterName = Messages.SearchFilter_Or;
                }
                else if (maskNamePairAndLineName != null && maskNamePairAndLineName.Item1 != null && maskNamePairAndLineName.Item2 != null)
                {
                    filterName = maskNamePairAndLineName.Item2;
                    filterToolTip = Messages.SearchFilter_Mask + ": " + maskNamePairAndLineName.Item1 + "\n" + Name + ": " + maskNamePairAndLineName.Item2;
                    queryDocMaskAndLines.Add(uiFilter.Parameter);
                }

                uiFilter.FilterName = filterName;
                uiFilter.FilterToolTip = filterToolTip;
            }
        }

        protected override String GetSearchStringRepresentationOfFilterModel(DirectSearchFilterViewModel filterViewModel)
        {
            var returnValue = String.Empty;
            if (!String.IsNullOrEmpty(filterViewModel?.FilterValue as String))
            {
                var maskNamePairAndLineName = GetDocMaskAndLineNameTupleFromParameter(filterViewModel.Parameter);
                if(maskNamePairAndLineName != null)
                {
                    var idMaskPair = GetDocMaskAndLineByName(maskNamePairAndLineName.Item1, maskNamePairAndLineName.Item2);
                    var docMaskTuple = idMaskPair != null && idMaskPair.Item1 != null && idMaskPair.Item2 != null;
                    if(docMaskTuple)
                    {
                        returnValue = idMaskPair.Item1.id + "." + idMaskPair.Item2.id + "." + filterViewModel.FilterValue;
                    }
                }
            }
            return returnValue;
        }

        protected override DirectSearchFilterViewModel CreateFilterViewModelFromFilterString(String enteredString)
        {
            var parameter = new DirectSearchFilterViewModel() { FilterType = FilterType, FilterString = enteredString };
            // For "Invoice":"Number":"42", the first delimiter is at 8 and the last at 17. The
            // mask name is Substring(1, 7) = Invoice, the line name is Substring(11, 6) = Number,
            // and the value is Substring(20, 2) = 42. The value length always subtracts one
            // trailing character as the closing quote.
            var secondIndex = enteredString.IndexOf(DELIMITER_INBETWEEN, StringComparison.InvariantCultureIgnoreCase);
            var thirdIndex = enteredString.LastIndexOf(DELIMITER_INBETWEEN, StringComparison.InvariantCultureIgnoreCase);

            // There must be two distinct delimiter positions. With only one delimiter, both
            // indexes are equal and the entry is not split.
            if (enteredString.StartsWith(OUTER_SEQUENCE) && secondIndex != -1 && thirdIndex != -1 && secondIndex < thirdIndex)
            {
                var maskName = enteredString.Substring(OUTER_SEQUENCE.Length, secondIndex - OUTER_SEQUENCE.Length);
                var maskLineName = enteredString.Substring(secondIndex + DELIMITER_INBETWEEN.Length, thirdIndex - secondIndex - DELIMITER_INBETWEEN.Length);
                var maskValue = enteredString.Substring(thirdIndex + DELIMITER_INBETWEEN.Length, Math.Max(0, enteredString.Length - thirdIndex - DELIMITER_INBETWEEN.Length - OUTER_SEQUENCE.Length));

                var docMaskIdLinePair = GetDocMaskAndLineByName(maskName, maskLineName);
                var parameterTemplate = String.Empty;

                if (docMaskIdLinePair != null)
                {
                    parameterTemplate = GetParameterRepresentationForDocMaskAndLine(docMaskIdLinePair.Item1, docMaskIdLinePair.Item2);
                }

                // If the mask or line is unknown, the value is cleared and the parameter left
                // empty, so GetISearchFilterQuery skips the filter. A leading "*" is trimmed, so
                // "*42" becomes "42".
                if (String.IsNullOrEmpty(parameterTemplate))
                {
                    maskValue = null;
                }
                else if (!String.IsNullOrEmpty(maskValue) && maskValue.StartsWith("*"))
                {
                    maskValue = maskValue.TrimStart('*');
                }

                parameter.FilterValue = maskValue;
                parameter.FilterString = enteredString;
                parameter.Parameter = parameterTemplate;
            }
            else if (String.IsNullOrEmpty(enteredString))
            {
                parameter.FilterValue = String.Empty;
            }
            return parameter;
        }

        protected override DirectSearchFilterViewModel CreateFilterViewModelFromSearchString(String searchString)
        {
            // "3.7.abc" is split at the first two dots into mask id 3, line id 7 and value "abc";
            // any further dots stay in the value. When both ids resolve, it is rebuilt as
            // "Name":"Line":"abc". Otherwise the string goes to the base unchanged.
            var indexOfStringWithSplitter = searchString.IndexOf(".", StringComparison.InvariantCultureIgnoreCase);
            if(indexOfStringWithSplitter != -1)
            {
                var indexOfSecondStringWithSplitter = searchString.Substring(indexOfStringWithSplitter + 1).IndexOf(".", StringComparison.InvariantCultureIgnoreCase);
                if(indexOfSecondStringWithSplitter != -1)
                {
                    var maskIdString = searchString.Substring(0, indexOfStringWithSplitter);
                    var maskLineIdString = searchString.Substring(indexOfStringWithSplitter + 1, indexOfSecondStringWithSplitter);
                    var maskFilterValue = searchString.Substring(indexOfStringWithSplitter + indexOfSecondStringWithSplitter + 2);

                    var maskId = 0;
                    var maskLineId = -1;
                    var isValidIdString = Int32.TryParse(maskIdString, out maskId) && Int32.TryParse(maskLineIdString, out maskLineId);

                    if(isValidIdString)
                    {
                        var idMaskPair = GetDocMaskAndLineById(maskId, maskLineId);
                        if(idMaskPair != null && idMaskPair.Item1 != null && idMaskPair.Item2 != null)
                        {
                            searchString = OUTER_SEQUENCE + idMaskPair.Item1.name + DELIMITER_INBETWEEN + idMaskPair.Item2.name + DELIMITER_INBETWEEN + maskFilterValue + OUTER_SEQUENCE;
                        }
                    }
                }
            }
            return base.CreateFilterViewModelFromSearchString(searchString);
        }

        protected override String GetStringRepresentationOfValue(Object value)
        {
            // Only strings are valid values; anything else becomes an empty string.
            return (value as String) ?? "";
        }

        protected override String GetDataBaseFieldName(FWConnection ixConnection)
        {
            // This is the default field. GetISearchFilterQuery picks its field per line type.
            return ixConnection?.CONST.FIND_DIRECT.FIELD_OBJ_KEY_TOKENIZED ?? String.Empty;
        }

        /// <summary>
        /// Reloads the mask list if it is empty. It returns null unless both the mask and the line
        /// are found. Names match ignoring case, and the first match wins.
        /// </summary>
        protected virtual Tuple<DocMask, DocMaskLine> GetDocMaskAndLineByName(String maskName, String indexLineName)
        {
            Tuple<DocMask,DocMaskLine> idMaskPair = null;
            if (docMasks == null || docMasks.Count == 0)
            {
                InitializeDocMasks();
            }
            if (docMasks != null && docMasks.Count > 0)
            {
                var docMask = GetDocMaskByName(maskName);
                var docMaskLine = GetIndexLineByNameFromDocMask(indexLineName, docMask);
                if(docMask != null && docMaskLine != null)
                {
                    idMaskPair = new Tuple<DocMask, DocMaskLine>(docMask, docMaskLine);
                }
            }
            return idMaskPair;
        }

        /// <summary>
        /// Works the same way as the name lookup, but matches the numeric ids of the mask and the
        /// line.
        /// </summary>
        protected virtual Tuple<DocMask, DocMaskLine> GetDocMaskAndLineById(int maskId, int indexLineId)
        {
            Tuple<DocMask, DocMaskLine> idMaskPair = null;
            if (docMasks == null || docMasks.Count == 0)
            {
                InitializeDocMasks();
            }
            if (docMasks != null && docMasks.Count > 0)
            {
                var docMask = GetDocMaskById(maskId);
                var docMaskLine = GetIndexLineByIdFromDocMask(indexLineId, docMask);
                if (docMask != null && docMaskLine != null)
                {
                    idMaskPair = new Tuple<DocMask, DocMaskLine>(docMask, docMaskLine);
                }
            }
            return idMaskPair;
        }

        protected virtual void InitializeDocMasks()
        {
            // Without a provider or mask list, the current list is kept, so docMasks may stay
            // empty.
            if (searchFilterDataProvider != null && searchFilterDataProvider.IXMaskList != null)
            {
                docMasks = searchFilterDataProvider.IXMaskList;
            }
        }

        protected virtual DocMask GetDocMaskByName(String maskName)
        {
            DocMask matchingMask = null;
            foreach (var docMask in docMasks)
            {
                if (docMask == null) continue;
                if (String.Equals(docMask.name, maskName, StringComparison.InvariantCultureIgnoreCase))
                {
                    matchingMask = docMask;
                    break;
                }
            }
            return matchingMask;
        }

        protected virtual DocMask GetDocMaskById(int maskId)
        {
            DocMask matchingMask = null;
            foreach (var docMask in docMasks)
            {
                if (docMask == null) continue;
                if (docMask.id == maskId)
                {
                    matchingMask = docMask;
                    break;
                }
            }
            return matchingMask;
        }

        protected virtual DocMaskLine GetIndexLineByNameFromDocMask(String indexLineName, DocMask docMask)
        {
            DocMaskLine matchingDocMaskLine = null;
            if (docMask != null)
            {
                var indexLines = LoadIndexLinesForDocMask(docMask);
                foreach (var docMaskLine in indexLines)
                {
                    if (docMaskLine == null) continue;
                    if (String.Equals(docMaskLine.name, indexLineName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        matchingDocMaskLine = docMaskLine;
                        break;
                    }
                }
            }
            return matchingDocMaskLine;
        }

        protected virtual DocMaskLine GetIndexLineByIdFromDocMask(int indexLineId, DocMask docMask)
        {
            DocMaskLine matchingDocMaskLine = null;
            if (docMask != null)
            {
                var indexLines = LoadIndexLinesForDocMask(docMask);
                foreach (var docMaskLine in indexLines)
                {
                    if (docMaskLine == null) continue;
                    if (docMaskLine.id == indexLineId)
                    {
                        matchingDocMaskLine = docMaskLine;
                        break;
                    }
                }
            }
            return matchingDocMaskLine;
        }

        /// <summary>
        /// Copies a mask's lines into a list once per mask id, and later calls for that id are
        /// served from indexLineDictionary. A null mask gives an empty list.
        /// </summary>
        protected virtual IEnumerable<DocMaskLine> LoadIndexLinesForDocMask(DocMask docMask)
        {
            var docMaskLines = new List<DocMaskLine>();
            if (docMask != null)
            {
                if (indexLineDictionary.ContainsKey(docMask.id))
                {
                    docMaskLines = indexLineDictionary[docMask.id];
                }
                else
                {
                    docMaskLines = new List<DocMaskLine>();
                    foreach (var docMaskLine in docMask.lines)
                    {
                        docMaskLines.Add(docMaskLine);
                    }

                    indexLineDictionary.Add(docMask.id, docMaskLines);
                }
            }
            return docMaskLines;
        }

        /// <summary>
        /// For mask "Invoice", line "Number" and line type n, this gives Invoice":"Number":"n, with
        /// no outer quotes. GetDocMaskLineTypeOfParameter reads the third part back.
        /// </summary>
        public static String GetParameterRepresentationForDocMaskAndLine(DocMask docMask, DocMaskLine docMaskLine)
        {
            var returnValue = String.Empty;
            if (docMask != null && docMaskLine != null)
            {
                returnValue = docMask.name + DELIMITER_INBETWEEN + docMaskLine.name + DELIMITER_INBETWEEN + docMaskLine.type;
            }
            return returnValue;
        }

        /// <summary>
        /// Returns TEXT for a null or empty parameter, or for one that does not split into exactly
        /// three parts. If the third part is not a number, TryParse leaves 0.
        /// </summary>
        public static int GetDocMaskLineTypeOfParameter(String parameter)
        {
            var parameterValueType = (int)DocMaskLineType.TEXT;
            if (!String.IsNullOrEmpty(parameter))
            {
                var parameterSplit = parameter.Split(new[] { DELIMITER_INBETWEEN }, StringSplitOptions.None);
                if (parameterSplit.Length == 3)
                {
                    Int32.TryParse(parameterSplit[2], out parameterValueType);
                }
            }
            return parameterValueType;
        }

        /// <summary>
        /// Only the first two parts are read, so the type part is ignored. Fewer than two parts
        /// give null.
        /// </summary>
        protected virtual Tuple<String, String> GetDocMaskAndLineNameTupleFromParameter(String parameter)
        {
            Tuple<String, String> maskNameAndLineNameTuple = null;
            if (!String.IsNullOrEmpty(parameter))
            {
                var parameterSplit = parameter.Split(new []{ DELIMITER_INBETWEEN }, StringSplitOptions.None);
                if (parameterSplit.Length >= 2)
                {
                    maskNameAndLineNameTuple = new Tuple<string, string>(parameterSplit[0], parameterSplit[1]);
                }
            }
            return maskNameAndLineNameTuple;
        }

        /// <summary>
        /// On each FilterValue change, the typed entry is rebuilt in the "mask":"field":"value"
        /// form from the parameter. It is cleared when the value is empty or the parameter is
        /// unusable. Listeners are then told that the conditions changed.
        /// </summary>
        protected override void UIFilter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var uiFilterVm = sender as DirectSearchFilterViewModel;
            if (uiFilterVm != null && e.PropertyName == "FilterValue")
            {
                var maskNameAndLineNameTuple = GetDocMaskAndLineNameTupleFromParameter(uiFilterVm.Parameter);
                if(maskNameAndLineNameTuple != null && !String.IsNullOrEmpty(uiFilterVm.FilterValue as String))
                {
                    uiFilterVm.FilterString = OUTER_SEQUENCE + maskNameAndLineNameTuple.Item1 + DELIMITER_INBETWEEN + maskNameAndLineNameTuple.Item2 + DELIMITER_INBETWEEN + GetStringRepresentationOfValue(uiFilterVm.FilterValue) + OUTER_SEQUENCE;
                }
                else
                {
                    uiFilterVm.FilterString = String.Empty;
                }
                OnFilterConditionsChanged(new EventArgs());
            }
        }
    }
}
