/*
 * Checks that the options management service initializes only once its business layer's database
 * holds a connection. It must keep the same option values while the login stays the same and load
 * new values when the connection changes to another user. The service re-reads the layer only when
 * BusinessLayer is assigned, so each step assigns the same layer again. After Dispose, assigning a
 * layer throws.
 */
using System;
using System.IO;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Options.Service;
using Xunit;

namespace Obsalin.Tests.Options
{
    // The Business assembly's business layer hands itself to the service on every access; the service follows the login.
    public class OptionsManagementServiceTests : IDisposable
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-oms-" + Guid.NewGuid())).FullName;
        readonly IndexServerArchive archive = IndexServerArchive.Create("http://localhost/ix-" + Guid.NewGuid().ToString("N"));
        readonly FWConnFactory factory;

        public OptionsManagementServiceTests()
        {
            archive.AddUser("alice", "secret");
            factory = new FWConnFactory(archive.Url, "Tests", "1.0");
            factory.SessionOptions[FWDirectoriesManager.IX_CLIENT_PROFILES_DIRECTORY_PATH] = Path.Combine(dir, "profile");
        }

        public void Dispose()
        {
            archive.Dispose();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ServiceInitializesOnLoginAndFollowsANewLogin()
        {
            // A GUID in the registry key keeps this test's stored settings apart from other runs.
            var dataBase = new TestDataBase { ApplicationMainRootRegistryKey = @"Software\Obsalin.Tests\" + Guid.NewGuid().ToString("N") };
            var businessLayer = new TestBusinessLayer(dataBase);
            var service = new OptionsManagementService { BusinessLayer = businessLayer };

            // The layer assigned above had no connection yet, so the service isn't initialized and
            // has no option value.
            Assert.False(service.IsInitialized);
            Assert.Null(service.OptionValue);

            dataBase.IXConnection = factory.Create("alice", "secret");
            // The same layer object is assigned again so that the service picks up the connection
            // set just before.
            service.BusinessLayer = businessLayer;
            Assert.True(service.IsInitialized);
            var values = service.OptionValuesDataBase;
            // The values belong to the logged-in user's option group, whose id equals the session
            // user's id.
            Assert.Equal(dataBase.IXConnection.Session.User.id, values.CurrentUserOptionValuesTable.UserOptGroupId);

            service.BusinessLayer = businessLayer;
            // Assigning again with an unchanged login keeps the very same values object.
            Assert.Same(values, service.OptionValuesDataBase);

            dataBase.IXConnection = factory.Create("Administrator", "admin");
            service.BusinessLayer = businessLayer;
            Assert.NotSame(values, service.OptionValuesDataBase);
            // After the login switches to the administrator, the service holds new values keyed to
            // the administrator's id.
            Assert.Equal(IndexServerArchive.ADMIN_ID, service.OptionValuesDataBase.CurrentUserOptionValuesTable.UserOptGroupId);

            service.Dispose();
            // After Dispose, assigning a business layer throws ObjectDisposedException.
            Assert.Throws<ObjectDisposedException>(() => service.BusinessLayer = businessLayer);
        }
    }
}
