using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Microsoft.Office.Interop.Outlook;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Application.AddInModules;
using Obsalin.NETClient.Outlook2016;
using Obsalin.NETClient.Outlook2016.Common.Wrapper;
using Xunit;
using Application = Microsoft.Office.Interop.Outlook.Application;

namespace Obsalin.Tests.Outlook2016
{
    // The OBSALIN folder in the default store of the Outlook stand-in, and the wrapper that tells where Outlook shows it.
    public class OutlookObsalinModuleTests
    {
        readonly Application outlook = new Application();

        MAPIFolder[] ObsalinFolders() =>
            outlook.Session.DefaultStore.GetRootFolder().Folders.Cast<MAPIFolder>().Where(f => f.Name == Constants.OBSALIN_OUTLOOK_FOLDER_NAME).ToArray();

        [Fact]
        public void TheModuleManagerCreatesTheObsalinFolderOnceAndUninstallRemovesIt()
        {
            var first = new OutlookObsalinModuleManager(null, outlook);
            var second = new OutlookObsalinModuleManager(null, outlook);

            Assert.Single(ObsalinFolders());
            Assert.Equal(first.ObsalinFolder.EntryID, second.ObsalinFolder.EntryID);

            OutlookObsalinModuleManager.UninstallObsalinModule(outlook);
            Assert.Empty(ObsalinFolders());
        }

        [Fact]
        public void TheWrapperTellsTheMainExplorerAndWhetherTheActiveOneShowsTheObsalinFolder()
        {
            var inbox = outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            var main = outlook.Explorers[1];
            var manager = new OutlookObsalinModuleManager(null, outlook);
            var wrapper = new OutlookApplicationWrapper();
            wrapper.Initialize(outlook, manager);

            main.CurrentFolder = inbox;
            Assert.False(wrapper.IsObsalinFolderActive());
            main.CurrentFolder = manager.ObsalinFolder;
            Assert.True(wrapper.IsObsalinFolderActive());

            var second = outlook.Explorers.Add(inbox);
            Assert.False(wrapper.IsObsalinFolderActive());
            Assert.True(wrapper.IsMainExplorer(main));
            Assert.False(wrapper.IsMainExplorer(second));

            // A folder that could not be created can't be shown.
            wrapper.Initialize(outlook, new OutlookObsalinModuleManager(null, null));
            Assert.Null(wrapper.IsObsalinFolderActive());
        }

        // Here AddinInitialize stops at WPF before it creates the client, so the test plays its part: it hands a module (left
        // unconstructed, as its constructor takes the test thread's dispatcher for the UI's) a client and subscribes the
        // module's handler to Outlook's Quit.
        [Fact]
        public void QuittingOutlookReleasesTheClientAndTheWrapper()
        {
            var module = (AddinModule)FormatterServices.GetUninitializedObject(typeof(AddinModule));
            var wrapper = OutlookApplicationWrapper.Instance;
            wrapper.Initialize(outlook, new OutlookObsalinModuleManager(null, outlook));
            var clientField = typeof(AddinModule).GetField("_obsalinClientForMicrosoftOutlookAddInModule", BindingFlags.NonPublic | BindingFlags.Instance);
            clientField.SetValue(module, FormatterServices.GetUninitializedObject(typeof(ObsalinClientForMicrosoftOutlookAddInModule)));
            ((ApplicationEvents_11_Event)outlook).Quit += (ApplicationEvents_11_QuitEventHandler)Delegate.CreateDelegate(typeof(ApplicationEvents_11_QuitEventHandler), module, "AddinModule_Quit");

            outlook.Quit();

            Assert.Null(clientField.GetValue(module));
            Assert.Null(wrapper.Application);
            Assert.NotSame(wrapper, OutlookApplicationWrapper.Instance);
        }
    }
}
