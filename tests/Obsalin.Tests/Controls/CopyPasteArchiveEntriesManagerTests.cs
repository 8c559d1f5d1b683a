/*
 * Sets up a fresh archive with one user, logs that user in through a connection factory, and wraps
 * the connection in mocked database and business-layer objects so the copy-paste manager can reach
 * the index server. The test copies a folder that has a child folder and pastes it into another
 * folder. The paste completes through the manager's PasteDone event, so the test waits on that
 * event before checking which entries ended up where. Dispose closes the connection, then the
 * archive, then deletes the temporary directory.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using EloixClient.IndexServer;
using Moq;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Controls.Common.Manager;
using Xunit;

namespace Obsalin.Tests.Controls
{
    // Copy and paste of archive entries against the in-memory index server of stubs/IndexServer.
    public class CopyPasteArchiveEntriesManagerTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each test instance gives every run its own profile directory and archive
        /// URL, so runs never share state.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-copy-" + Guid.NewGuid())).FullName;
        readonly IndexServerArchive archive = IndexServerArchive.Create("http://localhost/ix-" + Guid.NewGuid().ToString("N"));
        readonly FWConnection alice;
        readonly IBusinessLayer businessLayer;

        public CopyPasteArchiveEntriesManagerTests()
        {
            archive.AddUser("alice", "secret");
            var factory = new FWConnFactory(archive.Url, "Tests", "1.0");
            // Points the client's profile files into the temporary directory, so Dispose removes
            // them together with everything else.
            factory.SessionOptions[FWDirectoriesManager.IX_CLIENT_PROFILES_DIRECTORY_PATH] = Path.Combine(dir, "profile");
            alice = factory.Create("alice", "secret");

            var dataBase = new Mock<IDataBase>();
            dataBase.SetupGet(d => d.IXConnection).Returns(alice);
            var layer = new Mock<IBusinessLayer>();
            layer.SetupGet(b => b.DataBase).Returns(dataBase.Object);
            businessLayer = layer.Object;
        }

        public void Dispose()
        {
            alice.Dispose();
            archive.Dispose();
            Directory.Delete(dir, true);
        }

        FWFolder NewFolder(string name, int parentId = 1)
        {
            // The folder is built from a sord created under the given parent (1 by default) with
            // the mbSord edit info and is written to the archive by Checkin.
            var folder = alice.Content.ClassFactory.NewFolder(alice.Ix.createSord(parentId.ToString(), null, EditInfoC.mbSord).sord);
            folder.Name = name;
            folder.Checkin();
            return folder;
        }

        /// <summary>
        /// With endLevel -1 the search returns entries at every depth below the folder, not just
        /// direct children. Names are sorted so the assertions do not depend on the order the
        /// server returns them in.
        /// </summary>
        string[] ChildrenOf(FWFolder folder) =>
            alice.Content.FindSords(new FindInfo { findChildren = new FindChildren { parentId = folder.Id.ToString(), endLevel = -1 } }).Select(s => s.Name).OrderBy(n => n).ToArray();

        [Fact]
        public void PastesCopiesOfTheCopiedEntriesWithTheirSubEntries()
        {
            var projects = NewFolder("Projects");
            NewFolder("Plans", projects.Id);
            var target = NewFolder("Archive 2026");
            // The manager is a shared Instance, so the handler is removed in the finally block
            // even when the wait fails; otherwise it would stay attached for later tests.
            var manager = CopyPasteArchiveEntriesManager.Instance;
            var pasted = new ManualResetEventSlim();
            FWFolder destination = null;
            EventHandler<Obsalin.NETClient.Controls.Common.Events.ArchiveEntryPasteEventArgs> done = (s, e) => { destination = e.DestinationFolder; pasted.Set(); };

            manager.Copy(new ObservableCollection<FWSord> { projects }, businessLayer, false);
            // Copy only records the entries. ContainsDataForPaste reports that something is
            // waiting to be pasted before Paste is called.
            Assert.True(manager.ContainsDataForPaste());
            manager.PasteDone += done;
            try
            {
                manager.Paste(target, businessLayer);
                // Wait returns false after 20 seconds without the event, which fails the test
                // instead of letting it hang.
                Assert.True(pasted.Wait(TimeSpan.FromSeconds(20)));
            }
            finally
            {
                manager.PasteDone -= done;
            }

            Assert.Equal(target.Id, destination.Id);
            // The target now holds the copied folder and, one level deeper, its copied child. The
            // search over all depths therefore gives "Plans" and "Projects".
            Assert.Equal(new[] { "Plans", "Projects" }, ChildrenOf(target));
            // The source folder still has only its own child, so the paste produced copies and
            // left the source entries in place.
            Assert.Equal(new[] { "Plans" }, ChildrenOf(projects));
        }
    }
}
