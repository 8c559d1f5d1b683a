namespace Obsalin.NETClient.Controls.Common.Converter
{
    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.Common.Helpers;
    using Obsalin.NETClient.Common.Search;
    using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
    using Obsalin.NETClient.Controls.Common.Interfaces.Search;
    using Obsalin.NETClient.Controls.Common.Search;
    using Obsalin.NETClient.Controls.Common.Search.Filters;
    using Obsalin.NETClient.Controls.ViewModels;
    using Obsalin.NETClient.StaticData;
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Converter between a search string and a <see cref="RecentSearch"/>.
    /// </summary>
    public class RecentSearchFormatter
    {
        //Members--------------------------------------------------------------------

        /// <summary>
        /// Contains a <see cref="DirectSearchViewModel"/> that is used to generate
        /// title and tooltip of created <see cref="RecentSearch"/>s.
        /// </summary>
        private DirectSearchViewModel _dummyDirectSearchViewModel;

        /// <summary>
        /// Contains a <see cref="IndexDataSearchViewModel"/> that is used to generate
        /// title and tooltip of created <see cref="RecentSearch"/>s. 
        /// </summary>
        private IndexDataSearchViewModel _dummyIndexDataSearchViewModel;


        //Properties-----------------------------------------------------------------

        /// <summary>
        /// Gets or sets the <see cref="ISearchDataProvider"/> used to gather important
        /// information to format a search.
        /// </summary>
        public ISearchDataProvider SearchDataProvider { get; set; }


        #region Format Search - Methods

        /// <summary>
        /// Formats a recent search to a search string.
        /// </summary>
        /// <param name="recentSearch">Recent search to format.</param>
        public string FormatRecentSearch(RecentSearch recentSearch)
        {
            string result = string.Empty;

            if (recentSearch != null)
            {
                result = recentSearch.SearchString;
            }
            else
            {
                this.LogInfo("Could not convert back recent search because it was null.");
            }

            return result;
        }

        #endregion


        #region Parse Search - Methods

        /// <summary>
        /// Parses a search string in format of previous versions to a current <see cref="RecentSearch"/>.
        /// </summary>
        /// <param name="recentSearchString">String representation of a recent search in a version.</param>
        public RecentSearch ParseRecentSearch(string recentSearchString)
        {
            RecentSearch result = null;

            try
            {
                if (recentSearchString != null)
                {
                    this.LogDebug("Starting conversion of search string to recent search. SearchString: " + recentSearchString);

                    ISearchModel searchModel = null;
                    SearchType searchType = SearchType.NotDefined;
                    Tuple<string, string> titleAndTooltip = null;

                    string[] parts = recentSearchString.Split("#...#", StringSplitOptions.None);

                    if (parts.Length == 4) // Old version format
                    {
                        string oldTitle = parts[0];
                        string oldTooltip = parts[1];
                        searchType = (SearchType)Enum.Parse(typeof(SearchType), parts[2]);
                        recentSearchString = parts[3];

                        if (searchType == SearchType.DirectSearch)
                        {
                            this.LogDebug(@" Search string was a direct search in version 1 format. Starting conversion to current version.");
                            searchModel = ConvertISearchVersion1(oldTitle, recentSearchString);
                            recentSearchString = searchModel.GetSearchString();
                            this.LogDebug(@" Search successfully converted to current version's format: " + recentSearchString);
                        }
                        else if (searchType == SearchType.IndexDataSearch)
                        {
                            this.LogDebug(@" Search string was an index data search in version 1 format. Starting conversion to current version.");
                            recentSearchString = ConvertIndexDataSearchVersion1(recentSearchString, oldTooltip);
                            searchModel = new IndexDataSearch(recentSearchString);
                            this.LogDebug(@" Search successfully converted to current version's format: " + recentSearchString);
                        }
                    }
                    else if (recentSearchString.StartsWith("IS"))
                    {
                        this.LogDebug(@" Search string was a current version's direct search. Starting conversion to search model.");
                        searchModel = new DirectSearch(recentSearchString);
                        searchType = searchModel.SearchType;
                    }
                    else if (recentSearchString.StartsWith("IX"))
                    {
                        this.LogDebug(@" Search string was a current version's index data search. Starting conversion to search model.");
                        searchModel = new IndexDataSearch(recentSearchString);
                        searchType = searchModel.SearchType;
                    }

                    if (searchModel != null && (searchType == SearchType.DirectSearch || searchType == SearchType.IndexDataSearch))
                    {
                        titleAndTooltip = GetTitleAndTooltipOf(searchModel);
                    }
                    else
                    {
                        this.LogInfo("Could not convert search string to recent search because search type is unknown or format is not valid.");
                    }

                    if (titleAndTooltip != null)
                    {
                        result = new RecentSearch(titleAndTooltip.Item1, titleAndTooltip.Item2, searchType, recentSearchString);
                    }

                    this.LogDebug(" Search successfully converted.");
                }
                else
                {
                    this.LogError("Could not convert search because search string was not available.");
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while converting search string to recent search: ", ex);
                result = null;
            }

            return result;
        }

        #endregion


        #region Version 1 conversion - Methods

        /// <summary>
        /// Converts version 1 format of an index data search.
        /// </summary>
        /// <param name="searchString">Search string in version 1 format.</param>
        /// <param name="tooltip">Tooltip in version 1 format.</param>
        private string ConvertIndexDataSearchVersion1(string searchString, string tooltip)
        {
            StringBuilder newSearchStringBuilder = new StringBuilder();

            try
            {
                string[] searchStringParts = searchString.RemoveAtEnd("¶").Split("¶", StringSplitOptions.None);

                if (searchStringParts.Length >= 15)
                {
                    newSearchStringBuilder.Append(SearchStringHelper.GetSearchStringPreamble(SearchType.IndexDataSearch));

                    // The search parts have to be added in the order they were saved in version 1
                    int partIndex = 1;
                    newSearchStringBuilder.Append(SearchStringHelper.GetKeyValueSearchString("DocMaskId", searchStringParts[partIndex++]));
                    newSearchStringBuilder.Append(SearchStringHelper.GetKeyValueSearchString("FullText", searchStringParts[partIndex++]));
                    newSearchStringBuilder.Append(SearchStringHelper.GetKeyValueSearchString("ShortName", searchStringParts[partIndex++]));
                    newSearchStringBuilder.Append(SearchStringHelper.GetKeyValueSearchString("DocumentDate", searchStringParts[partIndex++]));
                    newSearchStringBuilder.Append(SearchStringHelper.GetKeyValueSearchString("FilingDate", searchStringParts[partIndex++]));

                    string indexLines = searchStringParts[partIndex] + (searchStringParts[partIndex++].Length > 0 ? "," : string.Empty);   // In version 1 the delimiter was added directly after indexline values, now we have to remove it
                    newSearchStringBuilder.Append(SearchStringHelper.GetKeyValueSearchString("IndexLineValues", indexLines));
                    
                    newSearchStringBuilder.Append(SearchStringHelper.GetKeyValueSearchString("AdditionalText", searchStringParts[partIndex++]));

                    Tuple<IXObjectType, int> objTypeAndSordTypeId = ConvertObjectType(searchStringParts[partIndex++], tooltip);
                    newSearchStringBuilder.Append(SearchStringHelper.GetKeyValueSearchString("ObjectType", objTypeAndSordTypeId != null ? objTypeAndSordTypeId.Item1.ToString() : null));
                    newSearchStringBuilder.Append(SearchStringHelper.GetKeyValueSearchString("SordTypeId", objTypeAndSordTypeId != null ? objTypeAndSordTypeId.Item2.ToString() : null));

                    newSearchStringBuilder.Append(SearchStringHelper.GetKeyValueSearchString("FiledBy", searchStringParts[partIndex++]));
                    newSearchStringBuilder.Append(SearchStringHelper.GetKeyValueSearchString("ExpiryDate", searchStringParts[partIndex++]));
                    newSearchStringBuilder.Append(SearchStringHelper.GetKeyValueSearchString("FileName", searchStringParts[partIndex++]));
                    newSearchStringBuilder.Append(SearchStringHelper.GetKeyValueSearchString("NotesText", searchStringParts[partIndex++]));
                    newSearchStringBuilder.Append(SearchStringHelper.GetKeyValueSearchString("NoteType", ConvertNoteType(searchStringParts[partIndex++])));
                    partIndex += 2;
                    newSearchStringBuilder.Append(SearchStringHelper.GetKeyValueSearchString("SearchMode", ConvertSearchMode(searchStringParts[partIndex])));
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while converting old index data format to current one: ", ex);
            }

            return newSearchStringBuilder.ToString().RemoveAtEnd(":");  // Remove last value delimiter to ensure that the search string can be parsed
        }

        /// <summary>
        /// Converts search from a previous version to a valid search of the current version (for direct searches).
        /// The converted search contains all entered terms and options, but no title or tooltip.
        /// </summary>
        /// <param name="title">Title of the search to convert. Contains all search terms that were entered when this search was used.</param>
        /// <param name="searchString">Search string that contains encoded search information.</param>
        private ISearchModel ConvertISearchVersion1(string title, string searchString)
        {
            DirectSearch directSearch = new DirectSearch();
            List<IDirectSearchFilter> filters = null;

            try
            {
                title = ReplaceOldISearchTitleTextsByNewOnes(title);

                // Set title and filters
                filters = GetISearchFilters();
                Tuple<string, string> searchTermAndRest = SearchTermFilterHelper.ParseSearchTerm(title, filters);
                directSearch.SearchTerm = searchTermAndRest.Item1;

                directSearch.FilterList = this.GetFilterList(filters);

                // Set search options
                string[] optionStrings = searchString.Split("¶", StringSplitOptions.None);

                for (int i = 2; i < optionStrings.Length; i++)
                {
                    string part = optionStrings[i];
                    string value = part.Substring(part.IndexOf(":", StringComparison.InvariantCultureIgnoreCase) + 1);

                    if (part.Contains(":") && !TryLoadOptionValueFromSearchPartString(directSearch, part) && part.StartsWith("isOutlookInstantSearchActivated"))
                    {
                        bool isInstantSearchActivated;
                        bool.TryParse(value, out isInstantSearchActivated);
                        directSearch.IsOutlookInstantSearchActivated = isInstantSearchActivated;
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while converting recent search in old version: ", ex);
                directSearch = null;
            }
            finally
            {
                if (filters != null)
                {
                    foreach (IDirectSearchFilter filter in filters)
                    {
                        if (filter != null) filter.Dispose();
                    }
                }
            }

            return directSearch;
        }

        /// <summary>
        /// Performs a conversion of note types from version 1 to the current version.
        /// </summary>
        /// <param name="oldNoteTypeSearchString">Search string in version 1 format.</param>
        private string ConvertNoteType(string oldNoteTypeSearchString)
        {
            IXNoteType noteType = IXNoteType.NotDefined;

            if (oldNoteTypeSearchString == Messages.GeneralNotes)
            {
                noteType = IXNoteType.GeneralNotes;
            }
            else if (oldNoteTypeSearchString == Messages.PersonalNotes)
            {
                noteType = IXNoteType.PrivateNotes;
            }
            else if (oldNoteTypeSearchString == Messages.Stamps)
            {
                noteType = IXNoteType.Stamp;
            }

            return noteType.ToString();
        }

        /// <summary>
        /// Performs a conversion of object type from version 1 to the current version.
        /// </summary>
        /// <param name="oldObjectTypeSearchString">Search string in version 1 format.</param>
        /// <param name="tooltip">Tooltip in version 1 format containing object type information in string format.</param>
        private Tuple<IXObjectType, int> ConvertObjectType(string oldObjectTypeSearchString, string tooltip)
        {
            IXObjectType objType = IXObjectType.NotDefined;
            int sordTypeId = -1;

            if (string.Equals(oldObjectTypeSearchString, "documents"))
            {
                objType = IXObjectType.Documents;
            }
            else if (string.Equals(oldObjectTypeSearchString, "folders"))
            {
                objType = IXObjectType.Folders;
            }
            else if (string.Equals(oldObjectTypeSearchString, "appDocumentsAndFolders"))
            {
                objType = IXObjectType.AllObjects;
            }
            else if (!string.IsNullOrEmpty(oldObjectTypeSearchString))
            {
                bool parsed = int.TryParse(oldObjectTypeSearchString, out sordTypeId);

                if (parsed)
                {
                    objType = IXObjectType.SpecificObjectType;
                }
                else
                {
                    sordTypeId = -1;
                }
            }
            else if (string.IsNullOrEmpty(oldObjectTypeSearchString) && !string.IsNullOrEmpty(tooltip))
            {
                int objectTypeIndex = tooltip.IndexOf(Messages.ObjectType, StringComparison.CurrentCultureIgnoreCase);

                if (objectTypeIndex != -1)
                {
                    string objectTypeString = tooltip.Substring(objectTypeIndex + Messages.ObjectType.Length);
                    int delimiterIdx = objectTypeString.IndexOf("\n", StringComparison.CurrentCultureIgnoreCase);

                    if (delimiterIdx != -1)
                    {
                        objectTypeString = objectTypeString.Substring(0, delimiterIdx);
                    }

                    string applicationName = this.SearchDataProvider?.BusinessLayer?.DataBase?.ApplicationTypeName ?? Messages.Application;
                    string allFoldersAndAppName = string.Format(Messages.SearchFilter_ObjectType_ApplicationAndAllFolders, applicationName);

                    if (objectTypeString.Contains(allFoldersAndAppName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        objType = IXObjectType.AllObjects;
                    }
                }
            }

            return new Tuple<IXObjectType, int>(objType, sordTypeId);
        }

        /// <summary>
        /// Performs a conversion of search mode from version 1 to the current version.
        /// </summary>
        /// <param name="oldSearchModeSearchString">Search string in version 1 format.</param>
        private string ConvertSearchMode(string oldSearchModeSearchString)
        {
            IXSearchMode searchMode = IXSearchMode.And;

            if (oldSearchModeSearchString == Messages.SearchOption_ModeType_OR)
            {
                searchMode = IXSearchMode.Or;
            }

            return searchMode.ToString();
        }

        #endregion


        #region Version 1 conversion helper - Methods

        /// <summary>
        /// Prepares a filter list based on a list of filters that implement the <see cref="IDirectSearchFilter"/>
        /// interface. This can be used in the format of the current version.
        /// </summary>
        /// <param name="filters">List of filters.</param>
        private List<Tuple<DirectSearchFilterType, string>> GetFilterList(IEnumerable<IDirectSearchFilter> filters)
        {
            List<Tuple<DirectSearchFilterType, string>> filterList = new List<Tuple<DirectSearchFilterType, string>>();

            foreach (IDirectSearchFilter filter in filters)
            {
                filterList.AddRange(filter.GetModelFilterList());
            }

            return filterList;
        }

        /// <summary>
        /// Prepares a list of filters that are needed in version 1 to parse a search string.
        /// </summary>
        private List<IDirectSearchFilter> GetISearchFilters()
        {
            List<IDirectSearchFilter> filters = new List<IDirectSearchFilter>();

            if (this.SearchDataProvider != null)
            {
                filters.Add(new DateSearchFilter());
                filters.Add(new MaskSearchFilter());
                filters.Add(new ObjectTypeSearchFilter());
                filters.Add(new OwnerSearchFilter());
                filters.Add(new FilingDateSearchFilter());
                filters.Add(new FiledBySearchFilter());
                filters.Add(new IndexFieldSearchFilter());
                filters.Add(new MailFromSearchFilter());
                filters.Add(new MailToSearchFilter());

                try
                {
                    foreach (IDirectSearchFilter filter in filters)
                    {
                        filter.Initialize(SearchDataProvider.SearchFilterDataProvider);
                    }
                }
                catch
                {
                    filters = null;
                }
            }

            return filters;
        }

        /// <summary>
        /// Generates the title and tooltip of a favorite search. These are needed to create the complete <see cref="RecentSearch"/>. They
        /// are depending on the <see cref="SearchDataProvider"/> the <see cref="RecentSearchFormatter"/> was initialized with.
        /// </summary>
        /// <param name="searchModel">Search model the title and tooltip are generated for.</param>
        private Tuple<string, string> GetTitleAndTooltipOf(ISearchModel searchModel)
        {
            DirectSearch directSearch = searchModel as DirectSearch;
            IndexDataSearch indexDataSearch = searchModel as IndexDataSearch;

            if (directSearch != null)
            {
                if (_dummyDirectSearchViewModel == null)
                {
                    _dummyDirectSearchViewModel = new DirectSearchViewModel() { SearchDataProvider = this.SearchDataProvider };
                }
                else if (_dummyDirectSearchViewModel.SearchDataProvider != this.SearchDataProvider)
                {
                    _dummyDirectSearchViewModel.SearchDataProvider = this.SearchDataProvider;
                }

                string title = this.SearchDataProvider.SearchSettingsConverter.GetTitle(searchModel, _dummyDirectSearchViewModel);
                string tooltip = this.SearchDataProvider.SearchSettingsConverter.GetToolTip(searchModel, _dummyDirectSearchViewModel);

                return Tuple.Create(title, tooltip);
            }

            if (indexDataSearch != null)
            {
                if (_dummyIndexDataSearchViewModel == null)
                {
                    _dummyIndexDataSearchViewModel = new IndexDataSearchViewModel() { SearchDataProvider = this.SearchDataProvider };
                }
                else if (_dummyIndexDataSearchViewModel.SearchDataProvider != this.SearchDataProvider)
                {
                    _dummyIndexDataSearchViewModel.SearchDataProvider = this.SearchDataProvider;
                }

                string title = this.SearchDataProvider.SearchSettingsConverter.GetTitle(searchModel, _dummyIndexDataSearchViewModel);
                string tooltip = this.SearchDataProvider.SearchSettingsConverter.GetToolTip(searchModel, _dummyIndexDataSearchViewModel);

                return Tuple.Create(title, tooltip);
            }

            return new Tuple<string, string>(null, null);
        }

        /// <summary>
        /// Corrects title of version 1 searches by replacing renamed search filter texts.
        /// </summary>
        /// <param name="title">Title of the search in version 1 format.</param>
        private string ReplaceOldISearchTitleTextsByNewOnes(string title)
        {
            // The object type filter term was renamed to the entry type filter term
            string objTypeToReplace = Messages.SearchFilter_ObjectType_Term + ":(";
            string appName = this.SearchDataProvider?.BusinessLayer?.DataBase?.ApplicationTypeName ?? Messages.Application;
            string allFoldersAndAppName = string.Format(Messages.SearchFilter_ObjectType_ApplicationAndAllFolders, appName);

            if (title.Contains(objTypeToReplace + allFoldersAndAppName, StringComparison.CurrentCultureIgnoreCase))
            {
                string newObjTypeTerm = string.Format(Messages.SearchFilter_ObjectType_AllFoldersAndApplication, appName);
                title = title.Replace(allFoldersAndAppName, newObjTypeTerm);
            }

            if (title.Contains(objTypeToReplace, StringComparison.CurrentCultureIgnoreCase))
            {
                title = title.Replace(objTypeToReplace, Messages.SearchFilter_EntryType_Term + ":(");
            }

            return title;
        }

        /// <summary>
        /// Loads options from part of a favorites' search string.
        /// </summary>
        /// <param name="directSearch">DirectSearch the option will be loaded to.</param>
        /// <param name="favoritePartString">One part of a favorite's search string.</param>
        private bool TryLoadOptionValueFromSearchPartString(DirectSearch directSearch, string favoritePartString)
        {
            if (!favoritePartString.Contains(":")) { return false; }

            string value = favoritePartString.Substring(favoritePartString.IndexOf(":", StringComparison.InvariantCultureIgnoreCase) + 1);

            if (favoritePartString.StartsWith(DirectSearchOption.IsShortNameSearched.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                directSearch.Options[DirectSearchOption.IsShortNameSearched] = bool.Parse(value);
            }
            else if (favoritePartString.StartsWith(DirectSearchOption.IsFullTextSearched.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                directSearch.Options[DirectSearchOption.IsFullTextSearched] = bool.Parse(value);
            }
            else if (favoritePartString.StartsWith(DirectSearchOption.IsIndexFieldsSearched.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                directSearch.Options[DirectSearchOption.IsIndexFieldsSearched] = bool.Parse(value);
            }
            else if (favoritePartString.StartsWith(DirectSearchOption.IsExtraTextSearched.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                directSearch.Options[DirectSearchOption.IsExtraTextSearched] = bool.Parse(value);
            }
            else if (favoritePartString.StartsWith(DirectSearchOption.IsVersionCommentSearched.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                directSearch.Options[DirectSearchOption.IsVersionCommentSearched] = bool.Parse(value);
            }
            else
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
