using System;
using System.IO;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Common.Interfaces.Provider
{
    public interface IApplicationConfigurationDataProvider
    {
        /// <summary>
        /// Gets or sets the application task panes integration items namespace.
        /// </summary>
        string ApplicationTaskPanesIntegrationItemsNamespace { get; set; }

        /// <summary>
        ///     Gets the client host application
        /// </summary>
        OfficeApplication HostApplication { get; }

        /// <summary>
        ///     Gets the custom application main window title
        /// </summary>
        string ApplicationName { get; }

        /// <summary>
        ///     Gets the custom short application name
        /// </summary>
        string LimitedApplicationName { get; }

        /// <summary>
        ///     Gets the version of the custom application
        /// </summary>
        Version ApplicationVersion { get; }

        /// <summary>
        ///     Gets the desktop client type name
        /// </summary>
        string ApplicationTypeName { get; }

        /// <summary>
        ///     Gets the identifier from client registration to reestablish connection
        /// </summary>
        string ApplicationIdentifier { get; }

        /// <summary>
        ///     Gets the name of the log{ Files }{ Directory }  containing all
        ///     dumps and log files
        /// </summary>
        string LogFilesDirectoryName { get; }

        /// <summary>
        ///     Gets the name of the cache{ Files }{ Directory }  containing all
        ///     cache files according to application settings
        /// </summary>
        string CacheDirectoryName { get; }

        /// <summary>
        ///     Gets the name temp{ Files }{ Directory } containing all
        ///     tmp files for checked out documents, selection  etc. according to application settings
        /// </summary>
        string TempFilesDirectoryName { get; }

        /// <summary>
        ///     Gets the name of the preview{ Files }{ Directory }  containing all
        ///     preview files for checked out documents according to application settings. Should
        ///     be also separated from main{ TempFilesDirectory }
        /// </summary>
        string PreviewFilesDirectoryName { get; }

        /// <summary>
        ///     Gets the name of the main check out{ Files }{ Directory }  containing all
        ///     checked out files according to application settings. Should
        ///     be also separated from main{ TempFilesDirectory }
        /// </summary>
        string CheckOutFilesDirectoryName { get; }

        /// <summary>
        ///     Gets the name of the company
        /// </summary>
        string CompanyName { get; }

        /// <summary>
        ///     Gets the company web site URL
        /// </summary>
        string CompanyWebSite { get; }

        /// <summary>
        ///     Gets the window class name wich an be used for OLE automation
        /// </summary>
        string WindowClassName { get; }

        /// <summary>
        ///     Gets the key value for main registry key to save user profiels etc, all other sub keys are added into the{ UserClassesRegistryKey } as sub keys
        /// </summary>
        string MainRootRegistryKey { get; }

        /// <summary>
        ///     Gets the key value for main registry key for document archives
        /// </summary>
        string ArchivesRootRegistryKey { get; }

        /// <summary>
        /// Gets the registry sub key for window state data
        /// </summary>
        string WindowStatesDataRootRegistryKey { get; }

        /// <summary>
        ///     Refreshes application settings
        /// </summary>
        void Refresh();
    }
}
