/*
 * Tests three archive view models: the entry report, the folder tree, and permission propagation.
 * The constructor adds alice and bob, keeps bob's user id for the ACL checks, adds an Invoice mask
 * and logs alice in. NewFolder checks a folder in under the root and returns it as read back from
 * the archive. NewDocument checks in a txt document whose content is its own name. Propagate
 * subscribes to PropagationDone before starting the work, so a fast completion is not missed, then
 * waits up to ten seconds and returns the event arguments.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;
using Xunit;

namespace Obsalin.Tests.Controls
{
    // The report and archive-tree view models against the in-memory index server of stubs/IndexServer.
    public class ArchiveViewModelsTests : IDisposable
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-ctl-" + Guid.NewGuid())).FullName;
        readonly IndexServerArchive archive = IndexServerArchive.Create("http://localhost/ix-" + Guid.NewGuid().ToString("N"));
        readonly FWConnection alice;
        readonly int maskId;
        /// <summary>
        /// bob's user id as the archive assigned it, compared later with the ids of the ACL lines.
        /// </summary>
        readonly int bobId;

        public ArchiveViewModelsTests()
        {
            archive.AddUser("alice", "secret");
            bobId = archive.AddUser("bob", "secret");
            maskId = archive.AddMask("Invoice", new[] { new DocMaskLine { key = "CUSTOMER", name = "Customer" } }).id;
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

        FWFolder NewFolder(string name)
        {
            var folder = alice.Content.ClassFactory.NewFolder(alice.Ix.createSord("1", null, EditInfoC.mbSord).sord);
            folder.Name = name;
            folder.Checkin();
            // Returns the folder as an FWFolder read back from the archive rather than the
            // template it was built from.
            return alice.Content.GetFolder(folder.Id);
        }

        FWDocument NewDocument(int parentId, string name)
        {
            var doc = alice.Content.CreateDocument(parentId, maskId);
            doc.Name = name;
            var file = Path.Combine(dir, name + ".txt");
            File.WriteAllText(file, name);
            doc.LocalFile = file;
            doc.Checkin();
            return doc;
        }

        [Fact]
        public void ReportListsTheActionsOnTheEntryOnly()
        {
            var folder = NewFolder("Invoices");
            var doc = NewDocument(folder.Id, "Invoice 1");
            NewDocument(folder.Id, "Invoice 2");
            // Locking and then unlocking the document should leave both a Locked and an Unlocked
            // entry in its report.
            alice.Content.LockDocument(doc.Id).Unlock();

            var report = new ArchiveEntryReportViewModel();
            // Every report entry must belong to this document, not to its sibling Invoice 2, and
            // name alice as the user.
            report.Initialize(alice.Content.GetDocument(doc.Id), null);

            Assert.NotEmpty(report.ReportEntries);
            Assert.All(report.ReportEntries, r => Assert.Equal(doc.Id, r.objId));
            Assert.All(report.ReportEntries, r => Assert.Equal("alice", r.userName));
            Assert.Contains(report.ReportEntries, r => r.action == "Locked");
            Assert.Contains(report.ReportEntries, r => r.action == "Unlocked");
        }

        [Fact]
        public void FolderLoadsItsSubEntriesAndFindsThemByIdAndPath()
        {
            var folder = NewFolder("Invoices");
            var doc = NewDocument(folder.Id, "Invoice 1");

            var root = new ArchiveEntryFolderViewModel(alice.Content.RootFolder, null, null);
            // A fresh root view model lists no sub-entries yet, but GetSubEntry still finds the
            // folder by its id.
            Assert.Empty(root.SubEntries);

            var folderEntry = root.GetSubEntry(folder.Id) as ArchiveEntryFolderViewModel;
            Assert.NotNull(folderEntry);
            Assert.False(folderEntry.IsDocument);

            // Expanding the folder fills SubEntries, and its single child is the document at index
            // 0, neither a reference nor locked.
            folderEntry.IsExpanded = true;
            var docEntry = folderEntry.SubEntries.Single();
            Assert.IsType<ArchiveEntryDocumentViewModel>(docEntry);
            Assert.Equal(doc.Id, docEntry.Core.Id);
            Assert.Equal(0, docEntry.Index);
            Assert.False(docEntry.IsReference);
            Assert.False(docEntry.IsLocked);

            // The id path starts at the root id 1, and Path prints the same ids in IdPath's ¶
            // form.
            Assert.Equal(new[] { 1, folder.Id, doc.Id }, docEntry.GetPathToEntryWithSectionIds().ToArray());
            Assert.Equal("¶1¶" + folder.Id + "¶" + doc.Id, docEntry.Path);

            // A reference shows the document in another folder; its path goes through that folder.
            var other = NewFolder("Copies");
            // Adds a reference to the document under the Copies folder. Refresh lets the root's
            // lookup see the new folder.
            alice.Ix.refSord(null, other.Id.ToString(), doc.Id.ToString(), -1);
            root.Refresh();
            var reference = ((ArchiveEntryFolderViewModel)root.GetSubEntry(other.Id)).GetSubEntry(doc.Id);
            Assert.True(reference.IsReference);
            Assert.Equal(new[] { 1, other.Id, doc.Id }, reference.GetPathToEntryWithSectionIds().ToArray());
        }
        /// <summary>
        /// Builds one ACL line from an id, a name, a user or group type and an access value.
        /// </summary>
        static AclItem Acl(int id, string name, int type, int access) => new AclItem { id = id, name = name, type = type, access = access };

        // Waits for the background propagation and gives its result.
        static PermissionsPropagationEventArgs Propagate(PermissionsPropagationViewModel vm, Action<PermissionsPropagationViewModel> start)
        {
            PermissionsPropagationEventArgs result = null;
            using (var done = new ManualResetEventSlim())
            {
                // Subscribes before start runs, because the propagation works in the background
                // and could finish first.
                vm.PropagationDone += (s, e) => { result = e; done.Set(); };
                start(vm);
                Assert.True(done.Wait(10000));
            }
            return result;
        }

        [Fact]
        public void FolderPermissionChangesArePassedOnAsDifferencesOrAsAWhole()
        {
            // Everyone starts with access 63. The change lowers it to 3 and adds bob with access
            // 1.
            var everyone = Acl(IndexServerArchive.EVERYONE_ID, "Everyone", IndexServerArchive.TYPE_GROUP, 63);
            var bobRead = Acl(bobId, "bob", IndexServerArchive.TYPE_USER, 1);
            var folder = NewFolder("Invoices");
            var doc = NewDocument(folder.Id, "Invoice 1");

            // The document has a line of its own that the folder never had.
            var docSord = alice.Ix.checkoutSord(doc.Id.ToString(), SordC.mbAll, LockC.NO);
            // Group 999 exists only on the document, showing which propagation keeps lines the
            // folder never had.
            docSord.aclItems = new[] { everyone, Acl(999, "auditors", IndexServerArchive.TYPE_GROUP, 1) };
            alice.Ix.checkinSord(docSord, SordC.mbAll, LockC.NO);

            var original = new[] { everyone };
            var changed = new[] { Acl(IndexServerArchive.EVERYONE_ID, "Everyone", IndexServerArchive.TYPE_GROUP, 3), bobRead };
            var root = alice.Ix.checkoutSord(folder.Id.ToString(), SordC.mbAll, LockC.NO);
            // Passing on differences applies only the changes from original to changed: Everyone
            // goes from 63 to 3 and bob is added. The document keeps its 999 line.
            var result = Propagate(new PermissionsPropagationViewModel(alice, original, changed, root, true, true), vm => vm.PropagatePermissionDifferencesOnSubEntries());

            Assert.True(result.SuccessfullyPropagated);
            Assert.False(result.ExceptionOccuredWhilePropagation);
            var folderAcl = alice.Ix.checkoutSord(folder.Id.ToString(), SordC.mbAll, LockC.NO).aclItems;
            // Lines are sorted by id before comparing, so the expected order assumes bob's id is
            // below 999 and 999 below EVERYONE_ID.
            Assert.Equal(new[] { (bobId, 1), (IndexServerArchive.EVERYONE_ID, 3) }, folderAcl.Select(a => (a.id, a.access)).OrderBy(a => a.Item1));
            var docAcl = alice.Ix.checkoutSord(doc.Id.ToString(), SordC.mbAll, LockC.NO).aclItems;
            Assert.Equal(new[] { (bobId, 1), (999, 1), (IndexServerArchive.EVERYONE_ID, 3) }, docAcl.Select(a => (a.id, a.access)).OrderBy(a => a.Item1));

            // Passing on all permissions drops the document's own line; bob loses his again.
            root = alice.Ix.checkoutSord(folder.Id.ToString(), SordC.mbAll, LockC.NO);
            // Passing on all permissions, with original as the target set, replaces the document's
            // whole ACL. It ends with only Everyone at 63, losing both bob and group 999.
            result = Propagate(new PermissionsPropagationViewModel(alice, changed, original, root, true, true), vm => vm.PropagateArchiveEntryPermissionsOnSubEntries());
            Assert.True(result.SuccessfullyPropagated);
            docAcl = alice.Ix.checkoutSord(doc.Id.ToString(), SordC.mbAll, LockC.NO).aclItems;
            // Not sorted, because exactly one line is expected.
            Assert.Equal(new[] { (IndexServerArchive.EVERYONE_ID, 63) }, docAcl.Select(a => (a.id, a.access)));
        }
    }
}
