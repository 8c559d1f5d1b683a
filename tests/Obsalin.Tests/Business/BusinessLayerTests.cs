/*
 * Each test gets its own temp folder, its own registry key under the current user and a new
 * archive at a unique address, and Dispose removes all three. The constructor logs the layer in
 * with structure and document rights and creates an "Invoices" folder with the Invoice mask. The
 * Archive helper stores files through the document service, as the add-ins do, and tests then
 * check results by reading straight from the connection rather than through the layer. A few tests
 * build a second layer over a fresh data base, either to log in as another user or to see what a
 * new login reads from the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using EloixClient.IndexServer;
using Microsoft.Win32;
using Obsalin.NETClient.Business;
using Obsalin.NETClient.Business.Services;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Mail;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Xunit;

namespace Obsalin.Tests.Business
{
    // The business layer as the add-ins join it: a data base, a login to an archive profile on the
    // index-server stand-in, and the services read from the layer.
    // The checkout folder of FWDirectoriesManager is process-wide: tests that check out run one after another.
    [Collection("FWDirectoriesManager")]
    public class BusinessLayerTests : IDisposable
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-bl-" + Guid.NewGuid())).FullName;
        /// <summary>
        /// A GUID per instance keeps repeated or parallel runs from sharing keys; the archives key
        /// below nests under it, so Dispose removes both with one subtree delete.
        /// </summary>
        readonly string registryRoot = "Software\\ObsalinTests\\" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// The "N" format writes the GUID as 32 hex digits with no hyphens, so the address segment
        /// is one plain token.
        /// </summary>
        readonly IndexServerArchive archive = IndexServerArchive.Create("http://localhost/ix-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Created through the subclass so the jobs that need options take their branch for no
        /// options.
        /// </summary>
        readonly OBSALINBusinessLayer layer = new LayerWithoutOptions();
        readonly IXServer profile;
        readonly int maskId;
        readonly int folderId;

        public BusinessLayerTests()
        {
            // Edit structure (4) and edit document (8) rights for alice, none for bob.
            archive.AddUser("alice", "secret", 4 | 8);
            // This user gets no rights argument; the rights test reads the same document through
            // this user's connection and expects check-in to be refused.
            archive.AddUser("bob", "secret");
            // The mask's single index line CUSTOMER is what Archive fills in and what the
            // archiving test reads back.
            maskId = archive.AddMask("Invoice", new[] { new DocMaskLine { key = "CUSTOMER", name = "Customer" } }).id;

            // The data base has to be set before LogIn, because the login leaves its connection
            // there, where Connection reads it.
            layer.DataBase = NewDataBase();
            profile = new IXServer("Archive", archive.Url);
            layer.LogInServices.LogIn(profile, "alice", "secret");

            // The folder sits under the root folder; its id is kept as an int, while Archive
            // passes it to the service as a string.
            var folder = layer.DocumentServices.CreateNewFolder(layer.DataBase.IXConnection.Content.RootFolder, maskId, "Invoices");
            folderId = folder.Id;
        }

        public void Dispose()
        {
            // The layer's Dispose reaches the theme manager, a WPF type; the connection is closed
            // through the login service instead.
            layer.LogInServices.DisConnect(Connection);
            archive.Dispose();
            // With false, no exception is raised if nothing ever created the key.
            Registry.CurrentUser.DeleteSubKeyTree(registryRoot, false);
            // The recursive delete also takes the profile and temp folders that NewDataBase points
            // into this folder.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Read on each access, so it always gives the connection the last login stored on the
        /// layer's data base.
        /// </summary>
        FWConnection Connection => layer.DataBase.IXConnection;

        /// <summary>
        /// Every call returns an independent data base, but its profile, temp and registry
        /// locations are the same ones under this test's folder and key, so a second layer shares
        /// them with the first.
        /// </summary>
        DataBaseLayer NewDataBase() => new DataBaseLayer
        {
            ApplicationName = "Tests",
            ApplicationVersion = "1.0",
            ApplicationProfilesDirectory = Path.Combine(dir, "profile"),
            ApplicationTempFilesDirectory = Path.Combine(dir, "temp"),
            ApplicationMainRootRegistryKey = registryRoot,
            ApplicationArchivesRegistryKey = registryRoot + "\\Archives",
        };

        string NewFile(string name, string content)
        {
            var file = Path.Combine(dir, name);
            File.WriteAllText(file, content);
            return file;
        }

        FWDocument Archive(string file, string customer)
        {
            // The edit info carries a sord already placed in the folder with the mask. It is
            // wrapped in an FWDocument so the name, the CUSTOMER value and the local file can be
            // set before AddDocument stores version "1".
            var editInfo = layer.DocumentServices.CreateNewDocInArchive(folderId.ToString(), file, maskId.ToString());
            var document = new FWDocument(Connection.Content, editInfo.sord) { Name = Path.GetFileNameWithoutExtension(file) };
            // Single throws unless the mask has exactly one CUSTOMER line; the value is stored as
            // a one-element array.
            document.ObjKeys.Items.Single(k => k.name == "CUSTOMER").data = new[] { customer };
            document.LocalFile = file;
            var result = layer.DocumentServices.AddDocument(document, new DocumentProperties { Version = "1", Comment = "first" });
            // AddDocument reports a failure through IsElementAdded and Exception, so the exception
            // text is passed as the assertion message.
            Assert.True(result.IsElementAdded, result.Exception?.ToString());
            return (FWDocument)result.Element;
        }

        [Fact]
        public void LogsInToTheProfileAndRefusesAWrongPassword()
        {
            // The session, the user service and the provider's last connected server must all
            // agree on who is logged in.
            Assert.Equal("alice", Connection.Session.User.name);
            Assert.True(profile.IsConnected);
            Assert.Equal("alice", layer.UserService.CurrentUser.name);
            Assert.Same(profile, layer.IXServerProvider.LastConnectedIXServer);

            // A separate layer and data base, so that the failed login can't touch the connection
            // the other tests use.
            var other = new LayerWithoutOptions { DataBase = NewDataBase() };
            var otherProfile = new IXServer("Archive", archive.Url);
            // A wrong password makes the login throw the server's exception and leaves neither a
            // connection on the data base nor the profile marked as connected.
            Assert.Throws<byps.BException>(() => other.LogInServices.LogIn(otherProfile, "alice", "wrong"));
            Assert.Null(other.DataBase.IXConnection);
            Assert.False(otherProfile.IsConnected);
        }

        [Fact]
        public void ArchivesAFileWithIndexDataAndTheDoubletCheckFindsItAgain()
        {
            var file = NewFile("Invoice 1.txt", "first invoice");
            // Before anything is archived, the doublet check finds nothing and returns null.
            Assert.Null(layer.DocumentServices.DubletCheck(Connection, file));

            var document = Archive(file, "Acme");

            var stored = Connection.Content.GetDocument(document.Id);
            Assert.Equal(folderId, stored.ParentId);
            Assert.Equal("Invoice 1", stored.Name);
            Assert.Equal("Acme", stored.ObjKeys.Items.Single(k => k.name == "CUSTOMER").data[0]);
            // The copy has another name but the same content, and the check still returns the
            // archived entry.
            Assert.Equal(document.Id, layer.DocumentServices.DubletCheck(Connection, NewFile("Copy.txt", "first invoice")).sord.id);
        }

        // The checked-out documents manager can't be loaded under Mono (its sources show a WPF
        // control); the check-out goes through the index-server layer, the checks and the new
        // version through the document service.
        [Fact]
        public void ChecksOutChangesAndChecksInANewVersion()
        {
            var document = Archive(NewFile("Offer.txt", "draft"), "Acme");
            // Possible before the check-out, and refused once the entry is checked out.
            Assert.True(layer.DocumentServices.VerifyCheckOutPossibilityFor(document));

            Assert.True(document.Checkout().Success);
            Assert.False(layer.DocumentServices.VerifyCheckOutPossibilityFor(document));
            var file = document.CheckedoutFile;
            // Right after the check-out, the file counts as unmodified; writing to it at 281 turns
            // that to true.
            Assert.False(layer.DocumentServices.IsDocumentFileModified(document));

            File.WriteAllText(file, "final");
            Assert.True(layer.DocumentServices.IsDocumentFileModified(document));
            // IncreaseDocVersion takes the stored "1" to the "2" that is asserted on the stored
            // entry at 287.
            layer.DocumentServices.AddFileAsWorkVersionTo(document, file, new CheckInProperties { Version = layer.DocumentServices.IncreaseDocVersion(document), Comment = "final" }, false);

            var stored = Connection.Content.GetDocument(document.Id);
            Assert.Equal(2, stored.Versions.Length);
            Assert.Equal("2", stored.Version.Version);
            // Downloading the new version fetches the text written after the check-out, which
            // shows the work version replaced the content.
            stored.Download();
            Assert.Equal("final", File.ReadAllText(stored.LocalFile));
        }

        [Fact]
        public void ReadsBackTheLinkFileOfAnEntryAndFindsItsArchive()
        {
            var document = Archive(NewFile("Order.txt", "order"), "Acme");

            // The link file created for the entry is read back; the cast to object makes the call
            // bind to the overload that takes object.
            var link = layer.DocumentServices.LoadECDLinkDataFrom((object)layer.DocumentServices.CreateECDFileFor(document));

            Assert.Equal(document.Guid, link.ObjGuid);
            Assert.Equal(document.Id.ToString(), link.ObjId);
            // The archive's name is the name of its root folder.
            var archiveName = Connection.Content.RootFolder.Name;
            Assert.Equal(archiveName, link.ArchiveName);
            var servers = new List<IXServer> { new IXServer("Other", "http://host/ix-Other/"), new IXServer("Main", "http://host/ix-" + archiveName + "/") };
            // Of two servers whose addresses differ only in the part after "ix-", the one carrying
            // this archive's name is expected.
            Assert.Same(servers[1], layer.DocumentServices.GetArchiveReferencedByECDFile(link, servers));
            // A string that isn't a link file yields null rather than an exception.
            Assert.Null(layer.DocumentServices.LoadECDLinkDataFrom((object)"no link"));
        }

        [Fact]
        public void LinksTwoEntriesBothWaysAndUnlinksThem()
        {
            var order = Archive(NewFile("Order2.txt", "order"), "Acme");
            var invoice = Archive(NewFile("Invoice2.txt", "invoice"), "Acme");
            var links = layer.ArchiveServices.LinkManagtementServices;

            // Links are directed: the order gets the invoice as an outgoing link, and the invoice
            // sees the order as incoming.
            Assert.True(links.LinkSord(order, new[] { invoice.Id.ToString() }).IsSuccessful);
            Assert.Equal(new[] { invoice.Id }, links.GetComeOutLinks(order).Select(s => s.Id));
            Assert.Equal(new[] { order.Id }, links.GetComeInLinks(invoice).Select(s => s.Id));

            Assert.True(links.UnLinkSord(order, new[] { invoice.Id.ToString() }).IsSuccessful);
            // After the unlink, the order has no outgoing links left.
            Assert.Empty(links.GetComeOutLinks(order));
        }

        [Fact]
        public void ReadsIndexDataFromTheBuiltInPropertiesOfAnExcelWorkbook()
        {
            // A minimal workbook whose only part is the core properties, so every value read has
            // to come from there.
            var file = Path.Combine(dir, "Budget.xlsx");
            using (var zip = ZipFile.Open(file, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("docProps/core.xml").Open()))
                writer.Write("<cp:coreProperties xmlns:cp=\"http://schemas.openxmlformats.org/package/2006/metadata/core-properties\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\">" +
                             "<dc:title>Budget 2027</dc:title><dc:subject>Planning</dc:subject><dc:creator>Alice</dc:creator></cp:coreProperties>");

            var indexData = layer.DocumentServices.LoadIndexDataFromDocFile(file, false);

            // dc:title and dc:subject come back under "Title" and "Subject", and dc:creator under
            // "Author".
            Assert.Equal("Budget 2027", indexData["Title"]);
            Assert.Equal("Planning", indexData["Subject"]);
            // The last property is read as well.
            Assert.Equal("Alice", indexData["Author"]);
        }

        [Fact]
        public void RightsDecideWhichFunctionsAUserMayRun()
        {
            var document = Archive(NewFile("Contract.txt", "text"), "Acme");
            var rights = (UserRightsServices)layer.UserRightServices;
            // With edit structure and edit document rights but no delete right, Modify and CheckIn
            // pass and Remove fails.
            Assert.True(rights.HasUserRightToExecuteFunctionFor(document, UserRightFunctions.Modify, ArchiveElementTypes.Document));
            Assert.True(rights.HasUserRightToExecuteFunctionFor(document, Functions.CheckIn, ArchiveElementTypes.Document));
            Assert.False(rights.HasUserRightToExecuteFunctionFor(document, UserRightFunctions.Remove, ArchiveElementTypes.Document));
            // Commands of other names are checked under their rights function.
            Assert.True(rights.HasUserRightToExecuteFunctionFor(document, Functions.DocumentMail));
            Assert.False(rights.HasUserRightToExecuteFunctionFor(document, Functions.Delete));
            // Print, edit the versions, edit the index data; paste into a folder.
            Assert.True(rights.HasUserRightToExecuteFunctionFor(document, Functions.Print));
            Assert.True(rights.HasUserRightToExecuteFunctionFor(document, Functions.DocumentVersionManagement));
            Assert.True(rights.HasUserRightToExecuteFunctionFor(document, Functions.Indexing));
            Assert.True(rights.HasUserRightToExecuteFunctionFor(Connection.Content.GetFolder(folderId.ToString()), Functions.ToClipboard));

            // A second login on its own layer, with the same document read through that connection
            // so the check uses that user's rights. It is disconnected at the end, because Dispose
            // closes only the main connection.
            var bob = new LayerWithoutOptions { DataBase = NewDataBase() };
            bob.LogInServices.LogIn(new IXServer("Archive", archive.Url), "bob", "secret");
            var bobsDocument = bob.DataBase.IXConnection.Content.GetDocument(document.Id);
            Assert.False(bob.UserRightServices.HasUserRightToExecuteFunctionFor(bobsDocument, Functions.CheckIn, ArchiveElementTypes.Document));
            bob.LogInServices.DisConnect(bob.DataBase.IXConnection);
        }

        // The workflow form dialog reads its server's address from the data base's user options.
        [Fact]
        public void TheLogInReadsTheWorkflowServerAddressFromTheUsersProfile()
        {
            // The key is used as it stands, both to store the option in the user's profile and to
            // look it up in UserOptionsSettings.
            const string key = "Client.1398.1.0.Options.ObsalinWfUrl.";
            Connection.Ix.checkinUserProfile(new UserProfile { userId = Connection.Session.User.id, options = new[] { new KeyValue { key = key, value = "http://localhost/wf" } } }, LockC.NO);

            // A new login on a separate layer, so the option must be read from the server at login
            // and not from state left on the main layer.
            var other = new LayerWithoutOptions { DataBase = NewDataBase() };
            other.LogInServices.LogIn(new IXServer("Archive", archive.Url), "alice", "secret");

            Assert.Equal("http://localhost/wf", other.DataBase.UserOptionsSettings[key]);
            other.LogInServices.DisConnect(other.DataBase.IXConnection);
        }

        [Fact]
        public void AccessThroughNestedGroupsAndOnlyWithAllAndGroups()
        {
            int staff = archive.AddGroup("Staff");
            // The second argument makes Sales a subgroup of Staff; the new user is a member of
            // Sales only.
            int sales = archive.AddGroup("Sales", staff);
            int managers = archive.AddGroup("Managers");
            archive.AddUser("carol", "secret", 0, 0, sales);
            var rights = layer.UserRightServices;
            var carol = layer.UserService.GetUser("carol");

            // An item for Staff reaches the user through Sales; asking for access 2 where the item
            // holds 1 fails.
            Assert.True(rights.HasUserRight(new[] { new AclItem { id = staff, access = 1 } }, carol, 1));
            Assert.False(rights.HasUserRight(new[] { new AclItem { id = staff, access = 1 } }, carol, 2));
            // andGroups adds membership in Managers as a condition, which the user lacks, so the
            // item grants nothing.
            Assert.False(rights.HasUserRight(new[] { new AclItem { id = staff, access = 1, andGroups = new[] { new IdName { id = managers } } } }, carol, 1));
        }

        // An entry's access list grants a right if any of its items does.
        [Fact]
        public void AnItemWhoseAndGroupsAreMissingLeavesTheNextItemToGrantAccess()
        {
            int staff = archive.AddGroup("Staff");
            int managers = archive.AddGroup("Managers");
            archive.AddUser("dave", "secret", 0, 0, staff);
            var dave = layer.UserService.GetUser("dave");

            // The first item fails on its andGroups, and the second, with the same group and no
            // extra condition, still grants access.
            Assert.True(layer.UserRightServices.HasUserRight(new[]
            {
                new AclItem { id = staff, access = 1, andGroups = new[] { new IdName { id = managers } } },
                new AclItem { id = staff, access = 1 },
            }, dave, 1));
        }

        [Fact]
        public void MailCallReportsTheMappedMapiError()
        {
            var file = NewFile("Report.txt", "report");

            // The test expects the failure as a MAPIException carrying the mapped
            // MAPI_E_NO_LIBRARY code, not as a raw return value.
            var error = Assert.Throws<MAPIException>(() => layer.DocumentServices.CreateMailWith(new List<string> { file }));

            Assert.Equal(MapiErrorCode.MAPI_E_NO_LIBRARY, error.ErrorCode);
        }
    }

    // Option values go through WPF value converters, which Mono lacks: here the jobs run as they do
    // while no options are available, a branch each of them has.
    class LayerWithoutOptions : OBSALINBusinessLayer
    {
        /// <summary>
        /// Returning null makes every caller in the layer see no options service at all.
        /// </summary>
        public override Obsalin.NETClient.Common.Interfaces.Business.Services.IOptionsManagementService OptionsServices => null;
    }
}
