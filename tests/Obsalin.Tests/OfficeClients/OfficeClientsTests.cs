/*
 * Checks Office add-in steps that need no logged-in session. These are a Word configuration's
 * folders and registry keys as a new common data layer exposes them, the Office version taken from
 * a host program's file version, the reflection scan that builds task-pane descriptors, and
 * copying an archive document into a temp folder. The version test emits and saves a small
 * executable that calls the resolver and stores its result as domain data, then reads that data
 * from the calling side. The scan test depends on the MainPane, DataPane and Helper classes at the
 * end of the file, which sit in their own namespace so that the scan sees only them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using AddinExpress.XL;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Configuration;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Application.AddInModules;
using Obsalin.NETClient.OfficeClients.Application.Configuration.Data;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;
using Obsalin.NETClient.OfficeClients.Services.Document;
using Xunit;

namespace Obsalin.Tests.OfficeClients
{
    // The Office clients below their views: the configuration of a host, the common data layer that the presentation
    // layer of each window creates from it, and the static steps of the add-in modules. The log-in's checked-out
    // documents sources hold a WPF control and can't load under Mono: only the refusal before a log-in is checked.
    [Collection("FWDirectoriesManager")]
    public class OfficeClientsTests
    {
        [Fact]
        public void TheDataLayerOfAWordWindowTakesTheHostsFoldersAndKeysFromTheConfiguration()
        {
            var configuration = ObsalinClientForMicrosoftOfficeBase.InitializeMainAppConfigurationClass(
                new ObsalinClientForMicrosoftWordConfigDataBase(OfficeApplicationVersion.MicrosoftOffice2016));
            Assert.Same(configuration, ApplicationConfiguration.Instance);

            var dataLayer = new ObsalinClientForMicrosoftOfficeCommonDataLayer(configuration, new WordDocumentServices());
            var dataBase = dataLayer.BusinessLayer.DataBase;
            // Every expected folder is this root plus one name; for example, the temp folder is
            // root plus Temp.
            var root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "OBSALIN Digital Office", "OBSALIN Client for Microsoft Word");

            Assert.Equal(OfficeApplication.Word, dataBase.HostApplication);
            Assert.Equal("Word", dataBase.ApplicationTypeName);
            Assert.Equal(Path.Combine(root, "Temp"), dataBase.ApplicationTempFilesDirectory);
            Assert.Equal(Path.Combine(root, "Preview"), dataBase.ApplicationDocumentPreviewFilesDirectory);
            Assert.Equal(Path.Combine(root, "CheckOut"), dataLayer.CheckOutFilesDirectory);
            // Registry keys are relative paths without a hive, with Archives one level below the
            // main key.
            Assert.Equal(@"Software\OBSALIN Digital Office\ObsalinClientForMicrosoftWord", dataBase.ApplicationMainRootRegistryKey);
            Assert.Equal(@"Software\OBSALIN Digital Office\ObsalinClientForMicrosoftWord\Archives", dataBase.ApplicationArchivesRegistryKey);
            Assert.IsType<WordDocumentServices>(dataLayer.BusinessLayer.DocumentServices);
            // Calling OnLoggedIn before any connection is set must throw
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => dataLayer.OnLoggedIn());
        }

        // A managed host program with the file version of Office 2013 runs in its own domain and asks for the version.
        [Fact]
        public void TheVersionIsTheMajorFileVersionOfTheHostProgram()
        {
            // The host is saved next to the add-in assembly, because the new domain's
            // ApplicationBase is that folder and it must load both.
            string directory = Path.GetDirectoryName(typeof(ObsalinClientForMicrosoftOfficeAddInModule).Assembly.Location);
            string hostName = "OfficeHost" + Guid.NewGuid().ToString("N");
            // Save access is needed because ExecuteAssembly runs the program from a file on disk.
            var host = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(hostName), AssemblyBuilderAccess.Save, directory);
            // AssemblyFileVersionAttribute sets the file version, and DefineVersionInfoResource
            // writes it into the Win32 version resource of the saved file.
            host.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyFileVersionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { "15.0.5023.1000" }));
            host.DefineVersionInfoResource();
            var program = host.DefineDynamicModule(hostName, hostName + ".exe").DefineType("Program", TypeAttributes.Public);
            var main = program.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
            var il = main.GetILGenerator();
            // The emitted Main pushes the current domain, then the key "version", then the
            // resolver's result. The result is boxed because SetData takes an object, and SetData
            // stores it under that key in the domain that runs the program.
            il.Emit(OpCodes.Call, typeof(AppDomain).GetProperty(nameof(AppDomain.CurrentDomain)).GetGetMethod());
            il.Emit(OpCodes.Ldstr, "version");
            // The call pushes no arguments, so the resolver found by name must be a public static
            // method with no parameters.
            il.Emit(OpCodes.Call, typeof(ObsalinClientForMicrosoftOfficeAddInModule).GetMethod(nameof(ObsalinClientForMicrosoftOfficeAddInModule.ResolveOfficeApplicationVersion)));
            il.Emit(OpCodes.Box, typeof(OfficeApplicationVersion));
            il.Emit(OpCodes.Call, typeof(AppDomain).GetMethod(nameof(AppDomain.SetData), new[] { typeof(string), typeof(object) }));
            il.Emit(OpCodes.Ret);
            // CreateType completes the type before the entry point is set and the assembly is
            // saved.
            program.CreateType();
            host.SetEntryPoint(main);
            host.Save(hostName + ".exe");

            var domain = AppDomain.CreateDomain(hostName, null, new AppDomainSetup { ApplicationBase = directory });
            try
            {
                domain.ExecuteAssembly(Path.Combine(directory, hostName + ".exe"));

                // The value is read back with GetData because it was stored in the other domain;
                // the 15.x file version must resolve to MicrosoftOffice2013.
                Assert.Equal(OfficeApplicationVersion.MicrosoftOffice2013, (OfficeApplicationVersion)domain.GetData("version"));
            }
            finally
            {
                // The domain is unloaded first so that it no longer holds the executable when the
                // file is deleted.
                AppDomain.Unload(domain);
                File.Delete(Path.Combine(directory, hostName + ".exe"));
            }
        }

        [Fact]
        public void FindsTheTaskPaneDescriptorsOfTheNamespaceWithTheAddInsContainer()
        {
            // The container is handed to each pane's constructor, and the pane's item adds itself
            // to it; the final count checks this.
            var container = new Container();

            // The scan covers this test assembly, the TaskPanes namespace and types implementing
            // the Excel item interface. Helper has the same constructor but no interface, so the
            // scan yields two descriptors, not three.
            var descriptors = ObsalinClientForMicrosoftOfficeAddInModule.LoadTaskPaneIntegrationDescriptorItems(
                typeof(OfficeClientsTests).Assembly, typeof(TaskPanes.MainPane).Namespace, typeof(IADXExcelTaskPanesCollectionItem), container);

            Assert.Equal(2, descriptors.Count);
            Assert.Contains(descriptors, d => d is TaskPanes.MainPane && d.IsMainTaskPane);
            Assert.Contains(descriptors, d => d is TaskPanes.DataPane && !d.IsMainTaskPane);
            // Two components: one ADXExcelTaskPanesCollectionItem for each pane, created in the
            // container passed in.
            Assert.Equal(2, container.Components.Count);
        }

        [Fact]
        public void CopiesAnArchiveDocumentIntoTheTempFolderUnderItsNameAndNumbersATakenName()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-oc-" + Guid.NewGuid())).FullName;
            try
            {
                var file = Path.Combine(dir, "download.xlsx");
                File.WriteAllText(file, "content");
                var services = new ExcelDocumentServices();
                var destination = Path.Combine(dir, "preview");

                // The same id, title and source are copied twice. The first copy takes the title
                // with the source's extension, Budget.xlsx, and the second gets another name
                // because that one is already taken.
                var first = services.CopyArchiveDocumentIntoTempFolder(7, "Budget", file, destination);
                var second = services.CopyArchiveDocumentIntoTempFolder(7, "Budget", file, destination);

                Assert.Equal("Budget.xlsx", Path.GetFileName(first));
                Assert.NotEqual(first, second);
                Assert.Equal("content", File.ReadAllText(second));
                // An id of 0 is rejected with ArgumentException.
                Assert.Throws<ArgumentException>(() => services.CopyArchiveDocumentIntoTempFolder(0, "Budget", file, destination));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}

namespace Obsalin.Tests.OfficeClients.TaskPanes
{
    /// <summary>
    /// The main pane. Its constructor takes the container that the scan passes in and creates the
    /// pane item inside it.
    /// </summary>
    public class MainPane : IADXExcelTaskPanesCollectionItem
    {
        public MainPane(IContainer container) { ADXTaskPaneToIntegrateItem = new ADXExcelTaskPanesCollectionItem(container); }
        public ADXExcelTaskPanesCollectionItem ADXTaskPaneToIntegrateItem { get; }
        public bool IsMainTaskPane => true;
    }

    /// <summary>
    /// Same shape as MainPane, but IsMainTaskPane is false, so the scan must yield it as a
    /// secondary pane.
    /// </summary>
    public class DataPane : IADXExcelTaskPanesCollectionItem
    {
        public DataPane(IContainer container) { ADXTaskPaneToIntegrateItem = new ADXExcelTaskPanesCollectionItem(container); }
        public ADXExcelTaskPanesCollectionItem ADXTaskPaneToIntegrateItem { get; }
        public bool IsMainTaskPane => false;
    }

    // not a descriptor: it implements no item interface
    public class Helper
    {
        public Helper(IContainer container) { }
    }
}
