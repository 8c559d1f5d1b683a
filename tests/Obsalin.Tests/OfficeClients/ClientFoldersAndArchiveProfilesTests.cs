/*
 * Starts a Word client's common data layer with the application data folder redirected to an empty
 * temp folder, and checks that the start creates the temp, view, preview, cache, check-out and
 * initial log folders. It then saves an index-server profile through the business layer's
 * provider, checks that a second data layer started afterwards loads it, removes it, and checks
 * that a new layer no longer lists it. Both tests get their layers from StartWordClient, which
 * installs the static configuration before building each layer. The collection attribute runs
 * these tests one at a time with every other class in the same named collection.
 */
using System;
using System.IO;
using System.Linq;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Application.Configuration.Data;
using Obsalin.NETClient.OfficeClients.Services.Document;
using Xunit;

namespace Obsalin.Tests.OfficeClients
{
    // A client's start below its views: the common data layer of a window creates the client's folders, and its business
    // layer's profiles provider keeps the index-server profiles that the log-in lists.
    [Collection("FWDirectoriesManager")]
    public class ClientFoldersAndArchiveProfilesTests
    {
        /// <summary>
        /// Installs a Word configuration for Office 2016 and wraps it, with Word document services,
        /// in a new data layer. Each call builds a separate layer, and the profile test uses this
        /// to play a second window reading the same stored state.
        /// </summary>
        private static ObsalinClientForMicrosoftOfficeCommonDataLayer StartWordClient()
        {
            var configuration = ObsalinClientForMicrosoftOfficeBase.InitializeMainAppConfigurationClass(
                new ObsalinClientForMicrosoftWordConfigDataBase(OfficeApplicationVersion.MicrosoftOffice2016));
            return new ObsalinClientForMicrosoftOfficeCommonDataLayer(configuration, new WordDocumentServices());
        }

        // A fresh profile: the application data folder (under Mono: XDG_CONFIG_HOME) points at an empty folder.
        [Fact]
        public void AFreshClientsFoldersExistAfterItsStart()
        {
            // The "N" format gives 32 hex digits without dashes, so each run uses its own folder
            // and no folder left by an earlier run passes for one this start created.
            string applicationData = Path.Combine(Path.GetTempPath(), "obsalin-appdata-" + Guid.NewGuid().ToString("N"));
            // The old value is kept so the finally block can restore it; restoring a null removes
            // the variable again.
            string previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", applicationData);
            try
            {
                // Checks the premise first: if ApplicationData doesn't follow the variable, the
                // folder checks below would test the real profile instead.
                Assert.StartsWith(applicationData, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));

                // The using block disposes the data layer before the finally block deletes the
                // folder tree.
                using (var dataLayer = StartWordClient())
                {
                    var dataBase = dataLayer.BusinessLayer.DataBase;
                    // Only the temp folder's root is checked against the redirected folder; the
                    // other checks need only existence.
                    Assert.StartsWith(applicationData, dataBase.ApplicationTempFilesDirectory);
                    Assert.True(Directory.Exists(dataBase.ApplicationTempFilesDirectory));
                    Assert.True(Directory.Exists(dataBase.OfficeDocumentsOpenedInApplicationForViewTempFilesDirectory));
                    Assert.True(Directory.Exists(dataBase.ApplicationDocumentPreviewFilesDirectory));
                    Assert.True(Directory.Exists(dataBase.ApplicationCacheDirectory));
                    Assert.True(Directory.Exists(dataLayer.CheckOutFilesDirectory));
                    // The database's indexer returns an object, so the initial log folder read
                    // under its property key is cast to string.
                    Assert.True(Directory.Exists((string)dataBase[PropertyKeys.INITIAL_LOG_FILES_DIRECTORY]));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previous);
                if (Directory.Exists(applicationData))
                {
                    // The recursive delete removes every folder the start created; the Exists
                    // check skips it when none was made.
                    Directory.Delete(applicationData, true);
                }
            }
        }

        [Fact]
        public void AProfileAddedThroughTheProviderIsListedForTheLogInAndRemovedAgain()
        {
            // Mono's registry gives key names in lower case, and the provider loads a profile only under its own name.
            string name = "profile " + Guid.NewGuid().ToString("N");
            using (var dataLayer = StartWordClient())
            {
                var provider = dataLayer.BusinessLayer.IXServerProvider;
                // Save returns the stored profile, and the provider's list and RemoveIXServer are
                // checked with that returned object.
                var saved = provider.Save(new IXServer(name, "http://localhost:9090/ix-test/ix") { UseSsoForLogIn = true });

                Assert.Contains(saved, provider.IXServers);
                using (var otherWindow = StartWordClient())
                {
                    // Assert.Single fails on zero matches and on several, so a leftover profile
                    // under the same name would fail the test; the GUID in the name keeps each
                    // run's name new.
                    var listed = Assert.Single(otherWindow.BusinessLayer.IXServerProvider.IXServers, s => s.ArchiveName == name);
                    Assert.Equal("http://localhost:9090/ix-test/ix", listed.Url);
                    Assert.True(listed.UseSsoForLogIn);
                }

                // Removal goes through the first provider; the new layer started afterwards shows
                // whether it reached stored state and not only the in-memory list.
                provider.RemoveIXServer(saved);

                Assert.DoesNotContain(saved, provider.IXServers);
                using (var otherWindow = StartWordClient())
                {
                    Assert.DoesNotContain(otherWindow.BusinessLayer.IXServerProvider.IXServers, s => s.ArchiveName == name);
                }
            }
        }
    }
}
