/*
 * Runs OptionsValuesDataBase against an in-memory index server archive that holds a Sales option
 * group and the user alice. Each instance also gets its own registry key and temp directory. Login
 * opens a connection from the shared factory and wraps it in a TestBusinessLayer whose database
 * points at that registry root. Open then initializes a new OptionsValuesDataBase with three
 * options: one kept in the user environment on the index server and two kept in the registry.
 * Every connection is collected so that Dispose can close them before it removes the archive, the
 * registry subtree and the directory. The tests check fallback across levels, where values are
 * stored, that a value which cannot be stored is not taken, and the XML export and import round
 * trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using EloixClient.IndexServer;
using Microsoft.Win32;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.IO;
using Obsalin.NETClient.Options.Service;
using Xunit;
using OptionConstants = Obsalin.NETClient.Common.Helpers.Constants.Constants;

namespace Obsalin.Tests.Options
{
    // The option values of the Options assembly's service: levels, the registry (a file store under Mono) and the index server of stubs/IndexServer.
    public class OptionsValuesDataBaseTests : IDisposable
    {
        /// <summary>
        /// Passed as the user or group id when a value is written, read or deleted for all users,
        /// in place of alice's id or the Sales group id.
        /// </summary>
        const int Global = OptionConstants.USER_ID_GLOBAL_OPTION_VALUES;
        /// <summary>
        /// The Guid makes the directory unique per test instance; it holds the client profile
        /// directory and is deleted recursively in Dispose.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-opt-" + Guid.NewGuid())).FullName;
        /// <summary>
        /// A fresh subkey under HKEY_CURRENT_USER per instance, so registry-kept values from one
        /// test are never read by another.
        /// </summary>
        readonly string registryRoot = @"Software\Obsalin.Tests\" + Guid.NewGuid().ToString("N");
        readonly IndexServerArchive archive = IndexServerArchive.Create("http://localhost/ix-" + Guid.NewGuid().ToString("N"));
        readonly FWConnFactory factory;
        /// <summary>
        /// Every connection made by Login, in order, so connections[0] is the first login of a
        /// test.
        /// </summary>
        readonly List<FWConnection> connections = new List<FWConnection>();
        /// <summary>
        /// Assigned in the constructor from the archive; aliceId is what a user-level value reports
        /// as its UserOptGroupId.
        /// </summary>
        readonly int salesId, aliceId;

        /// <summary>
        /// Kept in the user environment with the default "100"; the tests expect its value in
        /// alice's index-server profile under the key "Tests.MaxResults" and never in the registry.
        /// </summary>
        readonly Option maxResults = new Option(ObsalinOptions.MaximumNumberOfSearchResults, "Tests.MaxResults", "Search", null, "Maximum", null, OptionValueStorageDestination.ObsalinUserEnvironment, "100");
        /// <summary>
        /// Kept in the registry with the default "0"; the tests expect it as the value
        /// "Tests.ReadOnly" under registryRoot\Options.
        /// </summary>
        readonly Option readOnly = new Option(ObsalinOptions.OpenOfficeDocumentsInReadOnlyModeForView, "Tests.ReadOnly", "View", null, "Read-only", null, OptionValueStorageDestination.Registry, "0");
        /// <summary>
        /// Built in the constructor, because its key includes registryRoot and a field initializer
        /// cannot read another instance field.
        /// </summary>
        readonly Option taskPane;

        public OptionsValuesDataBaseTests()
        {
            // The group is created first, because alice is added to it by its id.
            salesId = archive.AddOptionGroup("Sales");
            aliceId = archive.AddUser("alice", "secret", 0, 0, salesId);
            factory = new FWConnFactory(archive.Url, "Tests", "1.0");
            // Puts the client profile directory inside dir, so it is removed together with the
            // test's files.
            factory.SessionOptions[FWDirectoriesManager.IX_CLIENT_PROFILES_DIRECTORY_PATH] = Path.Combine(dir, "profile");
            // Unlike readOnly, the name is a full key path; the tests expect the value
            // MainTaskPaneLocation under registryRoot\OfficeUI.
            taskPane = new Option(ObsalinOptions.MainTaskPaneLocation, registryRoot + @"\OfficeUI\MainTaskPaneLocation", "UI", null, "Pane", null, OptionValueStorageDestination.Registry, "Right");
        }

        public void Dispose()
        {
            // Connections are closed before the archive they talk to is disposed.
            connections.ForEach(c => c.Dispose());
            archive.Dispose();
            // With false, no exception is thrown when a test never created the key.
            Registry.CurrentUser.DeleteSubKeyTree(registryRoot, false);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Each call opens a new connection. The database's registry root is the place where
        /// registry-kept options go, and its version "1.0" and type "Test" come back in an export.
        /// </summary>
        TestBusinessLayer Login(string user, string password)
        {
            var connection = factory.Create(user, password);
            connections.Add(connection);
            return new TestBusinessLayer(new TestDataBase { IXConnection = connection, ApplicationMainRootRegistryKey = registryRoot, ApplicationVersion = "1.0", ApplicationTypeName = "Test" });
        }

        /// <summary>
        /// A new OptionsValuesDataBase per call, so a second Open reads the stored values again
        /// instead of reusing loaded tables.
        /// </summary>
        OptionsValuesDataBase Open(TestBusinessLayer businessLayer)
        {
            var values = new OptionsValuesDataBase();
            values.Initialize(businessLayer, new TestOptionsMetaData(maxResults, readOnly, taskPane));
            return values;
        }

        OptionsValuesDataBase Open(string user, string password) => Open(Login(user, password));

        [Fact]
        public void UserValueOverridesGroupAndGlobalAndFallsBackWhenRemoved()
        {
            // The administrator session writes the global and group values that alice only reads.
            var admin = Open("Administrator", "admin");
            // Worked precedence: global 500, then group 300 over it, then alice's 20 over both;
            // deleting in reverse order falls back to 300 and then to the default 100.
            admin.SetOptionValue(ObsalinOptions.MaximumNumberOfSearchResults, "500", Global);
            var alice = Open("alice", "secret");

            Assert.Equal("500", alice.GetOptionValue(ObsalinOptions.MaximumNumberOfSearchResults));

            admin.SetOptionValue(ObsalinOptions.MaximumNumberOfSearchResults, "300", salesId);
            // alice's tables were loaded before the group value was written; the call drops them
            // so the next read sees 300 instead of the older 500.
            alice.RemoveOptionValuesTables();
            Assert.Equal("300", alice.GetExtendedOptionValue(ObsalinOptions.MaximumNumberOfSearchResults, null, out var source));
            Assert.Equal(OptionValuesLevel.OptionGroup, source.Level);

            alice.SetOptionValue(ObsalinOptions.MaximumNumberOfSearchResults, "20");
            Assert.Equal("20", alice.GetExtendedOptionValue(ObsalinOptions.MaximumNumberOfSearchResults, null, out source));
            // A user-level source is told apart by its id, which is alice's.
            Assert.Equal(aliceId, source.UserOptGroupId);

            alice.DeleteOptionValue(ObsalinOptions.MaximumNumberOfSearchResults);
            Assert.Equal("300", alice.GetOptionValue(ObsalinOptions.MaximumNumberOfSearchResults));
            // With true, only alice's own level is read, and it holds nothing after the delete,
            // while the plain read above falls back to the group.
            Assert.Null(alice.GetOptionValue(ObsalinOptions.MaximumNumberOfSearchResults, null, true));

            admin.DeleteOptionValue(ObsalinOptions.MaximumNumberOfSearchResults, salesId);
            admin.DeleteOptionValue(ObsalinOptions.MaximumNumberOfSearchResults, Global);
            // A fresh instance, so the result cannot come from tables loaded before the deletes.
            Assert.Equal("100", Open("alice", "secret").GetExtendedOptionValue(ObsalinOptions.MaximumNumberOfSearchResults, null, out source));
            Assert.Equal(OptionValuesLevel.Standard, source.Level);
        }

        [Fact]
        public void ArchiveSideValueIsKeptOnTheIndexServer()
        {
            // Without an id the value goes to alice's own level.
            Open("alice", "secret").SetOptionValue(ObsalinOptions.MaximumNumberOfSearchResults, "42");

            Assert.Equal("42", Open("alice", "secret").GetOptionValue(ObsalinOptions.MaximumNumberOfSearchResults));
            // connections[0] is alice's first login in this test; LockC.NO reads the profile
            // without locking it.
            var profile = connections[0].Ix.checkoutUserProfile(new UserProfile { userId = aliceId }, LockC.NO);
            Assert.Contains(profile.options, kv => kv.key == "Tests.MaxResults" && kv.value == "42");
            // The ?. yields null when the Options key does not exist, so this checks that the
            // value was not written to the registry.
            Assert.Null(Registry.CurrentUser.OpenSubKey(registryRoot + @"\Options")?.GetValue("Tests.MaxResults"));
        }

        [Fact]
        public void ValueThatCannotBeStoredIsNotTaken()
        {
            var alice = Open("alice", "secret");

            // the index server lets only the administrator write the global values
            Assert.ThrowsAny<Exception>(() => alice.SetOptionValue(ObsalinOptions.MaximumNumberOfSearchResults, "1", Global));
            // The failed write must leave the global level at the default, not at "1".
            Assert.Equal("100", alice.GetOptionValue(ObsalinOptions.MaximumNumberOfSearchResults, Global));
        }

        [Fact]
        public void RegistryValuesAreKeptUnderTheKeysTheOptionsName()
        {
            var alice = Open("alice", "secret");
            alice.SetOptionValue(ObsalinOptions.OpenOfficeDocumentsInReadOnlyModeForView, "1");
            alice.SetOptionValue(ObsalinOptions.MainTaskPaneLocation, "Left");

            // The registry-kept options are checked directly in the registry rather than through
            // the class.
            using (var options = Registry.CurrentUser.OpenSubKey(registryRoot + @"\Options"))
                Assert.Equal("1", options.GetValue("Tests.ReadOnly"));
            using (var officeUI = Registry.CurrentUser.OpenSubKey(registryRoot + @"\OfficeUI"))
                Assert.Equal("Left", officeUI.GetValue("MainTaskPaneLocation"));
            // A new instance must read both values back from the registry.
            var again = Open("alice", "secret");
            Assert.Equal("1", again.GetOptionValue(ObsalinOptions.OpenOfficeDocumentsInReadOnlyModeForView));
            Assert.Equal("Left", again.GetOptionValue(ObsalinOptions.MainTaskPaneLocation));

            again.DeleteOptionValue(ObsalinOptions.MainTaskPaneLocation);
            // Deleting removes the registry value, so a fresh instance falls back to the default
            // "Right".
            Assert.Equal("Right", Open("alice", "secret").GetOptionValue(ObsalinOptions.MainTaskPaneLocation));
        }

        [Fact]
        public void ExportedValuesImportBack()
        {
            // The business layer is kept apart because ExportOptions needs it along with the
            // values table.
            var businessLayer = Login("alice", "secret");
            var alice = Open(businessLayer);
            alice.SetOptionValue(ObsalinOptions.MaximumNumberOfSearchResults, "20");
            alice.SetOptionValue(ObsalinOptions.OpenOfficeDocumentsInReadOnlyModeForView, "1");
            var format = new XmlSettingsFormat();
            var exported = new MemoryStream();
            // Exports three options, one of them never set by alice.
            format.ExportOptions(exported, new HashSet<ObsalinOptions> { ObsalinOptions.MaximumNumberOfSearchResults, ObsalinOptions.OpenOfficeDocumentsInReadOnlyModeForView, ObsalinOptions.MainTaskPaneLocation },
                alice.CurrentUserOptionValuesTable, businessLayer);
            // Deleting first makes sure the values asserted below can only come from the import.
            alice.DeleteOptionValue(ObsalinOptions.MaximumNumberOfSearchResults);
            alice.DeleteOptionValue(ObsalinOptions.OpenOfficeDocumentsInReadOnlyModeForView);

            // Only two options are requested, so the expected count is 2 whatever else the stream
            // holds.
            var result = format.ImportOptions(new MemoryStream(exported.ToArray()), new HashSet<ObsalinOptions> { ObsalinOptions.MaximumNumberOfSearchResults, ObsalinOptions.OpenOfficeDocumentsInReadOnlyModeForView });
            // ImportOptions only returns the values; storing them is done here.
            foreach (var imported in result.ImportedOptions)
                alice.SetOptionValue(imported.Key, imported.Value);

            // These match ApplicationVersion and ApplicationTypeName set in Login.
            Assert.Equal("1.0", result.AppVersion);
            Assert.Equal("Test", result.AppType);
            Assert.Equal(2, result.ImportedOptions.Count);
            // true reads alice's own level, so the value must come from the import, not from a
            // fallback.
            Assert.Equal("20", alice.GetOptionValue(ObsalinOptions.MaximumNumberOfSearchResults, null, true));
            Assert.Equal("1", alice.GetOptionValue(ObsalinOptions.OpenOfficeDocumentsInReadOnlyModeForView, null, true));
        }

        [Fact]
        public void ImportRefusesAFileThatFailsTheSchema()
        {
            // The first option gives a name element where the second gives a key element; the
            // import is expected to refuse the whole stream rather than take the valid option.
            var xml = "<obsalin appVersion='1.0' xmlns='" + XmlSettingsFormat.SettingsNs + "'><settings>"
                + "<option><name>Maximum</name><value>20</value></option>"
                + "<option><key>MaximumNumberOfSearchResults</key><value>30</value></option></settings></obsalin>";

            Assert.Throws<IOException>(() => new XmlSettingsFormat().ImportOptions(new MemoryStream(Encoding.UTF8.GetBytes(xml)),
                new HashSet<ObsalinOptions> { ObsalinOptions.MaximumNumberOfSearchResults }));
        }
    }
}
