/*
 * Runs Outlook client code against a freshly created index-server archive and a running Outlook
 * application. One test fills the mail place holders of a path from a sender's address. The other
 * has the action definition manager fetch business-solution definitions through a registered
 * server function, then has a ribbon manager build tabs from the profile folder the fetch wrote.
 * The constructor opens one connection for each test, with its client profile folder inside a temp
 * folder for that test. Dispose closes the connection and then the archive before deleting that
 * folder.
 */
using System;
using System.IO;
using System.Threading;
using AddinExpress.MSO;
using EloixClient.IndexServer;
using Microsoft.Office.Interop.Outlook;
using Obsalin.NETClient.BusinessSolutions.Helper;
using Obsalin.NETClient.BusinessSolutions.Managers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Text;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Application.Configuration.Data;
using Obsalin.NETClient.OfficeClients.Manager;
using Obsalin.NETClient.OfficeClients.Services.Document;
using Xunit;
using Application = Microsoft.Office.Interop.Outlook.Application;

namespace Obsalin.Tests.OfficeClients
{
    // The Outlook client's jobs below its views: the mail place holders of automatic archiving, and the business-solution
    // definitions that a connection updates and the next start reads.
    [Collection("FWDirectoriesManager")]
    public class OutlookClientTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-outlook-" + Guid.NewGuid())).FullName;
        /// <summary>
        /// The URL and archive name carry new GUIDs, so archives created by other tests don't clash
        /// with this one.
        /// </summary>
        readonly IndexServerArchive archive = IndexServerArchive.Create("http://localhost/ix-" + Guid.NewGuid().ToString("N"), "Archive" + Guid.NewGuid().ToString("N"));
        readonly FWConnection conn;
        readonly Application outlook = new Application();
        readonly MAPIFolder inbox;

        public OutlookClientTests()
        {
            archive.AddUser("alice", "secret");
            var factory = new FWConnFactory(archive.Url, "Tests", "1.0");
            // The profiles path is set before Create, so the connection's client profile files
            // stay inside the test folder.
            factory.SessionOptions[FWDirectoriesManager.IX_CLIENT_PROFILES_DIRECTORY_PATH] = Path.Combine(dir, "profile");
            conn = factory.Create("alice", "secret");
            inbox = outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
        }

        public void Dispose()
        {
            // The connection is disposed before the archive it is logged in to, and the folder is
            // deleted last.
            conn.Dispose();
            archive.Dispose();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Writes a small text file with header lines and a body, named after the subject, and has
        /// Outlook create a mail item from it in the inbox. The subject must therefore be usable as
        /// a file name.
        /// </summary>
        MailItem NewMail(string from, string subject)
        {
            var file = Path.Combine(dir, subject + ".msg");
            File.WriteAllText(file, "From: " + from + "\r\nTo: office@example.org\r\nSubject: " + subject + "\r\n\r\nText\r\n");
            return (MailItem)outlook.CreateItemFromTemplate(file, inbox);
        }

        [Fact]
        public void TheDynamicPathsMailPlaceHoldersAreFilledFromTheSender()
        {
            var mail = NewMail("Alice <alice@example.com>", "Offer");

            // The parts are joined by ¶. The domain place holder becomes the part after the @, and
            // the address place holder becomes the bare address without the display name.
            Assert.Equal("Mails¶example.com¶alice@example.com",
                TextPlaceHolders.ReplaceMailPlaceHolders("Mails¶" + TextPlaceHolders.MailAddressDomain.Value + "¶" + TextPlaceHolders.MailAddress.Value, mail));
        }

        [Fact]
        public void DefinitionsUpdatedAfterAConnectionAreReadAtTheNextStart()
        {
            const string Definitions = @"{""definitions"":[{""type"":""SIMPLE_ACTION"",
                ""ribbon"":{""ribbonTab"":{""name"":""Invoices"",""text"":""Invoices""},""buttongroup"":{""name"":""Create""},""button"":{""name"":""CreateInvoice""}},
                ""action"":{""fct"":""RF_invoice_Create"",""solution"":""invoice"",""type"":""IX""}}]}";
            // The collector function answers any call with the definitions JSON carried in the
            // Any's stringValue.
            archive.RegisterFunction("RF_sol_common_services_ActionDefinitionCollector", (user, arg) => new Any { type = 8, stringValue = Definitions });
            var configuration = ObsalinClientForMicrosoftOfficeBase.InitializeMainAppConfigurationClass(new ObsalinClientForMicrosoftOutlookConfigDataBase(OfficeApplicationVersion.Office2016));
            var dataLayer = new ObsalinClientForMicrosoftOfficeCommonDataLayer(configuration, new OfficeDocumentServices());
            // The connection is set on the database so that the manager reaches the archive
            // through the business layer.
            dataLayer.BusinessLayer.DataBase.IXConnection = conn;
            // The update writes into a folder named after the archive, below the application's
            // profiles directory; the finally block deletes it.
            string profile = Path.Combine(dataLayer.BusinessLayer.DataBase.ApplicationProfilesDirectory, conn.ArcName);
            try
            {
                // The update runs asynchronously and signals through ActionDefinitionsUpdated. The
                // 20-second wait fails the test if no event comes, instead of letting it hang.
                var updated = new ManualResetEventSlim();
                var manager = new BusinessSolutionActionDefinitionManager();
                manager.ActionDefinitionsUpdated += (s, e) => updated.Set();
                manager.UpdateActionDefinitionsAsyncFromServer(dataLayer.BusinessLayer);
                Assert.True(updated.Wait(TimeSpan.FromSeconds(20)));
                Assert.NotNull(manager.ActionDefinitions);

                // the add-in's start reads the profiles of the application
                var ribbon = new BusinessSolutionRibbonManager(new ADXAddinModule());
                // The profiles root is found from the application name, so the ribbon reads the
                // definitions that the update just wrote.
                ribbon.IntegrateBusinessSolutionsInRibbon(BusinessSolutionHelper.GetProfilesRootDirectory(configuration.ApplicationName));

                Assert.Contains(ribbon.RibbonTabs, tab => tab.Caption == "Invoices" && tab.Visible);
            }
            finally
            {
                // The connection is cleared from the database here; Dispose closes it.
                dataLayer.BusinessLayer.DataBase.IXConnection = null;
                if (Directory.Exists(profile))
                {
                    Directory.Delete(profile, true);
                }
            }
        }
    }
}
