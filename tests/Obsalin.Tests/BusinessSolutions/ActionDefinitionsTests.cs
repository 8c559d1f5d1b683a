/*
 * The constructor creates an archive named Main, logs in and wraps the connection in mocked data
 * base and business layer objects. These give the manager only the connection and the profiles
 * directory. Update subscribes to ActionDefinitionsUpdated, starts the asynchronous refresh, waits
 * up to 20 seconds for the event and unsubscribes. One test registers the collector function and
 * checks the parsed definitions and the cache file; the other logs out and checks that the manager
 * ends up empty, while definitions built from the profile folder still read the cache.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using EloixClient.IndexServer;
using Moq;
using Obsalin.NETClient.BusinessSolutions;
using Obsalin.NETClient.BusinessSolutions.ActionDefinition;
using Obsalin.NETClient.BusinessSolutions.EventArgs;
using Obsalin.NETClient.BusinessSolutions.Managers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Xunit;

namespace Obsalin.Tests.BusinessSolutions
{
    // The action definitions of the business solutions: from the server's registered function, cached in the profile folder.
    public class ActionDefinitionsTests : IDisposable
    {
        /// <summary>
        /// Two definitions: a simple action with a small button group, document access, the IX
        /// component and a precondition function, and an advanced action for the AS component whose
        /// tree lets no documents be selected.
        /// </summary>
        const string Definitions = @"{""definitions"":[
            {""type"":""SIMPLE_ACTION"",
             ""ribbon"":{""ribbonTab"":{""name"":""Invoices""},""buttongroup"":{""name"":""Create"",""mode"":""small""},
                         ""button"":{""name"":""CreateInvoice"",""text"":""Create invoice"",""access"":{""document"":true,""solTypes"":[""INVOICE""]}}},
             ""action"":{""fct"":""RF_invoice_Create"",""solution"":""invoice"",""type"":""IX"",""preconditions"":{""fct"":""RF_invoice_Check""},""selectType"":{}}},
            {""type"":""ADVANCED_ACTION"",
             ""ribbon"":{""button"":{""name"":""ArchiveMail""}},
             ""action"":{""fct"":""archiveMail"",""solution"":""mail"",""type"":""AS"",""selectTree"":{""root"":""1"",""document"":false}}}]}";

        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-bs-" + Guid.NewGuid())).FullName;
        // The program's profile folders are Windows paths: the profile's name follows the last backslash.
        readonly string profile;
        readonly IndexServerArchive archive = IndexServerArchive.Create("http://localhost/ix-" + Guid.NewGuid().ToString("N"), "Main");
        readonly FWConnection conn;
        readonly IBusinessLayer businessLayer;

        public ActionDefinitionsTests()
        {
            // Built from the same backslash text as ApplicationProfilesDirectory below, so both
            // name the same folder whether or not the backslash splits directories.
            profile = Path.Combine(dir, "Archives\\Main");
            Directory.CreateDirectory(profile);
            archive.AddUser("alice", "secret");
            var factory = new FWConnFactory(archive.Url, "Tests", "1.0");
            // The connection's own profile folder is kept apart from the profile folder the
            // business solutions write to.
            factory.SessionOptions[FWDirectoriesManager.IX_CLIENT_PROFILES_DIRECTORY_PATH] = Path.Combine(dir, "ix");
            conn = factory.Create("alice", "secret");
            var dataBase = new Mock<IDataBase>();
            dataBase.Setup(d => d.IXConnection).Returns(conn);
            dataBase.Setup(d => d.ApplicationProfilesDirectory).Returns(Path.Combine(dir, "Archives\\"));
            var layer = new Mock<IBusinessLayer>();
            layer.Setup(l => l.DataBase).Returns(dataBase.Object);
            businessLayer = layer.Object;
        }

        public void Dispose()
        {
            conn.Dispose();
            archive.Dispose();
            Directory.Delete(dir, true);
        }

        static BusinessSolutionActionDefinitions Update(BusinessSolutionActionDefinitionManager manager, IBusinessLayer businessLayer)
        {
            var updated = new ManualResetEventSlim();
            EventHandler<ActionDefinitionsUpdatedEventArgs> handler = (s, e) => updated.Set();
            // The event may be raised on another thread, so a reset event carries the signal back
            // to the test.
            manager.ActionDefinitionsUpdated += handler;
            manager.UpdateActionDefinitionsAsyncFromServer(businessLayer);
            // Wait returns false after 20 seconds without the event, which fails the test instead
            // of blocking it.
            Assert.True(updated.Wait(TimeSpan.FromSeconds(20)));
            // Removed so a second Update on the same manager doesn't leave two handlers attached.
            manager.ActionDefinitionsUpdated -= handler;
            return manager.ActionDefinitions;
        }

        [Fact]
        public void LoadsDefinitionsThroughTheRegisteredFunctionAndCachesThem()
        {
            string argument = null;
            archive.RegisterFunction("RF_sol_common_services_ActionDefinitionCollector", (user, arg) =>
            {
                // The argument the manager sends is captured, so its request body can be checked
                // at 560.
                argument = arg.stringValue;
                return new Any { type = 8, stringValue = Definitions };
            });
            var manager = new BusinessSolutionActionDefinitionManager();

            var definitions = Update(manager, businessLayer);

            Assert.Equal("{}", argument);
            Assert.Equal(new[] { "CreateInvoice", "ArchiveMail" }, manager.ActionNames);
            var invoice = definitions.ActionDefinitions[0];
            Assert.Equal(BusinessSolutionActionType.SimpleAction, invoice.ActionType);
            Assert.Equal(BusinessSolutionButtonSizeMode.Small, invoice.Ribbon.ButtonGroup.Size);
            Assert.Equal(AllowedArchiveEntryTypes.Documents, invoice.Ribbon.Button.Access.AllowedArchiveEntryTypes);
            Assert.Equal("RF_invoice_Check", invoice.Action.Preconditions.FunctionName);
            Assert.Equal(ActionExecutionServerComponent.IX, invoice.Action.ServerComponent);
            var mail = definitions.ActionDefinitions[1];
            Assert.Equal(ActionExecutionServerComponent.AS, mail.Action.ServerComponent);
            Assert.False(mail.Action.SelectTree.AreDocumentsSelectable);
            Assert.True(mail.Action.SelectTree.AreFoldersSelectable);
            // The cache file holds exactly the text the function returned, under the profile's
            // BusinessSolutionData folder.
            Assert.Equal(Definitions, File.ReadAllText(Path.Combine(profile, "BusinessSolutionData", "ActionDefinitions.json")));
        }

        [Fact]
        public void WithoutTheServerTheDefinitionsComeFromTheCacheFile()
        {
            archive.RegisterFunction("RF_sol_common_services_ActionDefinitionCollector", (user, arg) => new Any { type = 8, stringValue = Definitions });
            var manager = new BusinessSolutionActionDefinitionManager();
            Update(manager, businessLayer);

            // After the logout the server call can't succeed; the event still fires, but the
            // manager's definitions are null and its action names empty.
            conn.Logout();
            Assert.Null(Update(manager, businessLayer));
            Assert.Empty(manager.ActionNames);

            // Built straight from the profile folder, this object reads the cache file and takes
            // the profile name from the last segment of the path.
            var cached = new BusinessSolutionActionDefinitions(profile);
            Assert.Equal("Main", cached.ProfileName);
            Assert.Equal(new[] { "CreateInvoice", "ArchiveMail" }, cached.ActionDefinitions.Select(d => d.Ribbon.Button.Name));
        }
    }
}
