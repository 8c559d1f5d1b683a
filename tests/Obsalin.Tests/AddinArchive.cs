using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using AddinExpress.MSO;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXAddIn;

namespace Obsalin.Tests
{
    // The add-ins' tests: Office files in a temp folder, an archive on the index-server stand-in that keeps versions of
    // them, and the add-in modules loaded in application domains of their own.
    sealed class AddinArchive : IDisposable
    {
        public readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-addin-" + Guid.NewGuid())).FullName;
        readonly IndexServerArchive archive = IndexServerArchive.Create("http://localhost/ix-" + Guid.NewGuid().ToString("N"));
        readonly FWConnection connection;
        readonly int maskId;

        public AddinArchive()
        {
            archive.AddUser("alice", "secret");
            maskId = archive.AddMask("Document", new DocMaskLine[0]).id;
            var factory = new FWConnFactory(archive.Url, "Tests", "1.0");
            factory.SessionOptions[FWDirectoriesManager.IX_CLIENT_PROFILES_DIRECTORY_PATH] = Path.Combine(Dir, "profile");
            connection = factory.Create("alice", "secret");
        }

        public void Dispose()
        {
            connection.Dispose();
            archive.Dispose();
            Directory.Delete(Dir, true);
        }

        // An Office Open XML package of the given parts (path, xml).
        public string NewFile(string name, params string[] partsAndXml)
        {
            var file = Path.Combine(Dir, name);
            using (var zip = ZipFile.Open(file, ZipArchiveMode.Create))
            {
                for (var i = 0; i < partsAndXml.Length; i += 2)
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(partsAndXml[i]).Open())) writer.Write(partsAndXml[i + 1]);
                }
            }
            return file;
        }

        // The file as the first version of a new archive document, read back from the archive.
        public FWDocument Archive(string file)
        {
            var document = connection.Content.CreateDocument(1, maskId);
            document.Name = Path.GetFileNameWithoutExtension(file);
            document.LocalFile = file;
            document.Checkin();
            return connection.Content.GetDocument(document.Id);
        }

        // Runs the host example for the host in an application domain of its own, as Office loads an add-in; its exit code.
        public static int RunHostExample(string host)
        {
            var example = new Uri(typeof(Examples.OfficeHost.Program).Assembly.CodeBase).LocalPath;
            return InDomain(office => office.ExecuteAssembly(example, new[] { host }));
        }

        // Creates the add-in module in an application domain of its own, with no Office program running there (so the
        // host version is outside every gate), and raises AddinInitialize; whether the module integrated no ribbon tab.
        public static bool StaysInert(Type module) => InDomain(office =>
        {
            office.SetData("module", module.AssemblyQualifiedName);
            office.DoCallBack(CreateModule);
            return (bool)office.GetData("inert");
        });

        static void CreateModule()
        {
            var module = (ADXAddinModule)Activator.CreateInstance(Type.GetType((string)AppDomain.CurrentDomain.GetData("module")));
            module.RaiseAddinInitialize();
            AppDomain.CurrentDomain.SetData("inert", ((IADXOfficeAddin)module).RibbonTabs.All(tab => tab == null));
        }

        static T InDomain<T>(Func<AppDomain, T> run)
        {
            var office = AppDomain.CreateDomain("Office", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(new Uri(typeof(AddinArchive).Assembly.CodeBase).LocalPath) });
            try
            {
                return run(office);
            }
            finally
            {
                AppDomain.Unload(office);
            }
        }

        public static string[] Workbook(params string[] sheets) =>
            new[] { "xl/workbook.xml", "<workbook><sheets>" + string.Concat(sheets.Select(s => $"<sheet name=\"{s}\"/>")) + "</sheets></workbook>" };

        public static string[] Document(string text) =>
            new[] { "word/document.xml", $"<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>{text}</w:t></w:r></w:p></w:body></w:document>" };

        public static string[] Presentation(int slides) =>
            Enumerable.Range(1, slides).SelectMany(i => new[] { $"ppt/slides/slide{i}.xml", "<p:sld xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"/>" }).ToArray();
    }
}
