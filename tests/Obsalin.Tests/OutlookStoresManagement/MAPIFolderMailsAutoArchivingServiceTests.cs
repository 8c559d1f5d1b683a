/*
 * Exercises MAPIFolderMailsAutoArchivingService on the inbox of an Outlook Application object,
 * archiving into folders of an in-memory index server archive where alice is logged in. NewFolder
 * creates and checks in archive folders, and NewMail writes a message file and creates an inbox
 * item from it. The tests cover how the archive action is called and logged, the refusal of a
 * second destination for an inbox that already has one, and the reference count that decides when
 * the archiving data stored on the folder is deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EloixClient.IndexServer;
using Microsoft.Office.Interop.Outlook;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IX;
using Obsalin.NETClient.OutlookStoresManagement;
using Xunit;

namespace Obsalin.Tests.OutlookStoresManagement
{
    // The mail archiving service on a folder of the Outlook stand-in, archiving into folders of the in-memory index server.
    public class MAPIFolderMailsAutoArchivingServiceTests : IDisposable
    {
        /// <summary>
        /// Holds the client profile and the message files written by NewMail; deleted recursively
        /// in Dispose.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-stores-" + Guid.NewGuid())).FullName;
        readonly IndexServerArchive archive = IndexServerArchive.Create("http://localhost/ix-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// One connection for all folders of a test; closed in Dispose before the archive.
        /// </summary>
        readonly FWConnection conn;
        readonly Microsoft.Office.Interop.Outlook.Application outlook = new Microsoft.Office.Interop.Outlook.Application();
        /// <summary>
        /// Fetched once; every test archives from this folder.
        /// </summary>
        readonly MAPIFolder inbox;

        public MAPIFolderMailsAutoArchivingServiceTests()
        {
            archive.AddUser("alice", "secret");
            var factory = new FWConnFactory(archive.Url, "Tests", "1.0");
            factory.SessionOptions[FWDirectoriesManager.IX_CLIENT_PROFILES_DIRECTORY_PATH] = Path.Combine(dir, "profile");
            conn = factory.Create("alice", "secret");
            inbox = outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
        }

        /// <summary>
        /// The connection is closed before its archive is disposed, and the directory is deleted
        /// last.
        /// </summary>
        public void Dispose()
        {
            conn.Dispose();
            archive.Dispose();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The folder is created with a new sord from createSord, named, and checked in before it
        /// is returned, so the service receives an archived folder.
        /// </summary>
        FWFolder NewFolder(string name)
        {
            var folder = conn.Content.ClassFactory.NewFolder(conn.Ix.createSord("1", null, EditInfoC.mbSord).sord);
            folder.Name = name;
            folder.Checkin();
            return folder;
        }

        void NewMail(string subject)
        {
            // The subject becomes the file name, so subjects must be valid file names and unique
            // within a test.
            var file = Path.Combine(dir, subject + ".msg");
            // Header lines, a blank line, then the body; the Subject header is what the action
            // later reads back as mail.Subject.
            File.WriteAllText(file, "From: sender@example.com\r\nSubject: " + subject + "\r\n\r\nText\r\n");
            outlook.CreateItemFromTemplate(file, inbox);
        }

        // Mono's dispatcher can't run the timer's Invoke from another thread, so the test reaches the scan through Activate, as a
        // start after a stop does; each test ends before the first five-second tick.
        [Fact]
        public void HandsEachNewMailToTheActionOnceWritesItsLogEntryAndStopsAfterDeactivation()
        {
            var destination = NewFolder("Mails");
            var archived = new List<string>();
            using (var service = new MAPIFolderMailsAutoArchivingService())
            {
                // Created before Initialize, so the first scan must also pick up mails that were
                // already in the folder.
                NewMail("First");
                // The path string is expected to reach the action unchanged, along with the inbox
                // and the destination folder itself.
                service.Initialize(inbox, destination, " ¶ Year", (folder, mail, archiveFolder, path) =>
                {
                    Assert.Equal("Inbox", folder.Name);
                    Assert.Same(destination, archiveFolder);
                    Assert.Equal(" ¶ Year", path);
                    archived.Add(mail.Subject);
                }, outlook);
                // The scan runs inside Activate, so the action has already run once it returns.
                service.Activate();
                Assert.Equal(new[] { "First" }, archived);

                // Second arrives while the service is active, but no tick comes before DeActivate,
                // so it is handled only by the next Activate.
                NewMail("Second");
                service.DeActivate();
                Assert.False(service.IsActive);
                // While inactive, the service reports no log entries.
                Assert.Empty(service.LogEntries);
                service.Activate();
                // First is not handed over again; each mail reaches the action once.
                Assert.Equal(new[] { "First", "Second" }, archived);

                var log = service.LogEntries;
                // The log lists the newest entry first.
                Assert.Equal(new[] { "Second", "First" }, log.Select(e => e.ArchiveMailSubject));
                Assert.All(log, e => Assert.Equal("Inbox", e.MapiFolderName));
                Assert.All(log, e => Assert.Equal("Mails", e.DestinationArchiveFolderName));
            }
        }

        [Fact]
        public void RefusesAFolderThatArchivesIntoAnotherArchiveFolder()
        {
            var first = NewFolder("Mails");
            var second = NewFolder("Other mails");
            Action<MAPIFolder, MailItem, FWFolder, string> action = (folder, mail, archiveFolder, path) => { };
            // The first service is disposed at once, but the destination it recorded stays on the
            // inbox.
            using (var service = new MAPIFolderMailsAutoArchivingService())
                service.Initialize(inbox, first, null, action, outlook);
            var refused = new MAPIFolderMailsAutoArchivingService();
            // Another destination for the same inbox throws and leaves the service uninitialized.
            Assert.Throws<InvalidOperationException>(() => refused.Initialize(inbox, second, null, action, outlook));
            Assert.False(refused.IsInitialized);
            // The inbox's storage item still names the first folder, by Guid and by name.
            Assert.Equal(first.Guid, MAPIFolderMailsAutoArchivingService.GetPropertyValueFromStorageItemOf(inbox, MAPIFolderMailsAutoArchivingService.ARCHIVING_DATA_STORAGEITEM_PROPERTY_DESTINATION_ARCHIVEFOLDER_GUID));
            Assert.Equal("Mails", MAPIFolderMailsAutoArchivingService.GetPropertyValueFromStorageItemOf(inbox, MAPIFolderMailsAutoArchivingService.ARCHIVING_DATA_STORAGEITEM_PROPERTY_DESTINATION_ARCHIVEFOLDER_NAME));
        }

        [Fact]
        public void DeletesTheArchivingDataWhenTheLastReferenceIsRemoved()
        {
            const string guidKey = MAPIFolderMailsAutoArchivingService.ARCHIVING_DATA_STORAGEITEM_PROPERTY_DESTINATION_ARCHIVEFOLDER_GUID;
            MAPIFolderMailsAutoArchivingService.SetPropertyValueInStorageItemOf(inbox, guidKey, "A", false);
            // Worked count: two references, the first removal leaves one and keeps "A", and the
            // second brings it to zero and deletes the data.
            MAPIFolderMailsAutoArchivingService.AddReferenceOn(inbox);
            MAPIFolderMailsAutoArchivingService.AddReferenceOn(inbox);

            MAPIFolderMailsAutoArchivingService.RemoveReferenceOn(inbox);
            Assert.Equal("A", MAPIFolderMailsAutoArchivingService.GetPropertyValueFromStorageItemOf(inbox, guidKey));
            MAPIFolderMailsAutoArchivingService.RemoveReferenceOn(inbox);
            Assert.Null(MAPIFolderMailsAutoArchivingService.GetPropertyValueFromStorageItemOf(inbox, guidKey));
        }
    }
}
