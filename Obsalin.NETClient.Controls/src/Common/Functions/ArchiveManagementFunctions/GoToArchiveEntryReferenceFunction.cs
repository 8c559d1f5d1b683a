/*
 * Navigates the archive view to an element reference that arrives as the command parameter, using
 * the path of ids the reference carries. Execution reads that parameter from the routed command
 * event arguments of the data provider. It navigates through the business layer's go-to service
 * and raises Executed when a reference was present. The enabled state depends only on having at
 * least one selected archive entry and does not inspect the parameter.
 */
namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    #region Using directives

    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.Controls.Common.Events;
    using Obsalin.NETClient.StaticData;
    using System;

    #endregion Using directives

    public class GoToArchiveEntryReferenceFunction : Function
    {
        #region Base overrides

        protected override void InternalExecute(object args)
        {
            var argsProvider = GetFunctionExecutionDataProvider(args);

            var elementReference = argsProvider?.CommandExecutedRoutedEventArgs?.Parameter as Obsalin.NETClient.Common.Helpers.Archive.ElementReference;

            try
            {
                // A missing reference, or a parameter of another type, does nothing and raises no
                // Executed event. A missing business layer or go-to service skips navigation but
                // still raises Executed.
                if (elementReference != null)
                {
                    argsProvider.BusinessLayer?.GoToService?.GoToArchiveEntry(new Obsalin.NETClient.Common.Helpers.GoToRequest(elementReference.PathWidthIds));
                    this.OnExecuted(new FunctionEventArgs(this));
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged. The user is not shown a message.
                this.LogError("Go to to specific archive entry reference failed.", ex);
            }
        }

        protected override bool InternalCanExecute(object args)
        {
            Common.Interfaces.Functions.IFunctionExecutionDataProvider dataProvider = GetFunctionExecutionDataProvider(args);

            // At least one selected entry is required. Whether the command parameter is a valid
            // reference is not checked here.
            var areAnySelectedArchiveEntries = dataProvider?.SelectedArchiveEntriesProvider?.GetSelectedSords() != null && dataProvider.SelectedArchiveEntriesProvider.GetSelectedSords().Count > 0;
            
            return areAnySelectedArchiveEntries;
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
        /// Initializes a new instance of the <see cref="GoToArchiveEntryReferenceFunction" /> class.
        /// </summary>
        public GoToArchiveEntryReferenceFunction()
        {
            this.ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.GoToArchiveEntryReference;
            this.Name = Messages.GoToArchiveEntryReference;
            this.GUID = FUNCTION_GUID;
            this.ToolTip = String.Empty;
            // The function is bound to the EditDocumentReference command.
            this.Command = Commands.ArchiveManagementCommands.EditDocumentReference;
        }

        #endregion Ctors

        #region Fields
        /// <summary>
        /// The guid of the function
        /// </summary>
        public new static readonly Guid FUNCTION_GUID = new Guid("E7D2A61E-EA2D-456B-BD94-A669749AFEFB"); 
        #endregion Fields
    }
}
