/*
 * Turns the IndexDataSearch model into an index server FindInfo. The mask, short name and filled
 * index lines form findByIndex. Dates, texts, note type and object type become parts of a direct
 * query, joined by AND or OR. An optional findChildren limits the search to the selected folder.
 * ExecuteSearch runs this request through a new SearchWorker and keeps the result count text up to
 * date; mask and object type lookups go through SearchDataProvider and give null when it lacks
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Search;
using Obsalin.NETClient.Controls.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.Common.Interfaces.Search;
using Obsalin.NETClient.Controls.Common.Search;
using Obsalin.NETClient.Controls.Common.Search.Filters;
using Obsalin.NETClient.Controls.Common.Worker;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// An index data search: mask, index field values, texts, dates, entry type and notes; builds the index server request from them and runs it.
    /// </summary>
    public class IndexDataSearchViewModel : ISearchExtensionViewModel, INotifyPropertyChanged
    {
        #region private fields

        /// <summary>
        /// Never null: the setter replaces null with an empty search.
        /// </summary>
        private IndexDataSearch _model = new IndexDataSearch();
        private SearchWorker _searchWorker;
        /// <summary>
        /// Count text shown after the title, for example " (50+)" while more results may follow.
        /// </summary>
        private string _obsalinNumberOfResultsTerm;

        #endregion

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region public properties

        public SearchType SearchType
        {
            get { return SearchType.IndexDataSearch; }
        }

        public IndexDataSearch Model
        {
            get { return _model; }
            set
            {
                _model = value ?? new IndexDataSearch();
                OnPropertyChanged();
            }
        }

        public ISearchDataProvider SearchDataProvider { get; set; }

        public ISearchExtensionContext SearchExtensionContext { get; set; }

        public SearchWorker SearchWorker
        {
            get { return _searchWorker; }
            private set
            {
                _searchWorker = value;
                OnPropertyChanged();
            }
        }

        public string OBSALINNumberOfResultsTerm
        {
            get { return _obsalinNumberOfResultsTerm; }
            set
            {
                _obsalinNumberOfResultsTerm = value;
                OnPropertyChanged();
            }
        }

        public string SearchTitle
        {
            // Gives an empty string when the provider or its converter is missing.
            get { return SearchDataProvider?.SearchSettingsConverter?.GetTitle(this) ?? string.Empty; }
        }

        public string SearchToolTip
        {
            get { return SearchDataProvider?.SearchSettingsConverter?.GetToolTip(this) ?? string.Empty; }
        }

        #endregion

        #region public methods

        public DocMaskViewModel GetDocMask(int docMaskId)
        {
            // Looks the mask up by id in the provider's list and wraps it in a new view model on
            // each call.
            var docMask = SearchDataProvider?.SearchFilterDataProvider?.IXMaskList?.FirstOrDefault(m => m != null && m.id == docMaskId);
            return docMask == null ? null : new DocMaskViewModel(docMask);
        }

        public ObjectType GetObjectType(IXObjectType objectType, int sordTypeId)
        {
            // For SpecificObjectType the sord type id must match as well; for any other type the
            // first entry of that type is taken and sordTypeId is ignored.
            return SearchDataProvider?.SearchFilterDataProvider?.IXObjectTypeList?.FirstOrDefault(o => o.Type == objectType && (objectType != IXObjectType.SpecificObjectType || o.SordTypeId == sordTypeId));
        }

        public NoteTypeViewModel GetNoteType(IXNoteType noteType)
        {
            switch (noteType)
            {
                case IXNoteType.GeneralNotes:
                    return new NoteTypeViewModel(noteType, Messages.GeneralNotes);
                case IXNoteType.PrivateNotes:
                    return new NoteTypeViewModel(noteType, Messages.PersonalNotes);
                case IXNoteType.Stamp:
                    return new NoteTypeViewModel(noteType, Messages.Stamps);
                default:
                    // Note types other than these three have no display entry.
                    return null;
            }
        }

        /// <summary>
        /// Gets the index server request: name, mask and index field values by index, the other criteria as a direct query (all joined by the search mode).
        /// </summary>
        public FindInfo GetFindInfo()
        {
            var connection = SearchDataProvider?.IxConnection;
            var docMask = GetDocMask(Model.DocMaskId)?.DocMask;
            var findInfo = new FindInfo();

            var objKeys = new List<ObjKey>();
            // Only lines of the mask that have a non-empty value in IndexLineValues are sent, each
            // value as a single data element.
            if (docMask?.lines != null)
            {
                foreach (var line in docMask.lines.Where(l => l != null))
                {
                    string value;
                    if (Model.IndexLineValues.TryGetValue(line.id, out value) && !string.IsNullOrEmpty(value))
                    {
                        objKeys.Add(new ObjKey { id = line.id, name = line.key, data = new[] { value } });
                    }
                }
            }
            // Example: a short name of "Invoice" with no mask and no values still gives
            // findByIndex, with that name, a null maskId and an empty key list.
            if (docMask != null || objKeys.Count > 0 || !string.IsNullOrEmpty(Model.ShortName))
            {
                findInfo.findByIndex = new FindByIndex { name = Model.ShortName, maskId = docMask?.id.ToString(), objKeys = objKeys.ToArray() };
            }

            var parts = new List<string>();
            AddDateQuery(parts, connection?.CONST.FIND_DIRECT.FIELD_XDATE, Model.DocumentDate, connection);
            AddDateQuery(parts, connection?.CONST.FIND_DIRECT.FIELD_IDATE, Model.FilingDate, connection);
            var fields = connection?.CONST.FIND_DIRECT;
            // NotDefined and None search every note type with "*"; any other type appends its
            // numeric value to the note field name.
            var noteType = Model.NoteType == IXNoteType.NotDefined || Model.NoteType == IXNoteType.None ? "*" : ((int)Model.NoteType).ToString();
            var texts = new[] { Tuple.Create(fields?.FIELD_FULLTEXT, Model.FullText), Tuple.Create(fields?.FIELD_DESC, Model.AdditionalText),
                Tuple.Create(fields?.FIELD_FILE_NAME, Model.FileName), Tuple.Create(fields?.FIELD_NOTE + noteType, Model.NotesText) };
            // Blank texts are skipped. Example: a FullText of " tax " becomes the full text field
            // name followed by ":(" + the escaped "tax" + ")".
            foreach (var text in texts.Where(t => !string.IsNullOrWhiteSpace(t.Item2)))
            {
                parts.Add(text.Item1 + ":(" + SearchTermHelper.EscapeSearchTerm(text.Item2.Trim()) + ")");
            }
            var objectType = GetObjectType(Model.ObjectType, Model.SordTypeId);
            if (objectType != null)
            {
                var filter = new ObjectTypeSearchFilter();
                filter.Initialize(SearchDataProvider?.SearchFilterDataProvider);
                filter.AddTermFilter(objectType.Text);
                // The object type filter's query is added only when it is not blank.
                var typeQuery = filter.GetISearchFilterQuery().Trim();
                if (typeQuery.Length > 0)
                {
                    parts.Add(typeQuery);
                }
            }
            if (parts.Count > 0)
            {
                // Example: two parts in Or mode give "a OR b"; every other mode joins with " AND
                // ". With no parts there is no findDirect at all.
                findInfo.findDirect = new FindDirect { query = string.Join(Model.SearchMode == IXSearchMode.Or ? " OR " : " AND ", parts) };
            }
            if (Model.SearchOnlyInCurrentlySelectedDirectory && SearchDataProvider != null)
            {
                // The parent is the currently selected archive folder id, as text.
                findInfo.findChildren = new FindChildren { parentId = SearchDataProvider.SelectedArchiveFolderId.ToString(), endLevel = -1 };
            }
            return findInfo;
        }

        public bool ExecuteSearch()
        {
            var connection = SearchDataProvider?.IxConnection;
            // Without a connection nothing is started and the caller gets false.
            if (connection == null)
            {
                return false;
            }

            var worker = new SearchWorker(connection, GetFindInfo(), SearchDataProvider.MaxSearchItems, SearchDataProvider.MaxNumberOfSearchResults);
            // Each loaded batch refreshes the count; for example, 100 results before the end give
            // " (100+)", and the "+" is dropped once the worker has finished.
            worker.ResultsLoaded += (sender, e) => OBSALINNumberOfResultsTerm = " (" + worker.Results.Count + (worker.IsFinished ? string.Empty : "+") + ")";
            SearchWorker = worker;
            // Only the first batch is requested here; later batches are loaded through the worker.
            worker.BeginLoadNextResults();
            return true;
        }

        public RecentSearch GetRecentSearch()
        {
            // The recent search keeps the current title, tooltip and the model's search string.
            return new RecentSearch(SearchTitle, SearchToolTip, SearchType.IndexDataSearch, Model.GetSearchString());
        }

        #endregion

        #region protected methods

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region private methods

        private static void AddDateQuery(List<string> parts, string fieldName, Tuple<DateTime?, DateTime?> dates, Obsalin.NETClient.Common.IndexServerFW.FWConnection connection)
        {
            // Without a connection the field name is null, so no date parts are added.
            if (string.IsNullOrEmpty(fieldName) || dates == null)
            {
                return;
            }

            // the kept dates are days: the range ends with the last one
            var until = dates.Item2?.Date.AddDays(1);
            // Both ends are cut to whole days. Example: from day 3 at 14:00 until day 5 at 09:00
            // gives day 3 at 00:00 to day 5 at 23:59:59.
            var range = DateTimeHelper.GetDateRangeForQuery(DateTimeHelper.GetFromUntilIsoDateStrings(connection, new Tuple<DateTime?, DateTime?>(dates.Item1?.Date, until?.AddSeconds(-1)), true));
            if (!string.IsNullOrEmpty(range))
            {
                // An empty range string adds no part.
                parts.Add(fieldName + ":" + range);
            }
        }

        #endregion
    }
}
