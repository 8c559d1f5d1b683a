/*
 * Derives every name, folder name and registry key of an Office client from the host, its display
 * name and its version. All are set in the constructor and fixed after it; only the task pane
 * items namespace is left for subclasses to set. For Excel with version 16, the identifier becomes
 * ObsalinClientForMicrosoftExcel.16. The registry keys then hang under Software, the company name
 * and ObsalinClientForMicrosoftExcel.
 */
using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Provider;

namespace Obsalin.NETClient.OfficeClients.Application.Configuration.Data
{
    /// <summary>
    /// The configuration of the client of an Office host: its names, the names of its folders and its registry keys,
    /// all derived from the host and its version.
    /// </summary>
    public abstract class ObsalinClientForMicrosoftOfficeConfigDataBase : IApplicationConfigurationDataProvider
    {
        private const string COMPANY_NAME = "OBSALIN Digital Office";

        private readonly string _clientName;

        /// <summary>
        /// hostName feeds four of the names, while the window class name is stored as given.
        /// </summary>
        protected ObsalinClientForMicrosoftOfficeConfigDataBase(OfficeApplication hostApplication, string hostName, OfficeApplicationVersion officeApplicationVersion, string windowClassName)
        {
            this.HostApplication = hostApplication;
            this.OfficeApplicationVersion = officeApplicationVersion;
            this.ApplicationName = "OBSALIN Client for Microsoft " + hostName;
            this.LimitedApplicationName = "OBSALIN " + hostName;
            this._clientName = "ObsalinClientForMicrosoft" + hostName;
            this.ApplicationTypeName = hostName;
            this.WindowClassName = windowClassName;
        }

        public OfficeApplicationVersion OfficeApplicationVersion { get; }

        public string ApplicationTaskPanesIntegrationItemsNamespace { get; set; }

        public OfficeApplication HostApplication { get; }

        public string ApplicationName { get; }

        public string LimitedApplicationName { get; }

        /// <summary>
        /// Read from this base class's assembly, so every host reports the same version.
        /// </summary>
        public Version ApplicationVersion => typeof(ObsalinClientForMicrosoftOfficeConfigDataBase).Assembly.GetName().Version;

        public string ApplicationTypeName { get; }

        /// <summary>
        /// Uses the enum's number, so names that share a major version, such as 16, give the same
        /// identifier.
        /// </summary>
        public string ApplicationIdentifier => this._clientName + "." + (int)this.OfficeApplicationVersion;

        public string LogFilesDirectoryName => "Logs";

        public string CacheDirectoryName => "Cache";

        public string TempFilesDirectoryName => "Temp";

        public string PreviewFilesDirectoryName => "Preview";

        public string CheckOutFilesDirectoryName => "CheckOut";

        public string CompanyName => COMPANY_NAME;

        public string CompanyWebSite => "https://www.obsalin.example";

        public string WindowClassName { get; }

        public string MainRootRegistryKey => @"Software\" + COMPANY_NAME + @"\" + this._clientName;

        /// <summary>
        /// Both sub-keys hang under the main key, so a change to the company or client name moves
        /// all three.
        /// </summary>
        public string ArchivesRootRegistryKey => this.MainRootRegistryKey + @"\Archives";

        public string WindowStatesDataRootRegistryKey => this.MainRootRegistryKey + @"\WindowStates";

        /// <summary>
        /// The values follow from the host and its version alone; there is nothing to read again.
        /// </summary>
        public void Refresh()
        {
        }
    }
}
