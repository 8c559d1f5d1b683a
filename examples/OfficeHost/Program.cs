// The host example: plays the Office host's part for one add-in, named on the command line, on the stubs/Office
// applications: it supplies the host version as an installed Office gives it, creates the add-in module with its host
// application, raises AddinInitialize, pumps the dispatcher while the module's timer waits for a visible window with a
// document (opened here), clicks a ribbon button, and raises the shutdown and AddinFinalize. Outlook, whose add-in
// shows its own folder instead of documents, gets a default store with an inbox and two mails; the example shows the
// OBSALIN folder and quits Outlook.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Threading;
using AddinExpress.MSO;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXAddIn;
using Obsalin.NETClient.OfficeClients.Application;
using Excel = Microsoft.Office.Interop.Excel;
using Outlook = Microsoft.Office.Interop.Outlook;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace Obsalin.Examples.OfficeHost
{
    /// <summary>
    /// Main runs twice. The first run, from this example's own assembly, only builds and launches a
    /// generated host program. The second run happens inside that program's domain, where the
    /// add-in is exercised.
    /// </summary>
    public static class Program
    {
        // One Office host: its application, the add-in module it loads, how it opens a document and shows itself.
        private sealed class Host
        {
            /// <summary>
            /// Used as the generated executable's file name and as its assembly and domain name.
            /// </summary>
            public string Program;
            /// <summary>
            /// Written into the generated executable as its file version.
            /// </summary>
            public string Version;
            /// <summary>
            /// Null for Outlook, which opens no document.
            /// </summary>
            public string DocumentExtension;
            public object Application;
            public Func<ADXAddinModule> CreateModule;
            public Action<string> OpenDocument;
            public Action Show;
            /// <summary>
            /// Only Outlook sets this; when set, it replaces Main's document and ribbon steps, and
            /// its result becomes the exit code.
            /// </summary>
            public Func<ADXAddinModule, int> AfterInitialize;
        }

        /// <summary>
        /// The host's application object is created right away, so it also exists during the first
        /// run, which only builds the host program.
        /// </summary>
        private static Host For(string name)
        {
            switch (name)
            {
                case "Excel":
                    // Workbooks.Open is called with Type.Missing for every optional argument after
                    // the file name.
                    var excel = new Excel.Application();
                    return new Host
                    {
                        Program = "EXCEL", Version = "15.0.4569.1506", DocumentExtension = ".xlsx", Application = excel,
                        CreateModule = () => new NETClient.Excel2016.AddinModule(),
                        OpenDocument = file => excel.Workbooks.Open(file, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                            Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing),
                        Show = () => excel.Visible = true,
                    };
                case "Word":
                    var word = new Word.Application();
                    return new Host
                    {
                        Program = "WINWORD", Version = "16.0.4266.1001", DocumentExtension = ".docx", Application = word,
                        CreateModule = () => new NETClient.Word2016.AddinModule(),
                        OpenDocument = file => word.Documents.Open(file),
                        Show = () => word.Visible = true,
                    };
                case "PowerPoint":
                    var powerPoint = new PowerPoint.Application();
                    return new Host
                    {
                        Program = "POWERPNT", Version = "16.0.4266.1001", DocumentExtension = ".pptx", Application = powerPoint,
                        CreateModule = () => new NETClient.PowerPoint2016.AddinModule(),
                        OpenDocument = file => powerPoint.Presentations.Open(file),
                        Show = () => powerPoint.Visible = Microsoft.Office.Core.MsoTriState.msoTrue,
                    };
                case "Outlook":
                    var outlook = NewOutlook();
                    return new Host
                    {
                        Program = "OUTLOOK", Version = "16.0.4266.1001", Application = outlook,
                        CreateModule = () =>
                        {
                            var module = new NETClient.Outlook2016.AddinModule();
                            // Errors the module reports are printed to the console.
                            module.OnError += e => Console.WriteLine($"   the module's OnError logs: {e.ADXError.GetType().Name}: {e.ADXError.Message}");
                            return module;
                        },
                        AfterInitialize = module => ShowObsalinFolderAndQuit((NETClient.Outlook2016.AddinModule)module, outlook),
                    };
                default:
                    // An unknown or missing name gives null, which Main turns into the usage
                    // message and exit code 2.
                    return null;
            }
        }

        public static int Main(string[] args)
        {
            string name = args.Length > 0 ? args[0] : null;
            Host host = For(name);
            if (host == null)
            {
                Console.Error.WriteLine("usage: OfficeHost <Excel|Word|PowerPoint|Outlook>");
                return 2;
            }

            // While the entry assembly is still this example, the host program has not run yet: it
            // is built and executed, and its exit code is returned. Inside the generated program
            // the entry assembly differs, so execution continues below.
            if (Assembly.GetEntryAssembly() == typeof(Program).Assembly)
            {
                return RunAsHostProgram(host, args);
            }
            // Prints the entry assembly's file name, showing which program name the add-in sees.
            Console.WriteLine($"1. {Path.GetFileName(Assembly.GetEntryAssembly().Location)} {host.Version} runs");

            ADXAddinModule module = host.CreateModule();
            module.HostApplication = host.Application;
            // Null tabs are dropped before the buttons are collected.
            List<ADXRibbonTab> ribbonTabs = ((IADXOfficeAddin)module).RibbonTabs.Where(tab => tab != null).ToList();
            List<ADXRibbonButton> ribbonButtons = ribbonTabs.SelectMany(ButtonsOf).ToList();
            Console.WriteLine($"2. {module.GetType().FullName} created: {module.AddinName}, {ribbonTabs.Count} ribbon tabs, {ribbonButtons.Count} buttons");
            // Zero buttons is reported as the module not having built its ribbon for this host
            // version, and ends with exit code 1.
            if (ribbonButtons.Count == 0)
            {
                Console.WriteLine("   the module stayed outside its version gate");
                return 1;
            }

            try
            {
                module.RaiseAddinInitialize();
            }
            catch (Exception ex) when (IsMissingWpf(ex))
            {
                Console.WriteLine($"3. AddinInitialize stopped at its first WPF line: {ex.GetType().Name}: {ex.Message}");
                return 0;
            }
            Console.WriteLine("3. AddinInitialize raised");
            if (host.AfterInitialize != null)
            {
                // Outlook's steps end here, and they do not include the ribbon click or
                // RaiseAddinBeginShutdown.
                return host.AfterInitialize(module);
            }

            string document = Path.Combine(Path.GetTempPath(), "OfficeHost Example" + host.DocumentExtension);
            // Creates or overwrites an empty file with the host's extension in the temp directory.
            File.WriteAllBytes(document, new byte[0]);
            int ticks = 0;
            // Ticks every 250 ms on the current thread's dispatcher.
            var pump = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
            pump.Tick += (sender, e) =>
            {
                // At 250 ms per tick, the document opens on the second tick, at about 500 ms, and
                // the eighth tick, at about 2000 ms, shuts the dispatcher down so Dispatcher.Run
                // returns.
                if (++ticks == 2)
                {
                    host.OpenDocument(document);
                    host.Show();
                    Console.WriteLine($"4. {Path.GetFileName(document)} opened, {name} visible");
                }
                else if (ticks == 8)
                {
                    pump.Stop();
                    Dispatcher.CurrentDispatcher.InvokeShutdown();
                }
            };
            pump.Start();
            // Blocks while processing dispatcher messages, which lets the module's own timer
            // callbacks run.
            Dispatcher.Run();

            // First throws if no button is both enabled and visible.
            ADXRibbonButton button = ribbonButtons.First(b => b.Enabled && b.Visible);
            button.PerformClick();
            Console.WriteLine($"5. ribbon button '{button.Caption}' clicked");

            // Begin-shutdown is raised before finalize.
            module.RaiseAddinBeginShutdown();
            module.RaiseAddinFinalize();
            Console.WriteLine("6. shutdown and AddinFinalize raised");

            return 0;
        }

        // An Outlook whose default store holds an inbox with two mails.
        private static Outlook.Application NewOutlook()
        {
            var outlook = new Outlook.Application();
            Outlook.MAPIFolder inbox = outlook.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox);
            foreach (string subject in new[] { "Offer", "Invoice" })
            {
                // Each subject becomes a message file in the temp directory, and an item is
                // created from it with the inbox as the target folder, giving two items.
                string file = Path.Combine(Path.GetTempPath(), "OfficeHost " + subject + ".msg");
                File.WriteAllText(file, "From: sender@example.com\r\nTo: " + Environment.UserName + "@example.com\r\nSubject: " + subject + "\r\n\r\nText\r\n");
                outlook.CreateItemFromTemplate(file, inbox);
            }

            return outlook;
        }

        // Outlook shows the OBSALIN folder in its window, where the forms manager shows the add-in's forms; then it quits.
        private static int ShowObsalinFolderAndQuit(NETClient.Outlook2016.AddinModule module, Outlook.Application outlook)
        {
            // Searches only the top-level folders under the default store's root, by exact name.
            Outlook.MAPIFolder folder = outlook.Session.DefaultStore.GetRootFolder().Folders.Cast<Outlook.MAPIFolder>()
                .FirstOrDefault(f => f.Name == Constants.OBSALIN_OUTLOOK_FOLDER_NAME);
            if (folder != null)
            {
                outlook.ActiveExplorer().CurrentFolder = folder;
                Console.WriteLine($"4. {folder.FullFolderPath} shown, {module.ADXOlFormsManager.Items.Count} form items registered");
            }
            else
            {
                Console.WriteLine("4. no OBSALIN folder in the default store: AddinInitialize stopped before LoadAddIn created it");
            }

            // Checked before quitting, so the final line can tell a client that was never created
            // from one that was released.
            bool clientCreated = module.ObsalinClientForMicrosoftOutlook != null;
            // Outlook quits before AddinFinalize is raised.
            outlook.Quit();
            module.RaiseAddinFinalize();
            Console.WriteLine("5. Outlook quit and AddinFinalize raised: " + (!clientCreated ? "no client had been created"
                : module.ObsalinClientForMicrosoftOutlook == null ? "the client is released" : "the client is still there"));
            return 0;
        }

        /// <summary>
        /// Recursive depth first: the buttons among a control's children come before the control
        /// itself, so a group holding buttons A and B yields A then B.
        /// </summary>
        private static IEnumerable<ADXRibbonButton> ButtonsOf(ADXRibbonControl control) =>
            control.Controls.SelectMany(ButtonsOf).Concat(control is ADXRibbonButton button ? new[] { button } : new ADXRibbonButton[0]);

        // Mono has no PresentationCore or PresentationFramework: a method that uses WPF types fails when it is compiled.
        private static bool IsMissingWpf(Exception ex)
        {
            // Walks the inner-exception chain and stops at the first FileNotFoundException or
            // TypeLoadException; only that exception's message decides the result.
            for (; ex != null; ex = ex.InnerException)
            {
                if (ex is FileNotFoundException || ex is TypeLoadException)
                {
                    return ex.Message.Contains("PresentationCore") || ex.Message.Contains("PresentationFramework");
                }
            }

            return false;
        }

        // The add-ins read the host's version from the file version of the running host program (OfficeClients'
        // ResolveOfficeApplicationVersion): the example runs itself from a host program of the host's name and version.
        private static int RunAsHostProgram(Host host, string[] args)
        {
            // The directory is named after the version, so hosts with the same version share it,
            // each with its own executable name.
            string directory = Path.Combine(Path.GetTempPath(), "OfficeHost " + host.Version);
            Directory.CreateDirectory(directory);
            // The dynamic assembly is built only to be written to disk, not run in this domain.
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(host.Program), AssemblyBuilderAccess.Save, directory);
            // The file version attribute, together with the version resource defined next, gives
            // the saved executable the Win32 file version that a file version reader sees.
            assembly.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyFileVersionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { host.Version }));
            assembly.DefineVersionInfoResource();
            // Abstract plus sealed makes HostProgram a static class, placed in a module whose file
            // is the program name with .EXE.
            TypeBuilder type = assembly.DefineDynamicModule(host.Program, host.Program + ".EXE").DefineType("HostProgram", TypeAttributes.Public | TypeAttributes.Abstract | TypeAttributes.Sealed);
            MethodBuilder main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(int), new[] { typeof(string[]) });
            ILGenerator il = main.GetILGenerator();
            // The generated Main passes its arguments to Program.Main and returns its result, so
            // the example's Main runs again with the generated executable as entry assembly.
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, typeof(Program).GetMethod(nameof(Main)));
            il.Emit(OpCodes.Ret);
            type.CreateType();
            assembly.SetEntryPoint(main);
            assembly.Save(host.Program + ".EXE");

            // The new domain's base directory is this example's, so the example's and the add-ins'
            // assemblies resolve from there while the entry executable sits in the temp directory.
            AppDomain hostDomain = AppDomain.CreateDomain(host.Program, null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            // ExecuteAssembly runs the entry point synchronously and returns its exit code.
            return hostDomain.ExecuteAssembly(Path.Combine(directory, host.Program + ".EXE"), args);
        }
    }
}
