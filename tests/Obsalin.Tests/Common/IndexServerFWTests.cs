/*
 * Tests the FW connection layer end to end against an archive created for each test instance. The
 * tests cover creating folders and documents with index data, searching by name pattern and by
 * index field, paging through results, checking a document out and back in as a new version,
 * looking up a mask by its id text, and refusing a lock held by another user. The constructor adds
 * alice and bob and an Invoice mask with one CUSTOMER line, then logs alice in. The helpers create
 * entries as alice by building a template, filling it and checking it in. Dispose closes the
 * connection before the archive, then deletes the temp directory.
 */
using System;
using System.IO;
using System.Linq;
using byps;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.Utils;
using Obsalin.NETClient.Common.IX;
using Xunit;

namespace Obsalin.Tests.Common
{
    // The index-server layer against the in-memory index server of stubs/IndexServer.
    [Collection("FWDirectoriesManager")]
    public class IndexServerFWTests : IDisposable
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-fw-" + Guid.NewGuid())).FullName;
        readonly IndexServerArchive archive = IndexServerArchive.Create("http://localhost/ix-" + Guid.NewGuid().ToString("N"));
        readonly FWConnFactory factory;
        readonly FWConnection alice;
        /// <summary>
        /// Id of the Invoice mask. Every document is created with it, and FindsMaskByItsIdText
        /// looks the mask up by it.
        /// </summary>
        readonly int maskId;

        public IndexServerFWTests()
        {
            archive.AddUser("alice", "secret");
            archive.AddUser("bob", "secret");
            maskId = archive.AddMask("Invoice", new[] { new DocMaskLine { key = "CUSTOMER", name = "Customer" } }).id;
            factory = new FWConnFactory(archive.Url, "Tests", "1.0");
            // Keeps alice's client profile files inside the temp directory that Dispose deletes.
            factory.SessionOptions[FWDirectoriesManager.IX_CLIENT_PROFILES_DIRECTORY_PATH] = Path.Combine(dir, "profile");
            alice = factory.Create("alice", "secret");
        }

        public void Dispose()
        {
            alice.Dispose();
            archive.Dispose();
            Directory.Delete(dir, true);
        }

        FWFolder NewFolder(string name)
        {
            // A template under parent "1", the root. The folder only gets stored when Checkin
            // runs.
            var folder = alice.Content.ClassFactory.NewFolder(alice.Ix.createSord("1", null, EditInfoC.mbSord).sord);
            folder.Name = name;
            folder.Checkin();
            return folder;
        }

        FWDocument NewDocument(int parentId, string name, string customer, string content)
        {
            // The new document gets its index lines from the mask, so a CUSTOMER key exists for
            // the next line to fill.
            var doc = alice.Content.CreateDocument(parentId, maskId);
            doc.Name = name;
            doc.ObjKeys.Items.Single(k => k.name == "CUSTOMER").data = new[] { customer };
            // The content file takes the document's name with a .txt extension, which is why the
            // stored version's ext is txt.
            var file = Path.Combine(dir, name + ".txt");
            File.WriteAllText(file, content);
            doc.LocalFile = file;
            doc.Checkin();
            return doc;
        }

        [Fact]
        public void CreatesFolderAndDocumentWithIndexData()
        {
            var folder = NewFolder("Invoices");
            var doc = NewDocument(folder.Id, "Invoice 1", "Acme", "first");

            var stored = alice.Content.GetDocument(doc.Id);
            Assert.Equal(folder.Id, stored.ParentId);
            Assert.Equal("Acme", stored.ObjKeys.Items.Single(k => k.name == "CUSTOMER").data[0]);
            Assert.Single(stored.Versions);
            Assert.Equal("txt", stored.Version.Core.ext);
            Assert.IsType<FWFolder>(alice.Content.GetSord(folder.Id.ToString()));
        }

        [Fact]
        public void FindsDocumentsByNameAndByIndexField()
        {
            var folder = NewFolder("Billing");
            NewDocument(folder.Id, "Invoice 1", "Acme", "a");
            NewDocument(folder.Id, "Invoice 2", "Globex", "b");
            NewDocument(folder.Id, "Letter", "Acme", "c");

            // The trailing * matches names that begin with Invoice, so Letter is left out. Names
            // are sorted before comparing because the result order is not asserted.
            var byName = alice.Content.FindSords(new FindInfo { findByIndex = new FindByIndex { name = "Invoice*" } });
            Assert.Equal(new[] { "Invoice 1", "Invoice 2" }, byName.Select(s => s.Name).OrderBy(n => n));

            // This search matches on the CUSTOMER value regardless of name: Invoice 1 and Letter
            // share Acme.
            var byField = alice.Content.FindSords(new FindInfo { findByIndex = new FindByIndex { objKeys = new[] { new ObjKey { name = "CUSTOMER", data = new[] { "Acme" } } } } });
            Assert.Equal(new[] { "Invoice 1", "Letter" }, byField.Select(s => s.Name).OrderBy(n => n));
        }

        [Fact]
        public void PagesThroughSearchResults()
        {
            var folder = NewFolder("Letters");
            for (int i = 1; i <= 5; i++)
                NewDocument(folder.Id, "Letter " + i, "Acme", "text " + i);
            var children = new FindInfo { findChildren = new FindChildren { parentId = folder.Id.ToString() } };

            var cache = alice.Content.FindSords(children);
            // With BlockSize 2, reading index 3 reaches beyond the first block of results, and
            // Count still reports all 5 children.
            cache.BlockSize = 2;
            Assert.Equal("Letter 4", cache[3].Name);
            Assert.Equal(5, cache.Count);

            // GetNextSords(2) returns the first two children. The call without an argument returns
            // the remaining three, after which IsFinished is true.
            var search = new FindSordSearch(children, 2, alice);
            Assert.Equal(new[] { "Letter 1", "Letter 2" }, search.GetNextSords(2).Select(s => s.Name));
            Assert.Equal(new[] { "Letter 3", "Letter 4", "Letter 5" }, search.GetNextSords().Select(s => s.Name));
            Assert.True(search.IsFinished);
        }

        [Fact]
        public void ChecksOutDocumentAndChecksInNewVersion()
        {
            var doc = NewDocument(NewFolder("Contracts").Id, "Contract", "Acme", "version one");

            // Checkout locks the document for alice and writes its content to a local file. Next
            // to that file, an .es8 side file records the object id.
            var result = doc.Checkout();
            Assert.True(result.Success, result.Message);
            Assert.Equal(alice.Session.User.id, doc.LockId);
            var file = doc.CheckedoutFile;
            Assert.Equal("version one", File.ReadAllText(file));
            Assert.Equal(doc.Id.ToString(), new Es8File(file + ".es8").ObjId);

            File.WriteAllText(file, "version two");
            // Check-in takes the edited checked-out file, and the comment set on the version is
            // stored with the new version.
            doc.LocalFile = doc.CheckedoutFile;
            doc.Version.Comment = "edited";
            doc.Checkin();

            var stored = alice.Content.GetDocument(doc.Id);
            // After check-in, LockId no longer holds alice's id but -1, and the document has two
            // versions.
            Assert.Equal(-1, stored.LockId);
            Assert.Equal(2, stored.Versions.Length);
            Assert.Equal("edited", stored.Version.Comment);
            Assert.Equal("version two", File.ReadAllText(stored.Version.PathToTemporaryDocumentVersionFile));
        }

        [Fact]
        public void FindsMaskByItsIdText()
        {
            // DocMasks is indexed by the mask id as text, not as a number.
            Assert.Equal("Invoice", alice.MasterData.DocMasks[maskId.ToString()].Name);
        }

        [Fact]
        public void SecondUserIsRefusedTheLock()
        {
            var doc = NewDocument(NewFolder("Contracts").Id, "Contract", "Acme", "text");
            // alice takes the lock first, and LockDocument returns the locked document.
            Assert.Equal(alice.Session.User.id, alice.Content.LockDocument(doc.Id).LockId);

            using (var bob = factory.Create("bob", "secret"))
            {
                // bob's direct lock request throws. His Checkout reports failure without throwing,
                // and alice's lock stays in place.
                Assert.Throws<BException>(() => bob.Content.LockDocument(doc.Id));
                var result = bob.Content.GetDocument(doc.Id).Checkout();
                Assert.False(result.Success);
                Assert.Equal(alice.Session.User.id, bob.Content.GetDocument(doc.Id).LockId);
            }
        }
    }
}
