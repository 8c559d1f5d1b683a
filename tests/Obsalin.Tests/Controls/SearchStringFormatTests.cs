/*
 * Round-trip tests for the search string format. Each test builds a DirectSearch or an
 * IndexDataSearch, turns it into text with GetSearchString, and parses that text through the
 * matching string constructor, then compares the fields. Further tests show that each type checks
 * its own preamble, IS2: or IX2:, and throws FormatException for a wrong or missing one. The last
 * test shows how SearchStringHelper splits key=value pairs on colons, removes backslash escapes,
 * and accepts a final pair that has no trailing colon.
 */
using System;
using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Controls.Common.Search;
using Xunit;

namespace Obsalin.Tests.Controls
{
    // The text form in which recent searches and favourites keep direct and index data searches.
    public class SearchStringFormatTests
    {
        [Fact]
        public void DirectSearchComesBackFromItsSearchString()
        {
            // The term contains a colon, an equals sign and a backslash, the characters the format
            // uses as separators and escape, so the test shows they are escaped and come back
            // unchanged.
            var search = new DirectSearch
            {
                SearchTerm = @"offer 2026: a=b \ c",
                Scope = SearchScope.Subfolders,
                IsOutlookInstantSearchActivated = true,
                FilterList = new List<Tuple<DirectSearchFilterType, string>>
                {
                    Tuple.Create(DirectSearchFilterType.Owner, "7"),
                    Tuple.Create(DirectSearchFilterType.IndexField, "3.0.a,b:c")
                }
            };
            // Only IsFullTextSearched is switched off. The loaded search still has
            // IsShortNameSearched set and holds five options in total.
            search.Options[DirectSearchOption.IsFullTextSearched] = false;

            var searchString = search.GetSearchString();
            var loaded = new DirectSearch(searchString);

            Assert.StartsWith("IS2:", searchString);
            Assert.Equal(search.SearchTerm, loaded.SearchTerm);
            Assert.Equal(SearchScope.Subfolders, loaded.Scope);
            Assert.True(loaded.IsOutlookInstantSearchActivated);
            Assert.False(loaded.Options[DirectSearchOption.IsFullTextSearched]);
            Assert.True(loaded.Options[DirectSearchOption.IsShortNameSearched]);
            Assert.Equal(5, loaded.Options.Count);
            Assert.Equal(search.FilterList, loaded.FilterList);
        }

        [Fact]
        public void IndexDataSearchComesBackFromItsSearchString()
        {
            var search = new IndexDataSearch
            {
                DocMaskId = 4,
                FullText = "contract",
                DocumentDate = new Tuple<DateTime?, DateTime?>(new DateTime(2026, 1, 1), new DateTime(2026, 3, 31)),
                FilingDate = new Tuple<DateTime?, DateTime?>(null, new DateTime(2026, 12, 18)),
                IndexLineValues = new Dictionary<int, string> { { 0, "Acme, Inc." }, { 2, @"a=b\c" } },
                ObjectType = IXObjectType.SpecificObjectType,
                SordTypeId = 260,
                NoteType = IXNoteType.GeneralNotes,
                SearchMode = IXSearchMode.Or,
                SearchOnlyInCurrentlySelectedDirectory = true
            };

            var loaded = new IndexDataSearch(search.GetSearchString());

            Assert.Equal(4, loaded.DocMaskId);
            Assert.Equal("contract", loaded.FullText);
            Assert.Null(loaded.ShortName);
            Assert.Equal(search.DocumentDate, loaded.DocumentDate);
            Assert.Equal(search.FilingDate, loaded.FilingDate);
            Assert.Null(loaded.ExpiryDate);
            Assert.Equal(search.IndexLineValues, loaded.IndexLineValues);
            Assert.Equal(IXObjectType.SpecificObjectType, loaded.ObjectType);
            Assert.Equal(260, loaded.SordTypeId);
            Assert.Equal(IXNoteType.GeneralNotes, loaded.NoteType);
            Assert.Equal(IXSearchMode.Or, loaded.SearchMode);
            Assert.True(loaded.SearchOnlyInCurrentlySelectedDirectory);
        }

        [Fact]
        public void SearchStringsOfAnotherTypeOrWithoutPreambleAreRefused()
        {
            var indexDataSearchString = new IndexDataSearch().GetSearchString();

            Assert.StartsWith("IX2:", indexDataSearchString);
            // A string with the IX2: preamble is refused by DirectSearch, and a string without any
            // preamble is refused by IndexDataSearch.
            Assert.Throws<FormatException>(() => new DirectSearch(indexDataSearchString));
            Assert.Throws<FormatException>(() => new IndexDataSearch("DocMaskId=4:"));
        }

        [Fact]
        public void LastPairMayLackItsDelimiter()
        {
            // Trace: the preamble IX2: is removed, DocMaskId=4: gives the first pair, and
            // FullText=a\:b, which has no closing colon, still forms the last pair, with the
            // escaped colon kept as part of the value a:b.
            var pairs = SearchStringHelper.ParseSearchString("IX2:DocMaskId=4:FullText=a\\:b", SearchType.IndexDataSearch);

            Assert.Equal(new[] { new KeyValuePair<string, string>("DocMaskId", "4"), new KeyValuePair<string, string>("FullText", "a:b") }, pairs);
        }
    }
}
