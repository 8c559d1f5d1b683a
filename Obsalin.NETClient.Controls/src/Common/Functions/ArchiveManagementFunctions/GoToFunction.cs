/*
 * Navigates the archive view to one entry. The entry is either passed directly as the argument or
 * taken from the current selection. Before navigating, both execution and the enabled check ask
 * the folders-and-documents filtering service, when it is initialized and active, whether the
 * entry passes its recycling filter. An entry that is filtered out is refused with an information
 * message. Other failures are logged and reported either with an entry-specific error or with a
 * general one.
 */
namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    #region Using directives

    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.Common.Helpers;
    using Obsalin.NETClient.Common.IndexServerFW.Content;
    using Obsalin.NETClient.Common.Services;
    using Obsalin.NETClient.Controls.Common.Commands;
    using Obsalin.NETClient.Controls.Common.Events;
    using Obsalin.NETClient.StaticData;
    using System;
    using System.Windows;
    using System.Windows.Media;

    #endregion Using directives

    /// <summary>
    /// Class represents the view model for the function which allows to go to a specific element inside of archive.
    /// </summary>
    public class GoToFunction : Function
    {
        #region Base overrides

        /// <inheritdoc cref="Function.InternalExecute(object)"/>
        protected override void InternalExecute(object args)
        {
            var dataProvider = GetFunctionExecutionDataProvider(args);
            try
            {
                // An FWSord argument takes precedence. Otherwise the first selected entry is used,
                // even when several are selected.
                FWSord sord = args as FWSord;
                if (sord == null)
                {
                    var selectedSords = dataProvider?.SelectedArchiveEntriesProvider?.GetSelectedSords();
                    if (selectedSords != null && selectedSords.Count > 0)
                    {
                        sord = selectedSords[0];
                    }
                }

                if (sord != null)
                {
                    try
                    {
                        var filteringService = dataProvider.BusinessLayer?.FoldersAndDocumentsFilteringService;

                        // True only when the filtering service exists, is initialized and is
                        // active. Only then can the entry be rejected by Filter with the recycling
                        // mode.
                        bool isFilteringServiceInactive = filteringService != null && filteringService.IsInitialized && filteringService.IsActive;
                        bool isFWSordFilteredOut = isFilteringServiceInactive && !filteringService.Filter(sord, TypeFilterModes.Recycling);
                        
                        // A filtered-out entry ends execution with an information message and
                        // without raising Executed.
                        if (isFWSordFilteredOut)
                        {
                            CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.GoTo, Messages.GoToFailed, Messages.GoToNotPossibleBecauseOfXcClient, MessageBoxImage.Information, MessageBoxButton.OK, false);
                            return;
                        }

                        dataProvider.BusinessLayer?.GoToService?.GoToArchiveEntry(new GoToRequest(sord));
                        OnExecuted(new FunctionEventArgs(this, sord));
                    }
                    catch (Exception ex)
                    {
                        this.LogError(String.Format("While selecting path to {0} archive entry with {1} id in archive an error has occured.", sord.Name, sord.Id.ToString()), ex);
                        OnExecuted(new FunctionEventArgs(this, ex));

                        var message = String.Format(Messages.GoToToASpecificElementInArchiveFailed, sord.Name);
                        CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.GoToFailed, message, MessageBoxImage.Error, false);
                    }
                }
                else
                {
                    // No entry was available; the log call passes null as the exception.
                    this.LogError("While selecting path in archive an error has occured. No entry to go to was available.", null);
                    ShowGeneralErrorMessage();
                }
            }
            catch (Exception ex)
            {
                this.LogError("While selecting path in archive an error has occured.", ex);
                ShowGeneralErrorMessage();
            }
        }

        /// <summary>
        /// Shows the general go-to failure message without naming an entry.
        /// </summary>
        private void ShowGeneralErrorMessage()
        {
            CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.GoToFailed, Messages.GoToToASpecificElementInArchiveFailedBecuaseOfAFailure, MessageBoxImage.Error, false);
        }

        /// <inheritdoc cref="Function.InternalCanExecute(object)"/>
        protected override bool InternalCanExecute(object args)
        {
            bool canExecute = false;

            var dataProvider = GetFunctionExecutionDataProvider(args);

            FWSord sord = null;
            bool isRecyclingBin;
            // A directly passed FWSord bypasses the selection checks, including the recycling bin
            // check.
            if (args is FWSord)
            {
                sord = (FWSord)args;
                isRecyclingBin = false;
            }
            else
            {
                // When the selection comes from the recycling bin section, the function is
                // disabled.
                isRecyclingBin = dataProvider?.SelectedArchiveEntriesProvider != null && dataProvider.SelectedArchiveEntriesProvider.ItemsOfSection == ApplicationSections.RecyclingBin;

                var selectedSords = dataProvider?.SelectedArchiveEntriesProvider?.GetSelectedSords();
                // Exactly one selected entry is required here, although execution would use the
                // first of several.
                if (selectedSords?.Count == 1)
                {
                    sord = selectedSords[0];
                }
            }

            bool hasSord = sord != null;
            bool areBusinessServicesAlive = dataProvider != null && dataProvider.BusinessLayer != null;
            bool isSordFilteredOut = false;
            // Uses the same filter test as execution, so an entry that would be refused shows up
            // as disabled.
            if (hasSord && areBusinessServicesAlive)
            {
                var filteringService = dataProvider.BusinessLayer?.FoldersAndDocumentsFilteringService;

                bool isFilteringServiceInactive = filteringService != null && filteringService.IsInitialized && filteringService.IsActive;
                isSordFilteredOut = isFilteringServiceInactive && !filteringService.Filter(sord, TypeFilterModes.Recycling);
            }

            if (hasSord && areBusinessServicesAlive && !isRecyclingBin && !isSordFilteredOut)
            {
                canExecute = true;
            }

            return canExecute;
        }

        /// <summary>
        /// Only marks the instance as disposed.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            this.IsDisposed = true;
        }

        #endregion Base overrides

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="GoToFunction" /> class.
        /// </summary>
        public GoToFunction()
        {
            this.ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.Goto;
            this.Name = Messages.GoTo;
            this.GUID = FUNCTION_GUID;
            this.ToolTip = String.Empty;
            // Binds this function to the go-to function id, its display name, its GUID and the
            // GoTo command.
            this.Command = ArchiveManagementCommands.GoTo;
        }

        #endregion Ctors

        #region Base overrides
        /// <summary>
        /// The icon is assigned through the Icon property on the first read, and the icon field is
        /// then returned.
        /// </summary>
        public override ImageSource Icon
        {
            get
            {
                if (this.icon == null)
                {
                    this.Icon = StaticData.Images.GeheZu16;
                }

                return this.icon;
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// The guid of the function
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("FAE6D6BA-26C1-47CF-99D4-CBD0E086FC96");

        #endregion Fields
    }
}
