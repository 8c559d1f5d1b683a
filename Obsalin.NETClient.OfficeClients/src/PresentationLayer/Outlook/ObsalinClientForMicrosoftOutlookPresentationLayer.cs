using EloixClient.IndexServer;
using Obsalin.NETClient.Business.Services;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Outlook;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Common.Text;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.Controls.Interfaces;
using Obsalin.NETClient.Controls.Common.Tasks;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
using Obsalin.NETClient.OutlookStoresManagement.Viewmodel;
using Obsalin.NETClient.Options.Functions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using OutlookInterop = Microsoft.Office.Interop.Outlook;

namespace Obsalin.NETClient.OfficeClients.PresentationLayer.Outlook
{
    /// <summary>
    ///   The presentation layer of the outlook client. Outlook has one OBSALIN client for all its windows, so the layer
    ///   stands under no window handle. Once connected to the archive, it starts on the UI thread the automatic archiving
    ///   of the outlook folders saved in the user's options.
    /// </summary>
    public class ObsalinClientForMicrosoftOutlookPresentationLayer : ObsalinClientForMicrosoftOfficePresentationLayer
    {
        private AutomaticallyMailArchivingManagementViewModel _optionPageManagement;

        public ObsalinClientForMicrosoftOutlookPresentationLayer(DocumentService documentServices)
            : base(IntPtr.Zero, documentServices)
        {
            ControlsStore = new ObsalinClientForMicrosoftOutlookControlsStore();

            BusinessLayer.DataBase.PropertyChanged += DataBase_PropertyChanged;

            if (ArchivManagementViewModel.FunctionsManager.GetFunction<EditApplicationConfigurationFunction>()?.Layout is ObsalinClientForMicrosoftOfficeOptionLayout optionLayout)
            {
                optionLayout.AutomaticallyMailArchivingManagement = CreateAutomaticallyMailArchivingManagementForOptionPage;
            }
        }

        public ObsalinClientForMicrosoftOutlookControlsStore ControlsStore { get; private set; }

        protected override IPresentationLayerControlUnit ControlsUnit => ControlsStore;

        /// <summary>
        ///   Gets or sets outlook, in whose OBSALIN folder the archive tree shows.
        /// </summary>
        public IMicrosoftOutlook MicrosoftOutlook { get; set; }

        /// <summary>
        ///   Gets the management of the outlook folders whose mails are archived automatically, once connected; none while
        ///   the options window has its own.
        /// </summary>
        public AutomaticallyMailArchivingManagementViewModel AutomaticallyMailArchivingManagementViewModel { get; private set; }

        private void DataBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // the log-in sets the connection on its worker thread; the folders' services take the dispatcher of the thread that creates them.
            // Without a connection (log-off) the archiving stops; the next connection starts it again.
            if (e.PropertyName == nameof(IDataBase.IXConnection))
            {
                DispatcherHelper.CheckBeginInvokeOnUI(StartAutomaticArchiving);
            }
        }

        /// <summary>
        ///   Starts the automatic archiving of the outlook folders saved in the user's options, in place of the running one,
        ///   while connected.
        /// </summary>
        private void StartAutomaticArchiving()
        {
            try
            {
                StopAutomaticArchiving();
                if (CommonDataLayer != null && BusinessLayer.DataBase.IXConnection != null)
                {
                    AutomaticallyMailArchivingManagementViewModel = InitializeAutomaticallyMailArchivingManagement(new AutomaticallyMailArchivingManagementViewModel());
                }
            }
            catch (Exception exp)
            {
                this.LogError("While starting the automatic archiving of outlook folders an error has occured.", exp);
            }
        }

        /// <summary>
        ///   Ends the running archiving: the layer's own management and the one the options page got.
        /// </summary>
        private void StopAutomaticArchiving()
        {
            var optionPageManagement = _optionPageManagement;
            _optionPageManagement = null;
            optionPageManagement?.Dispose();
            AutomaticallyMailArchivingManagementViewModel?.Dispose();
            AutomaticallyMailArchivingManagementViewModel = null;
        }

        private AutomaticallyMailArchivingManagementViewModel InitializeAutomaticallyMailArchivingManagement(AutomaticallyMailArchivingManagementViewModel management)
        {
            var content = BusinessLayer.DataBase.IXConnection.Content;
            var settings = BusinessLayer.OptionsServices?.OptionValue?.GetValue(ObsalinOptions.MapiFolderAutomaticallyMailsArchivingSettings) as List<MapiFolderAutomaticallyMailsArchivingSettingsMetaData>;
            management.Initialize(BusinessLayer, settings, content.RootFolder, new ArchiveFolderSelectionDialog(BusinessLayer),
                id => content.GetFolder(id), (mapiFolder, mail, archiveFolder, path) => ArchiveMail((OutlookInterop.MailItem)mail, archiveFolder, path), BusinessLayer.DataBase.OutlookApp);
            return management;
        }

        /// <summary>
        ///   Gives the options page a management of its own, which the page disposes with the user's options: the running
        ///   archiving goes on in it meanwhile, and starts again from the settings the page has saved once it is disposed.
        ///   Where the layer ends or replaces its own management, it ends this one too.
        /// </summary>
        private AutomaticallyMailArchivingManagementViewModel CreateAutomaticallyMailArchivingManagementForOptionPage()
        {
            if (AutomaticallyMailArchivingManagementViewModel == null)
            {
                return null;
            }

            try
            {
                AutomaticallyMailArchivingManagementViewModel.Dispose();
                AutomaticallyMailArchivingManagementViewModel = null;
                _optionPageManagement = new OptionPageMailArchivingManagementViewModel(OptionPageManagementDisposed);
                return InitializeAutomaticallyMailArchivingManagement(_optionPageManagement);
            }
            catch (Exception exp)
            {
                this.LogError("While handing the automatic archiving of outlook folders to the options an error has occured.", exp);
                StartAutomaticArchiving();
                return null;
            }
        }

        /// <summary>
        ///   The options page has disposed its management: the archiving starts again from the saved settings, unless the
        ///   layer ended it.
        /// </summary>
        private void OptionPageManagementDisposed(AutomaticallyMailArchivingManagementViewModel management)
        {
            if (ReferenceEquals(management, _optionPageManagement))
            {
                StartAutomaticArchiving();
            }
        }

        /// <summary>
        ///   Files a mail into the archive folder, below the folders of the dynamic path ("¶"-separated, its mail place
        ///   holders filled from the mail's sender), which are created where missing. The tasks run through the tasks
        ///   manager with the business layer, which asks the licence first; the mail waits for them.
        /// </summary>
        private void ArchiveMail(OutlookInterop.MailItem mail, FWFolder archiveFolder, string dynamicArchivePath)
        {
            var folderMaskId = BusinessLayer.OptionsServices.OptionValue.DefaultStructureDocMask.id;
            var folders = (TextPlaceHolders.ReplaceMailPlaceHolders(dynamicArchivePath, mail) ?? string.Empty).Split('¶')
                .Select(name => name.Trim()).Where(name => name.Length > 0).Select(name => new Sord { name = name, mask = folderMaskId }).ToList();

            var mailTask = new ArchivingMsgItemByIDFromMAPIFolderTask(mail.EntryID, archiveFolder.Id, false, BusinessLayer);
            var tasks = new ObservableCollection<ITask>();
            if (folders.Count > 0)
            {
                mailTask.ParentTask = new CreateArchiveFolderInArchiveTask(archiveFolder.Id, folders, BusinessLayer);
                tasks.Add(mailTask.ParentTask);
            }
            tasks.Add(mailTask);

            var manager = new TasksExecutionManager(tasks, BusinessLayer);
            var frame = new DispatcherFrame();
            manager.Finished += (sender, e) => frame.Continue = false;
            manager.Start();
            Dispatcher.PushFrame(frame);

            if (mailTask.ExecutionState != ExecutionState.Success)
            {
                throw new InvalidOperationException(tasks.Select(task => task.Description).LastOrDefault(description => !string.IsNullOrEmpty(description)));
            }
        }

        public override void Dispose()
        {
            BusinessLayer.DataBase.PropertyChanged -= DataBase_PropertyChanged;
            StopAutomaticArchiving();
            ControlsStore?.Dispose();
            ControlsStore = null;
            base.Dispose();
        }

        /// <summary>
        ///   The options page's management of the automatically archived outlook folders: it tells when the page has
        ///   disposed it.
        /// </summary>
        private class OptionPageMailArchivingManagementViewModel : AutomaticallyMailArchivingManagementViewModel
        {
            private readonly Action<AutomaticallyMailArchivingManagementViewModel> _disposed;

            public OptionPageMailArchivingManagementViewModel(Action<AutomaticallyMailArchivingManagementViewModel> disposed)
            {
                _disposed = disposed;
            }

            protected override void Dispose(bool isDisposing)
            {
                bool wasDisposed = IsDisposed;
                base.Dispose(isDisposing);
                if (!wasDisposed)
                {
                    _disposed(this);
                }
            }
        }
    }
}
