/*
 * Files one mail document with an address in its sender line, then builds a mail sender filter
 * through a data provider backed by mocked database and business-layer objects. It parses a term
 * that ends in a wildcard and runs that filter's query on its own. Finding the mail shows the
 * wildcard survives in the query part the filter builds. Each test instance has its own temporary
 * directory and archive URL, which Dispose removes after closing the connection.
 */
using System;
using System.IO;
using System.Linq;
using EloixClient.IndexServer;
using Moq;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Controls.Common.Interfaces.Search;
using Obsalin.NETClient.Controls.Common.Search;
using Obsalin.NETClient.Controls.Common.Search.Filters;
using Xunit;

namespace Obsalin.Tests.Controls
{
    // The mail filters against the in-memory index server of stubs/IndexServer: a wildcard in the value is kept.
    public class MailFilterWildcardTests : IDisposable
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-mailfilter-" + Guid.NewGuid())).FullName;
        readonly IndexServerArchive archive = IndexServerArchive.Create("http://localhost/ix-" + Guid.NewGuid().ToString("N"));
        readonly FWConnection alice;

        public MailFilterWildcardTests()
        {
            archive.AddUser("alice", "secret");
            var factory = new FWConnFactory(archive.Url, "Tests", "1.0");
            factory.SessionOptions[FWDirectoriesManager.IX_CLIENT_PROFILES_DIRECTORY_PATH] = Path.Combine(dir, "profile");
            alice = factory.Create("alice", "secret");
        }

        public void Dispose()
        {
            alice.Dispose();
            archive.Dispose();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void MailFromFilterWithWildcardFindsTheMail()
        {
            // The mask has only a sender line; the filter's query is expected to search that line
            // by its key.
            var mailMask = archive.AddMask("Mail", new[] { new DocMaskLine { key = "ELOOUTL1", name = "From" } });
            var mail = alice.Content.CreateDocument(1, mailMask.id);
            mail.Name = "Invoice reminder";
            // The value the term looks for sits after the @ sign, not at the start of the stored
            // address.
            mail.ObjKeys.Items.Single(k => k.name == "ELOOUTL1").data = new[] { "buchhaltung@hydro-nord.example" };
            mail.LocalFile = Path.Combine(dir, "mail.msg");
            File.WriteAllText(mail.LocalFile, "From: buchhaltung@hydro-nord.example");
            mail.Checkin();

            var dataBase = new Mock<IDataBase>();
            dataBase.SetupGet(d => d.IXConnection).Returns(alice);
            var businessLayer = new Mock<IBusinessLayer>();
            businessLayer.SetupGet(b => b.DataBase).Returns(dataBase.Object);
            var dataProvider = new SearchFilterDataProvider();
            // The provider is initialized before the filter, because the filter reads its data
            // from it.
            dataProvider.Initialize(businessLayer.Object);
            var mailFrom = new MailFromSearchFilter();
            mailFrom.Initialize(dataProvider);
            // Parsing fills the filter with the value "hydro*" from the term.
            SearchTermFilterHelper.ParseSearchTerm("From:(hydro*)", new IDirectSearchFilter[] { mailFrom });

            // The query is the filter's part alone, with no free text and no other filter.
            var found = alice.Content.FindSords(new FindInfo { findDirect = new FindDirect { query = mailFrom.GetISearchFilterQuery() } });
            // Exactly one entry, the filed mail, is expected to be found.
            Assert.Equal(new[] { "Invoice reminder" }, found.Select(s => s.Name));
        }
    }
}
