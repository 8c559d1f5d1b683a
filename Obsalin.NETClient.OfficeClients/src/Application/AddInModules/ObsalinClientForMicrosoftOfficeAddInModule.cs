using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers.Configuration;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
using Obsalin.NETClient.OfficeClients.PresentationLayer;

namespace Obsalin.NETClient.OfficeClients.Application.AddInModules
{
    /// <summary>
    /// The client of an Office host, created by the host's add-in module once the host is initialized.
    /// </summary>
    public abstract class ObsalinClientForMicrosoftOfficeAddInModule : ObsalinClientForMicrosoftOfficeBase
    {
        protected ObsalinClientForMicrosoftOfficeAddInModule(IMicrosoftOffice officeApplication, Func<IntPtr> activeWindowHandle, ApplicationConfiguration appConfiguration)
        {
            this.OfficeApplication = officeApplication ?? throw new ArgumentNullException(nameof(officeApplication));
            this.AppConfiguration = appConfiguration ?? throw new ArgumentNullException(nameof(appConfiguration));

            ObsalinClientForMicrosoftOfficePresentationLayer.OfficeApplication = officeApplication;
            ObsalinClientForMicrosoftOfficePresentationLayer.ActiveWindowHandle = activeWindowHandle;
        }

        public IMicrosoftOffice OfficeApplication { get; }

        public ApplicationConfiguration AppConfiguration { get; }

        /// <summary>
        /// The version of the running Office host, read before the host hands over its application object: the major file
        /// version of the host's program, which is the process's own program file (e.g. EXCEL.EXE 16.0.x), or, where a
        /// managed program hosts the add-in, its entry assembly.
        /// </summary>
        public static OfficeApplicationVersion ResolveOfficeApplicationVersion()
        {
            string hostProgram = Assembly.GetEntryAssembly()?.Location;
            if (string.IsNullOrEmpty(hostProgram))
            {
                using (Process hostProcess = Process.GetCurrentProcess())
                {
                    hostProgram = hostProcess.MainModule.FileName;
                }
            }

            return (OfficeApplicationVersion)FileVersionInfo.GetVersionInfo(hostProgram).FileMajorPart;
        }

        /// <summary>
        /// Creates the task pane descriptors of an add-in: every type of the namespace that implements the item interface,
        /// through its constructor taking the add-in's container.
        /// </summary>
        public static List<IOfficeTaskPanesCollectionItem> LoadTaskPaneIntegrationDescriptorItems(Assembly assembly, string itemsNamespace, Type itemInterface, IContainer container)
        {
            return assembly.GetTypes()
                           .Where(type => type.Namespace == itemsNamespace && type.IsClass && !type.IsAbstract && itemInterface.IsAssignableFrom(type))
                           .Select(type => type.GetConstructor(new[] { typeof(IContainer) }))
                           .Where(constructor => constructor != null)
                           .Select(constructor => (IOfficeTaskPanesCollectionItem)constructor.Invoke(new object[] { container }))
                           .ToList();
        }

        /// <summary>
        /// Runs an action; what it throws is logged, not passed on.
        /// </summary>
        public static void CatchExceptionOf(Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception ex)
            {
                typeof(ObsalinClientForMicrosoftOfficeAddInModule).LogError("An unexpected error has occured.", ex);
            }
        }

        /// <summary>
        /// The descriptors of the host's kind, main task pane first.
        /// </summary>
        protected static IEnumerable<TItem> LoadedTaskPanes<TItem>(IEnumerable<IOfficeTaskPanesCollectionItem> taskPaneDescriptors)
            where TItem : class, IOfficeTaskPanesCollectionItem
        {
            return (taskPaneDescriptors ?? Enumerable.Empty<IOfficeTaskPanesCollectionItem>()).OfType<TItem>().OrderBy(item => item.IsMainTaskPane ? 0 : 1);
        }

        /// <summary>
        /// Builds the ribbon tabs and menus the definition asks for into the add-in module (its container holds them);
        /// the module reads them back from the definition. Loads no WPF type: the buttons hold function ids.
        /// </summary>
        public static void IntegrateComponents(AddinExpress.MSO.ADXAddinModule addinModule, Controls.ControlDefinitionAddInModule controlDefinition)
        {
            controlDefinition.CreateControls(addinModule.GetContainer());
        }
    }
}
