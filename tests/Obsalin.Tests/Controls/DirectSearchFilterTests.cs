/*
 * Builds an archive with two users, an invoice mask with text, number and date lines, and a folder
 * holding three invoices: two filed by the first user and one by the second. It then initializes a
 * filter data provider through mocked database and business-layer objects that return the first
 * user's connection. Most tests parse a search text into filters with SearchTermFilterHelper, join
 * the free text and each filter's query part the way Search does, and run the query through
 * FindSords. Other tests cover rejected values, filters stored as a search string and loaded
 * again, filter bar entries, and the Outlook query of the mail filters. The culture is set to
 * invariant for the tests and restored in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using EloixClient.IndexServer;
using Moq;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Controls.Common.Exceptions;
using Obsalin.NETClient.Controls.Common.Interfaces.Search;
using Obsalin.NETClient.Controls.Common.Search;
using Obsalin.NETClient.Controls.Common.Search.Filters;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.StaticData;
using Xunit;

namespace Obsalin.Tests.Controls
{
    // The direct search filters: search text -> filters -> index server query, run against the in-memory index server of stubs/IndexServer.
    public class DirectSearchFilterTests : IDisposable
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-search-" + Guid.NewGuid())).FullName;
        readonly IndexServerArchive archive = IndexServerArchive.Create("http://localhost/ix-" + Guid.NewGuid().ToString("N"));
        readonly FWConnection alice, bob;
        readonly DocMask invoiceMask;
        /// <summary>
        /// Every filter built by Filter&lt;T&gt; shares this one provider, so user and mask lists
        /// all come from the same archive.
        /// </summary>
        readonly SearchFilterDataProvider dataProvider = new SearchFilterDataProvider();
        readonly CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;

        public DirectSearchFilterTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            archive.AddUser("alice", "secret");
            archive.AddUser("bob", "secret");
            // Documents find their index lines by the keys CUSTOMER, AMOUNT and DUE, while the
            // filter terms in the tests name the lines by their display names Customer, Amount and
            // Due.
            invoiceMask = archive.AddMask("Invoice", new[]
            {
                new DocMaskLine { key = "CUSTOMER", name = "Customer", type = (int)DocMaskLineType.TEXT },
                new DocMaskLine { key = "AMOUNT", name = "Amount", type = (int)DocMaskLineType.NUMBER },
                new DocMaskLine { key = "DUE", name = "Due", type = (int)DocMaskLineType.DATE }
            });
            var factory = new FWConnFactory(archive.Url, "Tests", "1.0");
            factory.SessionOptions[FWDirectoriesManager.IX_CLIENT_PROFILES_DIRECTORY_PATH] = Path.Combine(dir, "profile");
            alice = factory.Create("alice", "secret");
            bob = factory.Create("bob", "secret");

            var folder = alice.Content.ClassFactory.NewFolder(alice.Ix.createSord("1", null, EditInfoC.mbSord).sord);
            folder.Name = "Billing";
            folder.Checkin();
            // Due dates are stored as yyyyMMdd strings. The third invoice is filed by the other
            // user, so the owner filters can tell the documents apart.
            NewDocument(alice, folder.Id, "Invoice 1", "Acme", "100", "20261201");
            NewDocument(alice, folder.Id, "Invoice 2", "Globex", "250", "20270115");
            NewDocument(bob, folder.Id, "Invoice 3", "Acme", "75", "20261224");

            var dataBase = new Mock<IDataBase>();
            dataBase.SetupGet(d => d.IXConnection).Returns(alice);
            var businessLayer = new Mock<IBusinessLayer>();
            businessLayer.SetupGet(b => b.DataBase).Returns(dataBase.Object);
            // The provider must be initialized before any filter is built, because Filter<T> hands
            // it to each new filter.
            dataProvider.Initialize(businessLayer.Object);
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = previousCulture;
            alice.Dispose();
            bob.Dispose();
            archive.Dispose();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Each document gets a small text file named after it in the temporary directory as its
        /// local file before Checkin.
        /// </summary>
        void NewDocument(FWConnection connection, int parentId, string name, string customer, string amount, string due)
        {
            var doc = connection.Content.CreateDocument(parentId, invoiceMask.id);
            doc.Name = name;
            doc.ObjKeys.Items.Single(k => k.name == "CUSTOMER").data = new[] { customer };
            doc.ObjKeys.Items.Single(k => k.name == "AMOUNT").data = new[] { amount };
            doc.ObjKeys.Items.Single(k => k.name == "DUE").data = new[] { due };
            var file = Path.Combine(dir, name + ".txt");
            File.WriteAllText(file, name);
            doc.LocalFile = file;
            doc.Checkin();
        }

        /// <summary>
        /// A filter is initialized with the shared provider before it parses terms or builds
        /// queries.
        /// </summary>
        T Filter<T>() where T : IDirectSearchFilter, new()
        {
            var filter = new T();
            filter.Initialize(dataProvider);
            return filter;
        }

        // the query as the direct search joins it: the rest of the search text, then each filter's part
        IEnumerable<string> Search(string searchTerm, params IDirectSearchFilter[] filters)
        {
            // ParseSearchTerm fills the given filters from their terms and returns the remaining
            // free text as Item1.
            var rest = SearchTermFilterHelper.ParseSearchTerm(searchTerm, filters).Item1;
            // Wrapping the free text in parentheses keeps it as one operand of the AND. An empty
            // rest adds nothing, so a query can consist of filter parts only.
            var query = rest.Length > 0 ? "(" + rest + ")" : string.Empty;
            foreach (var filter in filters)
            {
                var part = filter.GetISearchFilterQuery();
                // A filter with no value gives an empty or blank part and is skipped. No space
                // follows " AND", so each part is appended exactly as the filter returns it.
                if (!string.IsNullOrWhiteSpace(part))
                    query += (query.Length > 0 ? " AND" : string.Empty) + part;
            }
            // Names are sorted so the comparisons do not depend on the order of the search
            // results.
            return alice.Content.FindSords(new FindInfo { findDirect = new FindDirect { query = query } }).Select(s => s.Name).OrderBy(n => n).ToList();
        }

        [Fact]
        public void FilterTermsOfTheSearchTextNarrowTheSearch()
        {
            var owner = Filter<OwnerSearchFilter>();
            var indexField = Filter<IndexFieldSearchFilter>();

            var termAndFilters = SearchTermFilterHelper.ParseSearchTerm("Invoice Owner:(alice) IndexField:(\"Invoice\":\"Customer\":\"Acme\")", new IDirectSearchFilter[] { owner, indexField });
            // The free text keeps only "Invoice"; Item2 holds the recognized filter terms in the
            // order they were written.
            Assert.Equal("Invoice", termAndFilters.Item1);
            Assert.Equal("Owner:(alice) IndexField:(\"Invoice\":\"Customer\":\"Acme\")", termAndFilters.Item2);

            // Owner and customer together leave only the first user's invoice with that customer.
            Assert.Equal(new[] { "Invoice 1" }, Search("Invoice Owner:(alice) IndexField:(\"Invoice\":\"Customer\":\"Acme\")", owner, indexField));
            // New filter instances are used because the ones above still hold their parsed values.
            // Without an owner term, the other user's invoice with the same customer is found too.
            Assert.Equal(new[] { "Invoice 1", "Invoice 3" }, Search("Invoice IndexField:(\"Invoice\":\"Customer\":\"Acme\")", Filter<OwnerSearchFilter>(), Filter<IndexFieldSearchFilter>()));
        }

        [Fact]
        public void FiltersOfOneTypeAreJoinedByOr()
        {
            // Two terms of the same filter are joined by OR, so both users' entries come back,
            // including the Billing folder the first user created.
            Assert.Equal(new[] { "Billing", "Invoice 1", "Invoice 2", "Invoice 3" }, Search("Owner:(alice) Owner:(bob)", Filter<OwnerSearchFilter>()));
            Assert.Equal(new[] { "Invoice 3" }, Search("Owner:(bob)", Filter<OwnerSearchFilter>()));
        }

        [Fact]
        public void IndexFieldFiltersSearchNumberRangesAndDates()
        {
            // "50 TO 200" is a number range on the AMOUNT line: 100 and 75 fall inside it, 250
            // does not.
            Assert.Equal(new[] { "Invoice 1", "Invoice 3" }, Search("IndexField:(\"Invoice\":\"Amount\":\"50 TO 200\")", Filter<IndexFieldSearchFilter>()));
            // Under the invariant culture 12/24/2026 is month/day/year and matches only the stored
            // 20261224.
            Assert.Equal(new[] { "Invoice 3" }, Search("IndexField:(\"Invoice\":\"Due\":\"12/24/2026\")", Filter<IndexFieldSearchFilter>()));
        }

        [Fact]
        public void MaskAndEntryTypeFiltersTakeTheirValuesFromTheArchive()
        {
            // The mask filter takes the mask name and finds all three invoices but not the folder.
            Assert.Equal(new[] { "Invoice 1", "Invoice 2", "Invoice 3" }, Search("Mask:(Invoice)", Filter<MaskSearchFilter>()));
            // The entry-type terms are built from the Messages resources, so the test uses the
            // same words the filter expects. Folders match only Billing, documents only the
            // invoices.
            Assert.Equal(new[] { "Billing" }, Search(Messages.SearchFilter_EntryType_Term + ":(" + Messages.SearchFilter_ObjectType_Folders + ")", Filter<ObjectTypeSearchFilter>()));
            Assert.Equal(new[] { "Invoice 1", "Invoice 2", "Invoice 3" }, Search(Messages.SearchFilter_EntryType_Term + ":(" + Messages.SearchFilter_ObjectType_Documents + ")", Filter<ObjectTypeSearchFilter>()));
        }

        [Fact]
        public void ValueThatIsNoUserIsRejected()
        {
            var owner = Filter<OwnerSearchFilter>();
            SearchTermFilterHelper.ParseSearchTerm("Owner:(nobody)", new IDirectSearchFilter[] { owner });

            // Parsing accepts a user that does not exist; the error is raised only when the query
            // is built, and it carries the rejected value in FilterValue.
            var error = Assert.Throws<SearchFilterValueNotValidException>(() => owner.GetISearchFilterQuery());
            Assert.Equal("nobody", error.FilterValue);
        }

        [Fact]
        public void IndexFieldValueThatIsNoDateIsRejected()
        {
            var indexField = Filter<IndexFieldSearchFilter>();
            SearchTermFilterHelper.ParseSearchTerm("IndexField:(\"Invoice\":\"Due\":\"soon\")", new IDirectSearchFilter[] { indexField });

            // "soon" is given for the DATE line Due and cannot be read as a date, so building the
            // query throws.
            Assert.Throws<SearchFilterValueNotValidException>(() => indexField.GetISearchFilterQuery());
        }

        [Fact]
        public void StoredFiltersComeBackAsTermsAndFilterBarEntries()
        {
            var owner = Filter<OwnerSearchFilter>();
            var mask = Filter<MaskSearchFilter>();
            var indexField = Filter<IndexFieldSearchFilter>();
            var filters = new IDirectSearchFilter[] { owner, mask, indexField };
            SearchTermFilterHelper.ParseSearchTerm("Owner:(bob) Mask:(Invoice) IndexField:(\"Invoice\":\"Customer\":\"Acme\")", filters);

            // Each filter yields (type, value) pairs through GetModelFilterList. GetSearchString
            // writes them out, and the DirectSearch string constructor reads them back.
            var stored = new DirectSearch { FilterList = filters.SelectMany(f => f.GetModelFilterList()).ToList() };
            var loaded = new DirectSearch(stored.GetSearchString());

            var bobId = bob.Session.User.id.ToString();
            // The stored values are ids, not names: the user id, the mask id, and for the index
            // field the mask id, 0 for the Customer line, and the value, joined by dots.
            Assert.Equal(new[] { Tuple.Create(DirectSearchFilterType.Owner, bobId), Tuple.Create(DirectSearchFilterType.Mask, invoiceMask.id.ToString()),
                Tuple.Create(DirectSearchFilterType.IndexField, invoiceMask.id + ".0.Acme") }, loaded.FilterList);

            // New filters, keyed by filter type, turn the stored ids back into terms and filter
            // bar entries.
            var fresh = new Dictionary<DirectSearchFilterType, AbstractDirectSearchFilter>
            {
                { DirectSearchFilterType.Owner, Filter<OwnerSearchFilter>() }, { DirectSearchFilterType.Mask, Filter<MaskSearchFilter>() },
                { DirectSearchFilterType.IndexField, Filter<IndexFieldSearchFilter>() }
            };
            // Each GetFilterTermFromSearchString call gives one term with names again.
            // Concatenated and trimmed, the terms equal the original search text.
            Assert.Equal("Owner:(bob) Mask:(Invoice) IndexField:(\"Invoice\":\"Customer\":\"Acme\")",
                string.Concat(loaded.FilterList.Select(f => fresh[f.Item1].GetFilterTermFromSearchString(f.Item2))).Trim());

            foreach (var filter in loaded.FilterList)
                Assert.NotNull(fresh[filter.Item1].AddUIFilterFromSearchString(filter.Item2));
            // With empty free text the query consists only of the three filter parts, and their
            // AND leaves the other user's invoice.
            Assert.Equal(new[] { "Invoice 3" }, Search(string.Empty, fresh.Values.ToArray<IDirectSearchFilter>()));
        }

        [Fact]
        public void FilterBarEntriesFollowTheChosenValue()
        {
            var owner = Filter<OwnerSearchFilter>();
            var changes = 0;
            owner.FilterConditionsChanged += (s, e) => changes++;

            // AddUIFilter(null) adds an empty filter bar entry. Its value is then picked from the
            // provider's user list, the same way a user would choose it.
            owner.AddUIFilter(null);
            var uiFilter = owner.UIFilters.Single();
            uiFilter.FilterValue = dataProvider.IXUserList.Single(u => u.Text == "bob");

            // Choosing the value updates both the entry's FilterString and the term string the
            // filter writes back to the search text.
            Assert.Equal("bob", uiFilter.FilterString);
            Assert.Equal("Owner:(bob)", owner.GetActiveUIFiltersAsTermString());
            Assert.Equal(new[] { "Invoice 3" }, Search(string.Empty, owner));

            owner.RemoveFilterFromUI(uiFilter);
            Assert.Empty(owner.UIFilters);
            // Removing the last entry leaves the filter with no query part, so Search would skip
            // it.
            Assert.Equal(string.Empty, owner.GetISearchFilterQuery());
            // Exactly two FilterConditionsChanged events are raised over adding the entry,
            // choosing its value and removing it.
            Assert.Equal(2, changes);
        }

        [Fact]
        public void MailFiltersSearchTheMailFieldsAndApplyToOutlook()
        {
            // a filed mail keeps sender and recipients in the mail mask's lines; the invoice names Globex only as its customer
            var mailMask = archive.AddMask("Mail", new[] { new DocMaskLine { key = "ELOOUTL1", name = "From" }, new DocMaskLine { key = "ELOOUTL2", name = "To" } });
            // The mail is filed under parent 1, outside the Billing folder; the sender and
            // recipient values are written to their lines by key.
            var mail = alice.Content.CreateDocument(1, mailMask.id);
            mail.Name = "Order confirmation";
            mail.ObjKeys.Items.Single(k => k.name == "ELOOUTL1").data = new[] { "sales@globex.example" };
            mail.ObjKeys.Items.Single(k => k.name == "ELOOUTL2").data = new[] { "buyer@acme.example" };
            mail.LocalFile = Path.Combine(dir, "mail.msg");
            File.WriteAllText(mail.LocalFile, "From: sales@globex.example");
            mail.Checkin();

            var mailFrom = Filter<MailFromSearchFilter>();
            SearchTermFilterHelper.ParseSearchTerm("From:(Globex) From:(Acme)", new IDirectSearchFilter[] { mailFrom });

            // Two From terms make the mail filter apply to Outlook as well. There the values are
            // joined with OR under a lowercase "from:" prefix.
            Assert.True(mailFrom.IsFilterApplyingForOutlook);
            Assert.Equal("from:(Globex) OR from:(Acme)", mailFrom.GetOutlookFilterQuery().Trim());
            // The first From value matches the mail's sender line, so the OR of both terms finds
            // the mail.
            Assert.Equal(new[] { "Order confirmation" }, Search("From:(Globex) From:(Acme)", Filter<MailFromSearchFilter>()));
            // The To filter searches the recipient line, which holds the second value.
            Assert.Equal(new[] { "Order confirmation" }, Search("To:(Acme)", Filter<MailToSearchFilter>()));
            // The second value appears only in the recipient line and as an invoice customer, so
            // From finds nothing. The From filter therefore searches the sender line alone.
            Assert.Empty(Search("From:(Acme)", Filter<MailFromSearchFilter>()));
        }
    }
}
