/*
 * Copies the selected archive entries through the shared CopyPasteArchiveEntriesManager. Both
 * methods take the function execution data provider from the argument or, when the argument is not
 * one, from the function's own provider. InternalCanExecute enables the command when at least one
 * entry is selected, a business layer exists, and no entry is deleted or is the archive root.
 * InternalExecute hands the selection and business layer to the manager and raises Executed,
 * carrying the exception on failure.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;

using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Interfaces;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    public class CopyArchiveEntriesFunction : Function
    {
        #region Private and protected fields ...

        /// <summary>
        /// Identity of the copy function; the constructor assigns it to GUID.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("552B7668-C246-4C6A-B6BC-0914D09C11BD");

        #endregion

        #region Constructors ...

        public CopyArchiveEntriesFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.Copy;
            Name = Obsalin.NETClient.StaticData.Messages.Copy;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = ArchiveManagementCommands.CopyArchiveElements;
        }

        #endregion

        #region Properties ...

        public override ImageSource Icon
        {
            get
            {
                if (icon == null)
                {
                    Icon = StaticData.Images.CopyArchiveEntry16;
                }

                return icon;
            }
        }

        #endregion

        #region Methods ...

        /// <summary>
        /// The loop stops at the first entry that is deleted or has the root id. Example: selecting
        /// the root together with two documents returns false, as does any selection that contains
        /// a deleted entry.
        /// </summary>
        protected override Boolean InternalCanExecute(Object args)
        {
            Boolean retVal = false;

            IFunctionExecutionDataProvider funcExeProvider = args as IFunctionExecutionDataProvider;
            if (funcExeProvider == null)
            {
                funcExeProvider = this.FunctionExecutionDataProvider;
            }

            Boolean atLeaseOneAvarArchiveEntrieExists = funcExeProvider != null && funcExeProvider.SelectedArchiveEntriesProvider != null && funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords() != null && funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords().Count > 0;
            Boolean isDataBaseLayerAvailable = funcExeProvider != null && funcExeProvider.BusinessLayer != null;

            Boolean selectedSordsAreDeleted = false;
            Boolean oneOrMoreRootSordsAreIncluded = false;
            if (atLeaseOneAvarArchiveEntrieExists)
            {
                foreach (FWSord selectedSord in funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords())
                {
                    if (selectedSord.Core.deleted)
                    {
                        selectedSordsAreDeleted = true;
                        break;
                    }

                    if (selectedSord.Id == SordIdSpecialValues.ROOT)
                    {
                        oneOrMoreRootSordsAreIncluded = true;
                        break;
                    }
                }
            }

            if (atLeaseOneAvarArchiveEntrieExists && isDataBaseLayerAvailable && !selectedSordsAreDeleted && !oneOrMoreRootSordsAreIncluded)
            {
                retVal = true;
            }

            return retVal;
        }

        protected override void InternalExecute(Object args)
        {
            IFunctionExecutionDataProvider funcExeProvider = args as IFunctionExecutionDataProvider;
            ObservableCollection<FWSord> selectedArchiveEntries = null;

            if (funcExeProvider == null)
            {
                funcExeProvider = this.FunctionExecutionDataProvider;
            }

            if (funcExeProvider != null)
            {
                selectedArchiveEntries = funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords();
            }

            if (selectedArchiveEntries != null)
            {
                try
                {
                    // Entries listed in the GroupCopy section may be copied from another database;
                    // in any other section this flag is false.
                    Boolean canBeCopiedFromForeignDataBase = funcExeProvider.SelectedArchiveEntriesProvider.ItemsOfSection == ApplicationSections.GroupCopy;

                    // Executed is raised once in either case: without data on success, or with the
                    // exception after it has been logged; no message box is shown here.
                    CopyPasteArchiveEntriesManager.Instance.Copy(selectedArchiveEntries, funcExeProvider.BusinessLayer, canBeCopiedFromForeignDataBase);
                    OnExecuted(new FunctionEventArgs(this));
                }
                catch (Exception ex)
                {
                    this.LogError("While copy of selected archive entries an error has occured.", ex);
                    OnExecuted(new FunctionEventArgs(this, ex));
                }
            }
        }

        /// <summary>
        /// Only marks the function disposed.
        /// </summary>
        protected override void Dispose(Boolean isDisposing)
        {
            this.IsDisposed = true;
        }
        #endregion
    }
}
