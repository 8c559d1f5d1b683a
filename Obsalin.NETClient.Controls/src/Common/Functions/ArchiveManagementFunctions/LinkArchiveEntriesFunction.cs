/*
 * Lets the user edit the links of one selected archive entry in a non-modal LinkManagementWindow
 * and reports the changed entries once that window closes. InternalCanExecute enables the command
 * only for a single selected entry that is neither the root nor deleted. InternalExecute either
 * shows the window that is already open again, or builds a new one, attaches a Closed handler and
 * subscribes to selection changes of the execution data provider. The open window, its Closed
 * delegate and the interop helper are held in fields that InternalExecute, the Closed lambda, the
 * selection handler and Dispose all share, so one instance keeps at most one window open. The
 * result is reported through OnExecuted from the Closed handler, not from InternalExecute.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Media;

using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Extensions;

using Obsalin.NETClient.Common.IndexServerFW.Content;

using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.Controls.Common.Functions.Attributes;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces;

using Obsalin.NETClient.Controls.Windows;

using Obsalin.NETClient.Controls.Common.Commands;

using Obsalin.NETClient.StaticData;

using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Services;

using System.Runtime.InteropServices;
using System.Windows.Threading;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using System.Windows.Interop;
using System.Windows.Controls;


namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    [Function("Edit links", true)]
    public class LinkArchiveEntriesFunction : Function
    {
        #region C'Tors

        public LinkArchiveEntriesFunction()
        {
            // EditingLinks names this function, but InternalExecute checks the separate
            // MapAndAddLink right to decide what the window may do.
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.EditingLinks;

            Name = Messages.Linking;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = ArchiveManagementCommands.EditLinks;
        }

        #endregion

        #region Static

        /// <summary>
        /// Assigned to GUID in the constructor; being static readonly, every instance carries the
        /// same value.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("085508D9-6411-4BCB-BE55-3FB5002663EE");

        #endregion

        #region Properties

        public override ImageSource Icon
        {
            get
            {
                // The image is assigned through the Icon setter on the first read and then
                // returned from the icon field, so later reads reuse it.
                if (icon == null)
                {
                    Icon = StaticData.Images.Verlinkung16;
                }
                return icon;
            }
        }

        /// <summary>
        /// Native window handle used as the Win32 owner of the link window; IntPtr.Zero, the
        /// default, means no owner is set.
        /// </summary>
        public IntPtr Win32ArchiveEntryLinksManagementWindowOwnerWindow {get; set; }

        #endregion

        #region Methods

        #region Internal Methods

        protected override bool InternalCanExecute(object args)
        {
            bool result = false;
            var functionArgsGenerator = GetFunctionExecutionDataProvider(args);
            bool haveArchiveEntriesGenerator = (functionArgsGenerator != null) && (functionArgsGenerator.BusinessLayer != null);
            // Exactly one entry must be selected, and its Id must differ from the ROOT special
            // value; zero or several selected entries disable the command.
            bool haveSelectedArchiveEntries = ((functionArgsGenerator != null) && (functionArgsGenerator.SelectedArchiveEntriesProvider != null)
                && (functionArgsGenerator.SelectedArchiveEntriesProvider.GetSelectedSords() != null) 
                && (functionArgsGenerator.SelectedArchiveEntriesProvider.GetSelectedSords().Count == 1)
                && !(functionArgsGenerator.SelectedArchiveEntriesProvider.GetSelectedSords()[0].Id == SordIdSpecialValues.ROOT));
            bool containsSelecetdArchiveEntriesDeletedArchiveEntry = false;

            // The deleted flag is read only after the single-selection check has passed, so index
            // 0 is in range.
            if ((haveSelectedArchiveEntries))
            {
                FWSord sord = functionArgsGenerator.SelectedArchiveEntriesProvider.GetSelectedSords()[0];
                containsSelecetdArchiveEntriesDeletedArchiveEntry = sord.Core.deleted;
            }

            // Example: one selected, non-root entry whose Core.deleted is true leaves result false
            // even when a business layer exists.
            if (haveSelectedArchiveEntries && haveArchiveEntriesGenerator && !containsSelecetdArchiveEntriesDeletedArchiveEntry)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// The window this instance currently has open, or null; InternalExecute shows it again
        /// instead of opening a second one, and the Closed lambda resets it.
        /// </summary>
        protected LinkManagementWindow actShowedLinkManagementWindow = null;
        /// <summary>
        /// Kept in a field so that both the Closed lambda and Dispose can detach exactly this
        /// delegate.
        /// </summary>
        protected EventHandler linkManagementWindowClosedEventHandlerDelegate = null;
        /// <summary>
        /// Holds the helper that set the native owner; cleared when the window closes and on
        /// Dispose.
        /// </summary>
        protected WindowInteropHelper wpfWindowInteropHelper = null;

        protected override void InternalExecute(object args)
        {
            var functionArgsGenerator = GetFunctionExecutionDataProvider(args);
            try
            {
                if (actShowedLinkManagementWindow != null)
                {
                    // Re-showing an open window creates nothing, adds no subscriptions and raises
                    // no Executed event at this point.
                    actShowedLinkManagementWindow.Show();
                }
                else /* Windos not open yet */
                {
                    // Index 0 relies on the single-selection rule of InternalCanExecute; Refresh
                    // reloads the entry before rights are checked against it.
                    FWSord sord = functionArgsGenerator.SelectedArchiveEntriesProvider.GetSelectedSords()[0];
                    sord.Refresh();

                    bool haveSordAddLinkUserRight = functionArgsGenerator.BusinessLayer.UserRightServices.HasUserRightToExecuteFunctionFor(sord, Obsalin.NETClient.Common.Helpers.Functions.MapAndAddLink);
                    // The negated right is passed as the third constructor argument, so it is true
                    // when the user lacks MapAndAddLink for this entry.
                    LinkManagementWindow linkManagementWindow = new LinkManagementWindow(sord, functionArgsGenerator.SelectedArchiveEntriesProvider, !haveSordAddLinkUserRight, functionArgsGenerator.BusinessLayer);
                    linkManagementWindow.Topmost = true;

                    // The window is registered only when a window state manager exists and reports
                    // itself initialized.
                    if ((functionArgsGenerator.BusinessLayer.WindowStateManager != null) && (functionArgsGenerator.BusinessLayer.WindowStateManager.IsInitialized))
                    {
                        functionArgsGenerator.BusinessLayer.WindowStateManager.Register(linkManagementWindow);
                    }

                    if (Win32ArchiveEntryLinksManagementWindowOwnerWindow != IntPtr.Zero)
                    {
                        wpfWindowInteropHelper = new WindowInteropHelper(linkManagementWindow);
                        // WindowInteropHelper.Owner ties the WPF window to the native owner window
                        // given by the handle.
                        wpfWindowInteropHelper.Owner = Win32ArchiveEntryLinksManagementWindowOwnerWindow;
                    }

                    // Runs when the window closes. It reads the dialog result and the link lists
                    // from the window before setting actShowedLinkManagementWindow to null,
                    // because after that the window is no longer reachable through the field.
                    linkManagementWindowClosedEventHandlerDelegate = (EventHandler)((source, e) =>
                        {
                            try 
                            {
                                wpfWindowInteropHelper = null;

                                if (actShowedLinkManagementWindow != null)
                                {
                                    actShowedLinkManagementWindow.Closed -= linkManagementWindowClosedEventHandlerDelegate;

                                    // Only DialogResult.Ok counts as confirmation; every other
                                    // result is treated as cancel.
                                    var hasToSetLinks = (actShowedLinkManagementWindow.ShowWindowDialogResult == DialogResult.Ok);
                                    FWSord sourceFWSLink = actShowedLinkManagementWindow.PART_LinkManagementControl.SourceLinkArchiveEntry;
                                    ObservableCollection<FWSord> leftFWSDestinationLinks = actShowedLinkManagementWindow.PART_LinkManagementControl.DestinationLinks;
                                    ObservableCollection<FWSord> originallyDestinationLinks = actShowedLinkManagementWindow.PART_LinkManagementControl.OriginallyListOfDestinationLinks;

                                    Dictionary<int, object> leftAndModifiedLinkedSords = new Dictionary<int, object>();

                                    actShowedLinkManagementWindow = null;

                                    if (hasToSetLinks)
                                    {
                                        // The list starts with all remaining destination links and
                                        // then the source entry, as they are; the dictionary
                                        // records which Ids have already been seen.
                                        List<FWSord> leftAndModifiedLinkedSordsAsList = new List<FWSord>();

                                        if (leftFWSDestinationLinks != null)
                                        {
                                            leftAndModifiedLinkedSordsAsList.AddRange(leftFWSDestinationLinks);
                                        }

                                        if (sourceFWSLink != null)
                                        {
                                            leftAndModifiedLinkedSordsAsList.Add(sourceFWSLink);
                                        }

                                        foreach (FWSord leftAndModifiedSord in leftAndModifiedLinkedSordsAsList)
                                        {
                                            if (!leftAndModifiedLinkedSords.ContainsKey(leftAndModifiedSord.Id))
                                            {
                                                leftAndModifiedLinkedSords.Add(leftAndModifiedSord.Id, leftAndModifiedSord);
                                            }
                                        }

                                        // Originally linked entries whose Id is not among the
                                        // current ones were removed in the window and are appended
                                        // as well. Example: destinations 5 and 7, source 3 and
                                        // originals 5 and 9 give the list 5, 7, 3, 9.
                                        if (originallyDestinationLinks != null)
                                        {
                                            foreach (FWSord removedSord in originallyDestinationLinks)
                                            {
                                                if (!leftAndModifiedLinkedSords.ContainsKey(removedSord.Id))
                                                {
                                                    leftAndModifiedLinkedSords.Add(removedSord.Id, removedSord);
                                                    leftAndModifiedLinkedSordsAsList.Add(removedSord);
                                                }
                                            }
                                        }

                                        OnExecuted(new FunctionEventArgs(this, leftAndModifiedLinkedSordsAsList));
                                    }
                                    else /* Canceled */
                                    {
                                        // On cancel, Executed is raised without any entry data.
                                        OnExecuted(new FunctionEventArgs(this));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                               // Failures in this handler are only logged; the user gets no
                               // message for them.
                               this.LogError("Unexpected error has occured.", ex);
                            }
                            finally
                            {
                                // Whatever the outcome, the selection subscription made in
                                // InternalExecute is removed once the window has closed.
                                if (functionArgsGenerator != null)
                                {
                                    functionArgsGenerator.ArchiveEntriesProviderSelectionChanged -= FunctionExecutionDataProvider_ArchiveEntriesProviderSelectionChanged;
                                }
                            }
                        });

                    // Removing before adding keeps this delegate attached only once to the window.
                    linkManagementWindow.Closed -= linkManagementWindowClosedEventHandlerDelegate;
                    linkManagementWindow.Closed += linkManagementWindowClosedEventHandlerDelegate;

                    // The same remove-then-add pattern leaves a single subscription on the
                    // provider, so each selection change is forwarded to the window once.
                    functionArgsGenerator.ArchiveEntriesProviderSelectionChanged -= FunctionExecutionDataProvider_ArchiveEntriesProviderSelectionChanged;
                    functionArgsGenerator.ArchiveEntriesProviderSelectionChanged += FunctionExecutionDataProvider_ArchiveEntriesProviderSelectionChanged;

                    // The field is set before Show, so the selection handler and a repeated
                    // execute already treat the window as open.
                    actShowedLinkManagementWindow = linkManagementWindow;

                    linkManagementWindow.Show();
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or showing the window is logged, reported through
                // Executed with the exception and shown in an error message box.
                this.LogError("While editing links of selected archive entry an error has occured.", ex);
                OnExecuted(new FunctionEventArgs(this, ex));
                string detailedErrorMessage = string.Format(Messages.LinkingFailedBecauseOfFollowingFailure, ex.Message);
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.LinkingFailed, detailedErrorMessage, MessageBoxImage.Error, false);
            }
        }

        protected virtual void FunctionExecutionDataProvider_ArchiveEntriesProviderSelectionChanged(object sender, ArchiveEntriesSelectionEventArgs e)
        {
            // Passes the provider that now holds the selection to the open window's control; with
            // no window open the event is ignored.
            if (actShowedLinkManagementWindow != null)
            {
                actShowedLinkManagementWindow.PART_LinkManagementControl.ArchiveEntriesProvider = e.ProviderOfWithSelectedArchiveEntries;
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            // Managed cleanup runs only once; IsDisposed is set afterwards in either case.
            if (isDisposing && (!IsDisposed))
            {
                if (FunctionExecutionDataProvider != null)
                {
                    FunctionExecutionDataProvider.ArchiveEntriesProviderSelectionChanged -= FunctionExecutionDataProvider_ArchiveEntriesProviderSelectionChanged;
                }

                if (actShowedLinkManagementWindow != null)
                {
                    // The Closed delegate is detached before Close, so closing from Dispose
                    // neither collects links nor raises Executed.
                    if (linkManagementWindowClosedEventHandlerDelegate != null)
                    {
                        actShowedLinkManagementWindow.Closed -= linkManagementWindowClosedEventHandlerDelegate;
                    }
                    actShowedLinkManagementWindow.Close();
                    actShowedLinkManagementWindow = null;
                }

                linkManagementWindowClosedEventHandlerDelegate = null;
                wpfWindowInteropHelper = null;
            }

            IsDisposed = true;
        }

        #endregion Internal Methods

        #endregion Methods
    }
}
