using System;
using System.IO;
using Obsalin.NETClient.Business;
using Obsalin.NETClient.Business.Manager;
using Obsalin.NETClient.Business.Services;
using Obsalin.NETClient.BusinessSolutions.Helper;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Configuration;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Interfaces.Provider;
using Obsalin.NETClient.OfficeClients.Interfaces.Clients.CommonDataBases;

namespace Obsalin.NETClient.OfficeClients.Application
{
    /// <summary>
    /// The part of a client below its views: the business layer with its data base, filled from the application's
    /// configuration (whose folders it creates), and the host's document services; after a log-in, the checked-out
    /// documents of the archive and their automatic check-in.
    /// </summary>
    public class ObsalinClientForMicrosoftOfficeCommonDataLayer : IObsalinClientForMicrosoftOfficeCommonDataBase, IDisposable
    {
        public ObsalinClientForMicrosoftOfficeCommonDataLayer(ApplicationConfiguration appConfiguration, DocumentService documentServices)
        {
            if (appConfiguration == null)
            {
                throw new ArgumentNullException(nameof(appConfiguration));
            }

            IApplicationConfigurationDataProvider configuration = appConfiguration.DataProvider;
            string rootDirectory = ObsalinClientForMicrosoftOfficeBase.GetApplicationFilesRootDirectory(configuration);
            string tempFilesDirectory = Path.Combine(rootDirectory, configuration.TempFilesDirectoryName);
            string logFilesDirectory = Path.Combine(rootDirectory, configuration.LogFilesDirectoryName);

            DataBaseLayer dataBase = new DataBaseLayer
            {
                ApplicationName = configuration.ApplicationName,
                ApplicationVersion = configuration.ApplicationVersion?.ToString(),
                HostApplication = configuration.HostApplication,
                ApplicationTypeName = configuration.ApplicationTypeName,
                ApplicationIdentifier = configuration.ApplicationIdentifier,
                ApplicationFilesRootDirectory = rootDirectory,
                ApplicationCacheDirectory = Path.Combine(rootDirectory, configuration.CacheDirectoryName),
                ApplicationTempFilesDirectory = tempFilesDirectory,
                OfficeDocumentsOpenedInApplicationForViewTempFilesDirectory = Path.Combine(rootDirectory, configuration.LimitedApplicationName),
                ApplicationDocumentPreviewFilesDirectory = Path.Combine(rootDirectory, configuration.PreviewFilesDirectoryName),
                ApplicationProfilesDirectory = BusinessSolutionHelper.GetProfilesRootDirectory(configuration.ApplicationName),
                ApplicationMainRootRegistryKey = configuration.MainRootRegistryKey,
                ApplicationArchivesRegistryKey = configuration.ArchivesRootRegistryKey,
                ApplicationWindowStatesRegistryKey = configuration.WindowStatesDataRootRegistryKey,
            };
            dataBase[PropertyKeys.INITIAL_LOG_FILES_DIRECTORY] = logFilesDirectory;
            dataBase[PropertyKeys.LOG_FILE_NAME_WITHOUT_EXT] = configuration.LimitedApplicationName;

            this.CheckOutFilesDirectory = Path.Combine(rootDirectory, configuration.CheckOutFilesDirectoryName);

            // the client's folders, which its services and functions expect to exist
            foreach (string directory in new[] { dataBase.ApplicationTempFilesDirectory, dataBase.OfficeDocumentsOpenedInApplicationForViewTempFilesDirectory,
                dataBase.ApplicationDocumentPreviewFilesDirectory, dataBase.ApplicationCacheDirectory, this.CheckOutFilesDirectory, logFilesDirectory })
            {
                Directory.CreateDirectory(directory);
            }

            // the data base first: the business layer's services read it when they are created
            OBSALINBusinessLayer businessLayer = new OBSALINBusinessLayer();
            businessLayer.DataBase = dataBase;
            businessLayer.DocumentServices = documentServices;
            this.BusinessLayer = businessLayer;
        }

        public IBusinessLayer BusinessLayer { get; private set; }

        /// <summary>
        /// The client's own folder of checked-out documents, the main source of the connected archive.
        /// </summary>
        public string CheckOutFilesDirectory { get; }

        public CheckedOutDocumentsSourcesManager CheckedOutDocumentsSourcesManager { get; private set; }

        /// <summary>
        /// Called once the log-in service has connected the business layer to an archive: notes the archive's root
        /// folder, loads the checked-out documents sources of that archive and initializes the checked-out documents
        /// manager over them, and the recently used documents provider, which loads the user's saved list.
        /// </summary>
        public void OnLoggedIn()
        {
            var connectedIXServer = this.BusinessLayer.IXServerProvider.LastConnectedIXServer;
            if (this.BusinessLayer.DataBase.IXConnection == null || connectedIXServer == null)
            {
                throw new InvalidOperationException("The client is not connected to an archive.");
            }

            this.BusinessLayer.DataBase.RootArchiveEntryId = this.BusinessLayer.DataBase.IXConnection.Content.RootFolder.Id;

            this.CheckedOutDocumentsSourcesManager?.Dispose();
            this.CheckedOutDocumentsSourcesManager = new CheckedOutDocumentsSourcesManager();
            this.CheckedOutDocumentsSourcesManager.Initialize(this.BusinessLayer, connectedIXServer, this.CheckOutFilesDirectory);
            this.BusinessLayer.CheckedOutDocumentsManager.Initialize(this.BusinessLayer, this.CheckedOutDocumentsSourcesManager);
            this.BusinessLayer.RecentlyUsedDocumentsProvider.Initialize(this.BusinessLayer);

            // the automatic check-in of the checked-out documents, where the user's options turn it on (the log-off stops it)
            IOptionsValueProvider optionValue = this.BusinessLayer.OptionsServices?.OptionValue;
            if (optionValue != null && optionValue.IsAutomaticDocumentCheckInActivated)
            {
                this.BusinessLayer.AutomaticallyCheckInService.Start(optionValue.AutomaticallyCheckInInterval * 60000);
            }
        }

        public void Dispose()
        {
            this.CheckedOutDocumentsSourcesManager?.Dispose();
            this.CheckedOutDocumentsSourcesManager = null;
            this.BusinessLayer?.Dispose();
            this.BusinessLayer = null;
        }
    }
}
