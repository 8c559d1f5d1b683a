/*
 * Opens a permissions dialog for each selected archive entry, in turn, and saves the access
 * control list only when the user confirms and it really differs from before. For each entry, the
 * current lock state is recorded and the user's right to the function is checked. A lock is tried
 * so the dialog can be editable; without it the dialog opens read-only. After the dialog closes, a
 * lock taken here is released before saving. Documents get their permissions checked in directly,
 * while folders first ask how changes reach sub entries and wait for the asynchronous propagation
 * to report back. Finally, an earlier user lock is restored, and each entry reports success or
 * failure on its own.
 */
namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    #region Using directives

    using System;
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.Common.Helpers;
    using Obsalin.NETClient.Common.IndexServerFW.Content;
    using Obsalin.NETClient.Common.Services;
    using Obsalin.NETClient.Controls.Common.Commands;
    using Obsalin.NETClient.Controls.Common.Events;
    using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
    using Obsalin.NETClient.StaticData;
    using EloixClient.IndexServer;

    #endregion Using directives

    /// <summary>
    /// Class represents the view model for editing of user permissions of a particular archive entry.
    /// </summary>
    public class EditUserPermissionsFunction : Function
    {
        #region Additional functions

        /// <summary>
        /// Compares two arrays as unordered sets. Each source element must match some target
        /// element, and each target element must be the first match of some source element. Both
        /// null gives true and exactly one null gives false. For example, [A,B] against [B,A] gives
        /// true. [A,A] against [A,B] gives false, because the inner loop stops at the first match,
        /// so index 1 of the target is never marked. [A,A,B] against [A,B] gives true.
        /// </summary>
        protected virtual bool CheckIfArraySame<T>(T[] source, T[] target, Func<T, T, bool> checkEquality)
        {
            if (source == null && target == null)
            {
                return true;
            }
            else if (source != null && target == null)
            {
                return false;
            }
            else if (source == null && target != null)
            {
                return false;
            }
            else
            {
                // Holds one bit per target element, all false at first. A bit is set once some
                // source element has matched that target. When target is empty, the final loop
                // finds nothing unmarked.
                var changedIndexes = new BitArray(target.Length);

                for (int i = 0; i < source.Length; i++)
                {
                    bool isCurrentSourceEqualToAnyOfOriginalTarget = false;

                    for (int j = 0; j < target.Length; j++)
                    {
                        if (checkEquality(source[i], target[j]))
                        {
                            isCurrentSourceEqualToAnyOfOriginalTarget = true;
                            changedIndexes[j] = true;
                            break;
                        }
                    }

                    // A source element with no counterpart in the target ends the comparison
                    // early.
                    if (!isCurrentSourceEqualToAnyOfOriginalTarget)
                    {
                        return false;
                    }
                }

                // Any target element left unmarked was never matched by a source element, so the
                // arrays differ.
                for (int i = 0; i < changedIndexes.Length; i++)
                {
                    if (!changedIndexes[i])
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Two ACL items count as equal when type, id and access match and their andGroups arrays
        /// hold the same ids in any order. The andGroups arrays are compared with CheckIfArraySame
        /// using only the id of each group. So two null andGroups are equal, while a null one and a
        /// non-null one are not.
        /// </summary>
        protected virtual bool CheckIfAclItemIsTheSame(AclItem source, AclItem target)
        {
            if (source.type != target.type)
            {
                return false;
            }
            if (target.id != source.id)
            {
                return false;
            }
            if (source.access != target.access)
            {
                return false;
            }
            if (!CheckIfArraySame(source.andGroups, target.andGroups, (idSource, idTarget) =>
            {
                return idSource.id == idTarget.id;
            }))
            {
                return false;
            }
            
            return true;
        }

        #endregion

        #region Base overrides

        /// <inheritdoc cref="Function.InternalExecute(object)"/>
        protected override void InternalExecute(object args)
        {
            // An explicit data provider passed as the argument takes precedence over the one
            // assigned to the function.
            var dataProvider = args as IFunctionExecutionDataProvider ?? FunctionExecutionDataProvider;
            ObservableCollection<FWSord> selected = dataProvider.SelectedArchiveEntriesProvider.GetSelectedSords();

            if (selected != null)
            {
                // Each entry is handled independently. A failure is caught at the bottom of the
                // loop, so the remaining entries are still processed.
                foreach (var selectedSord in selected)
                {
                    FWSord fwSord = null;

                    try
                    {
                        // Reloads the entry so the lock id and ACL read below reflect the server
                        // state rather than a cached copy.
                        selectedSord.Refresh();

                        bool hasUserRightToEditUserRightsForCurrentSord = dataProvider.BusinessLayer.UserRightServices.HasUserRightToExecuteFunctionFor(selectedSord, Obsalin.NETClient.Common.Helpers.Functions.EditUserPermissions);
                        // Remembered so that, afterwards, only a lock acquired by this method is
                        // released and an earlier lock of the user is re-established.
                        bool wasSordAlreadyLockedByUser = selectedSord.LockId == dataProvider.DataBaseLayer.IXConnection.Session.User.id;
                        bool isReadOnly = false;
                        bool isUserRightsPropagationDone = false;

                        if (!hasUserRightToEditUserRightsForCurrentSord)
                        {
                            //Editation of user rights for current element is not allowed
                            //But we have to display also the current user permissions only as read only
                            isReadOnly = true;
                        }
                        else
                        {
                            try
                            {
                                // Editing needs the lock. Even when locking reports success, the
                                // entry is reloaded, and the dialog stays editable only if the
                                // lock id now equals the current user id.
                                if (dataProvider.BusinessLayer.DocumentServices.TryLockSord(selectedSord))
                                {
                                    selectedSord.Refresh();
                                    isReadOnly = !(selectedSord.LockId == dataProvider.DataBaseLayer.IXConnection.Session.User.id);
                                }
                                else
                                {
                                    isReadOnly = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                this.LogError(String.Format("Setting lock for {0} archive entry with {1} id failed.", selectedSord.Name, selectedSord.Id), ex);
                                isReadOnly = true;
                            }
                        }

                        // Snapshot of the ACL as loaded before the dialog opens. After the dialog
                        // returns, GetAclItems() is compared against it to detect real changes.
                        var originalAclItems = new AclItem[selectedSord.Core.aclItems.Length];
                        for (int i = 0; i < selectedSord.Core.aclItems.Length; i++)
                        {
                            originalAclItems[i] = new AclItem(selectedSord.Core.aclItems[i]);
                        }

                        // Opened modally and owned by the main window. It is also registered with
                        // the window state manager when that manager exists and is initialized.
                        var permissionManagementWindow = new Windows.PermissionsManagementWindow(selectedSord, dataProvider.BusinessLayer, isReadOnly);
                        CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(permissionManagementWindow);

                        if (dataProvider.BusinessLayer.WindowStateManager != null && dataProvider.BusinessLayer.WindowStateManager.IsInitialized)
                        {
                            dataProvider.BusinessLayer.WindowStateManager.Register(permissionManagementWindow);
                        }
                        permissionManagementWindow.ShowDialog();

                        // A dialog closed without a result counts as not changed.
                        bool isChanged = permissionManagementWindow.DialogResult ?? false;

                        fwSord = selectedSord;
                        var permissionsManagementViewModel = permissionManagementWindow.PermissionManagementViewModel;
                        var aclItems = permissionsManagementViewModel.GetAclItems();

                        // Even after a positive dialog result, nothing is saved when the edited
                        // list equals the snapshot, in any order.
                        isChanged = isChanged && !CheckIfArraySame(originalAclItems, aclItems, CheckIfAclItemIsTheSame);

                        try
                        {
                            // Releases the lock only when this method acquired it. A lock the user
                            // already held before stays in place here.
                            if (!wasSordAlreadyLockedByUser && selectedSord.LockId == dataProvider.DataBaseLayer.IXConnection.Session.User.id)
                            {
                                selectedSord.Unlock();
                                selectedSord.Refresh();
                            }
                        }
                        catch (Exception exc)
                        {
                            this.LogError(String.Format("Unlocking of {0} archive entry with {1} id failed.", selectedSord.Name, selectedSord.Id), exc);
                        }

                        #region Changed permissions

                        if (isChanged)
                        {
                            // Documents store their new ACL directly. Folders go through the
                            // propagation dialog below.
                            if (selectedSord.IsDocument())
                            {
                                dataProvider.BusinessLayer.DocumentServices.CheckInPermissions(selectedSord, aclItems);
                            }
                            else
                            {
                                #region Option which asks whether user wants to pass the new user rights to sub entries

                                // Asks how the new rights apply to sub entries. The expansion area
                                // shows the edited permissions using a data template loaded from
                                // this assembly's resources.
                                var taskOptionsWindow = new Windows.TaskOptionsWindow.TaskOptionsWindow();
                                if (dataProvider.BusinessLayer.WindowStateManager != null && dataProvider.BusinessLayer.WindowStateManager.IsInitialized)
                                {
                                    dataProvider.BusinessLayer.WindowStateManager.Register(taskOptionsWindow);
                                }
                                taskOptionsWindow.BusinessLayer = dataProvider.BusinessLayer;
                                taskOptionsWindow.MainIconType = DialogIconType.Question;
                                taskOptionsWindow.MainInstruction = Messages.WhatDoYouWantToDoWithUserRightsOfSubEntries;
                                taskOptionsWindow.ShowExpansion = true;
                                taskOptionsWindow.WindowTitle = Messages.PassOnUserRights;
                                taskOptionsWindow.ExpansionBtnContent = Messages.UserRightsOfDestinationFolder;
                                taskOptionsWindow.ExpansionContent = permissionsManagementViewModel;
                                var rd = new ResourceDictionary() { Source = new Uri(String.Format("pack://application:,,,/{0};Component/Common/DataTemplates/ACLItemsUserRightsDataTemplate.xaml", Assembly.GetExecutingAssembly().GetName().Name)) };
                                taskOptionsWindow.ExpansionContentDataTemplate = rd["ACLItemsUserRightsDataTemplate"] as DataTemplate;

                                // The button ids 1, 2 and 3 are matched against the chosen button
                                // below: keep sub entries unchanged, pass on only the differences,
                                // or pass on the full ACL.
                                taskOptionsWindow.CommandButtons.Add(new Windows.TaskOptionsWindow.TaskOptionsWindowButton(1, Messages.LetUnchanged, Messages.ChangedPermissionsHaveOnlyAffectOnRootFolder));
                                taskOptionsWindow.CommandButtons.Add(new Windows.TaskOptionsWindow.TaskOptionsWindowButton(2, Messages.PassOnOnlyChanges, Messages.DifferencesBetweenNewAndOldPermissionsWillBePassedOnSubEntries));
                                taskOptionsWindow.CommandButtons.Add(new Windows.TaskOptionsWindow.TaskOptionsWindowButton(3, Messages.PassOnAllUserRights, Messages.EachSubEntriesGetsTheSameUserPermissionsAsARootFolder));
                                CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(taskOptionsWindow);

                                taskOptionsWindow.ShowDialog();
                                // The view model receives both the ACL the permissions view model
                                // reports as original and the edited one, which it uses as the
                                // basis for propagation.
                                var vm = new Controls.ViewModels.PermissionsPropagationViewModel(dataProvider.DataBaseLayer.IXConnection, permissionsManagementViewModel.OriginalAclItems, aclItems, selectedSord.Core, true, true);

                                // Propagation reports its outcome through this event. It shows an
                                // error or warning message where needed, and always sets the flag
                                // that ends the wait loop below.
                                vm.PropagationDone += (source, e) =>
                                {
                                    try
                                    {
                                        if (e.ExceptionOccuredWhilePropagation)
                                        {
                                            CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.SavingFailed, Messages.Exception_SavingPerrmissionChangesFails, MessageBoxImage.Error, false);
                                        }
                                        else if (!e.SuccessfullyPropagated)
                                        {
                                            CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.PropagationOfUserPermissionsWasNotSuccessfully, Messages.Message_PermissionPropagationOnSubElementsFails, MessageBoxImage.Warning, false);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        this.LogError("An unexpected error has occured.", ex);
                                    }
                                    finally
                                    {
                                        isUserRightsPropagationDone = true;
                                    }
                                };

                                try
                                {
                                    // Closing the dialog without choosing a button leaves the sub
                                    // entries untouched and marks the work done, so the wait loop
                                    // is skipped. An unknown id or an exception while starting
                                    // propagation also sets the flag, so the loop cannot wait
                                    // forever for an event that will never be raised.
                                    if (taskOptionsWindow.Result.CommandButton == null)
                                    {
                                        isUserRightsPropagationDone = true;
                                    }
                                    else if (taskOptionsWindow.Result.CommandButton.Id == 1)
                                    {
                                        vm.PropagatePermissionsOnlyOnRootArchiveEntry();
                                    }
                                    else if (taskOptionsWindow.Result.CommandButton.Id == 2)
                                    {
                                        vm.PropagatePermissionDifferencesOnSubEntries();
                                    }
                                    else if (taskOptionsWindow.Result.CommandButton.Id == 3)
                                    {
                                        vm.PropagateArchiveEntryPermissionsOnSubEntries();
                                    }
                                    else
                                    {
                                        isUserRightsPropagationDone = true;
                                    }
                                }
                                catch
                                {
                                    isUserRightsPropagationDone = true;
                                }

                                // Busy-waits until PropagationDone has fired. It pumps the
                                // dispatcher so the UI and the event handler can run, and shows
                                // the wait cursor while waiting.
                                while (!isUserRightsPropagationDone)
                                {
                                    DispatcherHelper.DoEvents();
                                    Mouse.SetCursor(Cursors.Wait);
                                    System.Threading.Thread.SpinWait(2000);
                                }

                                #endregion
                            }
                        }

                        #endregion

                        try
                        {
                            // If the user had locked the entry before this run and no longer holds
                            // that lock after saving, the entry is locked again through the index
                            // server connection.
                            if (wasSordAlreadyLockedByUser && selectedSord.LockId != dataProvider.DataBaseLayer.IXConnection.Session.User.id)
                            {
                                dataProvider.DataBaseLayer.IXConnection.Content.LockSord(selectedSord.Id);
                                selectedSord.Refresh();
                            }
                        }
                        catch (Exception exc)
                        {
                            this.LogError(String.Format("Relock of {0} archive entry with {1} id after editing of user permissions failed.", selectedSord.Name, selectedSord.Id), exc);
                        }

                        // fwSord is set only after the dialog has returned.
                        OnExecuted(new FunctionEventArgs(this, fwSord));
                    }
                    catch (Exception ex)
                    {
                        // Logs the failure, raises Executed with the exception and tells the user
                        // which entry failed, then continues with the next entry.
                        this.LogError(String.Format("Editing permissions of {0} archive entry with {1} id failed.", selectedSord.Name, selectedSord.Id), ex);
                        OnExecuted(new FunctionEventArgs(this, ex));

                        var message = String.Format(Messages.ChangingUserPermissionsFailedBecauseOfFollowingFailure, selectedSord.Name, ex.Message);
                        CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.ChangingUserPermissionsFailed, message, MessageBoxImage.Error, false);
                    }
                }
            }
        }

        /// <inheritdoc cref="Function.InternalCanExecute(object)"/>
        protected override bool InternalCanExecute(object args)
        {
            bool canExecute = false;

            // The function can run only when all of the following hold: an index server connection
            // exists, at least one entry is selected, and the business layer and its user right
            // services exist. In addition, the first selected entry must not be the archive root,
            // and no selected entry may be marked deleted.
            var dataProvider = args as IFunctionExecutionDataProvider ?? FunctionExecutionDataProvider;

            bool isConnectedToIndexServer = dataProvider != null && dataProvider.DataBaseLayer != null && dataProvider.DataBaseLayer.IXConnection != null;
            bool hasAtLeastOneSordSelected = dataProvider != null && dataProvider.SelectedArchiveEntriesProvider != null && dataProvider.SelectedArchiveEntriesProvider.GetSelectedSords() != null && dataProvider.SelectedArchiveEntriesProvider.GetSelectedSords().Count > 0;
            bool areBusinessServicesAlive = dataProvider != null && dataProvider.BusinessLayer != null;
            // Only the first selected entry is compared with the root id.
            bool isRootFolderSelected = hasAtLeastOneSordSelected && dataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0].Id == SordIdSpecialValues.ROOT;
            bool isUserAdminBasedOnMainApplicationUserRights = dataProvider != null && dataProvider.BusinessLayer != null && dataProvider.BusinessLayer.UserRightServices != null;
            bool isAnyOfCurrentlySelectedDeleted = false;
            if (hasAtLeastOneSordSelected)
            {
                foreach (var item in dataProvider.SelectedArchiveEntriesProvider.GetSelectedSords())
                {
                    if (item.Core.deleted)
                    {
                        isAnyOfCurrentlySelectedDeleted = true;
                        break;
                    }
                }
            }
            
            if (isConnectedToIndexServer && hasAtLeastOneSordSelected && areBusinessServicesAlive && !isRootFolderSelected && isUserAdminBasedOnMainApplicationUserRights && !isAnyOfCurrentlySelectedDeleted)
            {
                canExecute = true;
            }

            return canExecute;
        }

        /// <summary>
        /// Only marks the instance as disposed. No resources are released here.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            this.IsDisposed = true;
        }

        #endregion Base overrides

        #region ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="EditUserPermissionsFunction" /> class.
        /// </summary>
        public EditUserPermissionsFunction()
        {
            // Binds this function to the edit permissions function id, its display name, its GUID
            // and the ShowUserPermissions command.
            this.ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.EditUserPermissions;
            this.Name = Messages.EditPermissions;
            this.GUID = FUNCTION_GUID;
            this.ToolTip = String.Empty;
            this.Command = ArchiveManagementCommands.ShowUserPermissions;
        }

        #endregion ctors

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
                    this.Icon = StaticData.Images.Berechtigungen16;
                }

                return this.icon;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The guid of the function
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("2E316D5D-E418-4618-950B-DF144BE764A6");

        #endregion Fields
    }
}
