/*
 * Supplies the archive view's routed UI commands as static properties, each built on first use and
 * then cached so that every caller gets the same instance for a given action. Each property passes
 * a private CommandId to EnsureCommand. On first use, EnsureCommand builds an
 * ExtendedRoutedUICommand from three lookups keyed by that id: display text from the Messages
 * resources, a fixed command name, and an optional key gesture. The built command is stored in a
 * static array indexed by the enum's integer value, and a lock on the array's SyncRoot serializes
 * access to it. Adding an action means adding an enum member, a property that requests it, and
 * matching cases in the lookup methods.
 */
using System;
using System.Windows.Input;
using Obsalin.NETClient.Common.Controls.Commands;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Commands
{
    /// <summary>
    /// The archive management commands.
    /// </summary>
    public class ArchiveManagementCommands
    {

        #region CommandId enum

        /// <summary>
        /// The command id.
        /// </summary>
        private enum CommandId
        {

            /// <summary>
            /// The add new folder.
            /// </summary>
            CreateNewFolder,

            /// <summary>
            /// The check out.
            /// </summary>
            CheckOut,

            /// <summary>
            /// The mail.
            /// </summary>
            Mail,


            /// <summary>
            /// The mail link.
            /// </summary>
            MailLink,

            /// <summary>
            /// The edit indexing data.
            /// </summary>
            EditIndexData,

            /// <summary>
            /// The refresh.
            /// </summary>
            Refresh,

            /// <summary>
            /// The delete.
            /// </summary>
            Delete,

            /// <summary>
            /// The show context menu.
            /// </summary>
            ShowContextMenu,

            /// <summary>
            /// The edit user permissions.
            /// </summary>
            EditUserPermissions,

            /// <summary>
            /// The edit links.
            /// </summary>
            EditArchiveEntryLinks,

            /// <summary>
            /// The open versions dialog.
            /// </summary>
            EditDocumentVersions,

            /// <summary>
            /// The restore element.
            /// </summary>
            RestoreDeletedArchiveEntry,

            /// <summary>
            /// The check in.
            /// </summary>
            CheckIn,

            /// <summary>
            /// The cancel document changes.
            /// </summary>
            CancelDocumentChanges,

            /// <summary>
            /// The go to.
            /// </summary>
            GoTo,

            /// <summary>
            /// The edit document.
            /// </summary>
            EditDocument,

            /// <summary>
            /// The show document.
            /// </summary>
            ShowDocument,

            /// <summary>
            /// The edit document reference.
            /// </summary>
            EditDocumentReference,

            /// <summary>
            /// The import.
            /// </summary>
            Import,

            /// <summary>
            /// The add file system elements to arche.
            /// </summary>
            AddFileSystemEntriesToArchive,

            /// <summary>
            /// The save as sord element.
            /// </summary>
            SaveAsArchiveEntry,

            /// <summary>
            /// The open document.
            /// </summary>
            OpenDocument,

            /// <summary>
            /// The create new document from document template.
            /// </summary>
            CreateNewDocumentFromTemplate,

            /// <summary>
            /// The open mail.
            /// </summary>
            OpenMailEntry,

            /// <summary>
            /// The print document.
            /// </summary>
            PrintDocument,

            /// <summary>
            /// The copy archive elements.
            /// </summary>
            CopyArchiveEntries,

            /// <summary>
            /// The paste archive elements.
            /// </summary>
            PasteArchiveEntries,

            /// <summary>
            /// The show report for archive entry.
            /// </summary>
            ShowReportForArchiveEntry,

            /// <summary>
            /// The append document as new document version.
            /// </summary>
            AppendDocumentAsNewDocumentVersion,

            /// <summary>
            /// Executes a business solution action
            /// </summary>
            ExecuteBusinessSolutionAction,
        }

        #endregion

        #region Private fields

        /// <summary>
        /// The _commands.
        /// </summary>
        private static ExtendedRoutedUICommand[] _internalCommands;


        #endregion

        #region
        /// <summary>
        /// Runs once before any property is read, so _internalCommands exists before EnsureCommand
        /// locks on it or indexes into it.
        /// </summary>
        static ArchiveManagementCommands()
        {
            // The enum members have no explicit values, so they run from 0 upward without gaps and
            // the member count (30 here) is one past the highest index; for example,
            // ExecuteBusinessSolutionAction is value 29 and lands in the last slot.
            int c = Enum.GetValues(typeof(CommandId)).Length;
            // All slots start null; EnsureCommand fills each slot the first time its command is
            // requested and never clears it.
            _internalCommands = new ExtendedRoutedUICommand[c];
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the add new folder.
        /// </summary>
        public static ExtendedRoutedUICommand AddNewFolder
        {
            get
            {
                // The public name differs from the enum member: AddNewFolder requests
                // CreateNewFolder, which is value 0, and GetCommandName names the command
                // "AddNewFolder" to match this property.
                return (ArchiveManagementCommands.EnsureCommand(CommandId.CreateNewFolder));
            }
        }

        /// <summary>
        /// Gets the edit document.
        /// </summary>
        public static ExtendedRoutedUICommand EditDocument
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.EditDocument));
            }
        }

        /// <summary>
        /// Gets the check out.
        /// </summary>
        public static ExtendedRoutedUICommand CheckOut
        {
            get
            {
                // CheckOut is value 1, so every read after the first returns the command cached in
                // slot 1, and a binding made against this property matches the same command object
                // as any later one.
                return (ArchiveManagementCommands.EnsureCommand(CommandId.CheckOut));
            }
        }

        /// <summary>
        /// Gets the go to.
        /// </summary>
        public static ExtendedRoutedUICommand GoTo
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.GoTo));
            }
        }

        /// <summary>
        /// Gets the check in.
        /// </summary>
        public static ExtendedRoutedUICommand CheckIn
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.CheckIn));
            }
        }

        /// <summary>
        /// Gets the cancel document changes.
        /// </summary>
        public static ExtendedRoutedUICommand CancelDocumentChanges
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.CancelDocumentChanges));
            }
        }

        /// <summary>
        /// Gets the mail.
        /// </summary>
        public static ExtendedRoutedUICommand Mail
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.Mail));
            }
        }

        /// <summary>
        /// Gets the mail link.
        /// </summary>
        public static ExtendedRoutedUICommand MailLink
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.MailLink));
            }
        }

        /// <summary>
        /// Gets the show indexing data.
        /// </summary>
        public static ExtendedRoutedUICommand ShowIndexingData
        {
            get
            {
                // Reads the EditIndexData slot; the lookup methods name this command
                // "ShowIndexingData" and bind it to F4.
                return (ArchiveManagementCommands.EnsureCommand(CommandId.EditIndexData));
            }
        }

        /// <summary>
        /// Gets the refresh.
        /// </summary>
        public static ExtendedRoutedUICommand Refresh
        {
            get
            {
                // Refresh is value 5; its cached command carries the F5 gesture attached when it
                // was first built.
                return (ArchiveManagementCommands.EnsureCommand(CommandId.Refresh));
            }
        }

        /// <summary>
        /// Gets the delete.
        /// </summary>
        public static ExtendedRoutedUICommand Delete
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.Delete));
            }
        }

        /// <summary>
        /// Gets the show context menu.
        /// </summary>
        public static ExtendedRoutedUICommand ShowContextMenu
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.ShowContextMenu));
            }
        }

        /// <summary>
        /// Gets the show user permissions.
        /// </summary>
        public static ExtendedRoutedUICommand ShowUserPermissions
        {
            get
            {
                // Maps to EditUserPermissions, whose command GetCommandName names
                // "ShowUserPermissions" like this property rather than like the enum member.
                return (ArchiveManagementCommands.EnsureCommand(CommandId.EditUserPermissions));
            }
        }

        /// <summary>
        /// Gets the edit links.
        /// </summary>
        public static ExtendedRoutedUICommand EditLinks
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.EditArchiveEntryLinks));
            }
        }

        /// <summary>
        /// Gets the open versions dialog.
        /// </summary>
        public static ExtendedRoutedUICommand OpenVersionsDialog
        {
            get
            {
                // Maps to EditDocumentVersions; here the command name is "EditDocumentVersions",
                // which follows the enum member rather than this property's name.
                return (ArchiveManagementCommands.EnsureCommand(CommandId.EditDocumentVersions));
            }
        }

        /// <summary>
        /// Gets the restore element.
        /// </summary>
        public static ExtendedRoutedUICommand RestoreElement
        {
            get
            {
                // Maps to RestoreDeletedArchiveEntry, whose command is named
                // "RestoreDeletedElement", matching neither this property nor the enum member.
                return (ArchiveManagementCommands.EnsureCommand(CommandId.RestoreDeletedArchiveEntry));
            }
        }

        /// <summary>
        /// Gets the show document.
        /// </summary>
        public static ExtendedRoutedUICommand ShowDocument
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.ShowDocument));
            }
        }

        /// <summary>
        /// Gets the edit document reference.
        /// </summary>
        public static ExtendedRoutedUICommand EditDocumentReference
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.EditDocumentReference));
            }
        }

        /// <summary>
        /// Gets the add file system elements to arche.
        /// </summary>
        public static ExtendedRoutedUICommand AddFileSystemEntriesToArche
        {
            get
            {
                // Maps to AddFileSystemEntriesToArchive; the command name repeats this property's
                // spelling, not the enum member's.
                return (ArchiveManagementCommands.EnsureCommand(CommandId.AddFileSystemEntriesToArchive));
            }
        }

        /// <summary>
        /// Gets the save as sord element.
        /// </summary>
        public static ExtendedRoutedUICommand SaveAsSordElement
        {
            get
            {
                // Maps to SaveAsArchiveEntry, value 20, which has no key gesture.
                return (ArchiveManagementCommands.EnsureCommand(CommandId.SaveAsArchiveEntry));
            }
        }

        /// <summary>
        /// Gets the open document.
        /// </summary>
        public static ExtendedRoutedUICommand OpenDocument
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.OpenDocument));
            }
        }

        /// <summary>
        /// Gets the open mail.
        /// </summary>
        public static ExtendedRoutedUICommand OpenMailEntry
        {
            get
            {
                // OpenMailEntry gets its own command instance even though GetCommandText gives it
                // the same text as OpenDocument, so handlers can tell the two apart by instance.
                return (ArchiveManagementCommands.EnsureCommand(CommandId.OpenMailEntry));
            }
        }

        /// <summary>
        /// Gets the create new document from document template.
        /// </summary>
        public static ExtendedRoutedUICommand CreateNewDocumentFromDocumentTemplate
        {
            get
            {
                // Maps to CreateNewDocumentFromTemplate, whose command is named
                // "CreateNewDocumentFromDocumentTemplate" to match this property.
                return (ArchiveManagementCommands.EnsureCommand(CommandId.CreateNewDocumentFromTemplate));
            }
        }

        /// <summary>
        /// Gets the print document.
        /// </summary>
        public static ExtendedRoutedUICommand PrintDocument
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.PrintDocument));
            }
        }

        /// <summary>
        /// Gets the copy archive elements.
        /// </summary>
        public static ExtendedRoutedUICommand CopyArchiveElements
        {
            get
            {
                // The cached copy command carries the Ctrl+C gesture, and the paste command below
                // carries Ctrl+V.
                return (ArchiveManagementCommands.EnsureCommand(CommandId.CopyArchiveEntries));
            }
        }

        /// <summary>
        /// Gets the paste archive elements.
        /// </summary>
        public static ExtendedRoutedUICommand PasteArchiveElements
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.PasteArchiveEntries));
            }
        }

        /// <summary>
        /// Gets the show report for archive entry.
        /// </summary>
        public static ExtendedRoutedUICommand ShowReportForArchiveEntry
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.ShowReportForArchiveEntry));
            }
        }

        /// <summary>
        /// Gets the append document as new document version.
        /// </summary>
        public static ExtendedRoutedUICommand AppendDocumentAsNewDocumentVersion
        {
            get
            {
                return (ArchiveManagementCommands.EnsureCommand(CommandId.AppendDocumentAsNewDocumentVersion));
            }
        }

        /// <summary>
        /// Gets the ExecuteBusinessSolutionAction command.
        /// </summary>
        public static ICommand ExecuteBusinessSolutionAction
        {
            get
            {
                // The cached object is an ExtendedRoutedUICommand, but this property exposes it
                // only through the ICommand interface, so callers see only ICommand members unless
                // they cast.
                return (ArchiveManagementCommands.EnsureCommand(CommandId.ExecuteBusinessSolutionAction));
            }
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Maps each id to its display text from the Messages resources; an id with no case, such
        /// as ExecuteBusinessSolutionAction, falls to default and gets the empty string held in
        /// result.
        /// </summary>
        private static String GetCommandText(CommandId commandId)
        {
            // Every listed case returns directly, so result is read only in the default branch.
            String result = String.Empty;
            switch (commandId)
            {
                case CommandId.CreateNewFolder:
                    return Messages.Command_Text_CreateNewElementInArchive;
                case CommandId.CheckOut:
                    return Messages.Command_Text_CheckOutDocument;
                case CommandId.Mail:
                    return Messages.Command_Text_SendDocPerMail;
                case CommandId.MailLink:
                    return Messages.Command_Text_SendDocAsEcdLink;
                case CommandId.EditIndexData:
                    return Messages.Command_Text_ShowIndexingData;
                case CommandId.Refresh:
                    return Messages.Command_Text_RefreshView;
                case CommandId.Delete:
                    return Messages.Command_Text_DeleteElement;
                case CommandId.ShowContextMenu:
                    return Messages.Command_Text_ShowContextMenu;
                case CommandId.EditUserPermissions:
                    return Messages.Command_Text_ShowPermissionsManagementDialog;
                case CommandId.EditArchiveEntryLinks:
                    return Messages.Command_Text_EditLinks;
                case CommandId.EditDocumentVersions:
                    return Messages.Command_Text_ShowDocumentVersions;
                case CommandId.RestoreDeletedArchiveEntry:
                    return Messages.Command_Text_RestoreDeletingElement;
                case CommandId.CheckIn:
                    return Messages.Command_Text_CheckInDocument;
                case CommandId.CancelDocumentChanges:
                    // This case and the four from PrintDocument to ShowReportForArchiveEntry read
                    // Messages entries without the Command_Text_ prefix that the other cases use.
                    return Messages.CancelDocumentChanges;
                case CommandId.GoTo:
                    return Messages.Command_Text_GoTo;
                case CommandId.EditDocument:
                    return Messages.Command_Text_EditDocument;
                case CommandId.ShowDocument:
                    return Messages.Command_Text_ShowDocument;
                case CommandId.EditDocumentReference:
                    return Messages.Command_Text_EditDocumentReferences;
                case CommandId.Import:
                    return Messages.Command_Text_ImportDocument;
                case CommandId.AddFileSystemEntriesToArchive:
                    return Messages.Command_Text_AddFileSystemEntryToArchive;
                case CommandId.SaveAsArchiveEntry:
                    return Messages.Command_Text_SaveAsArchiveElement;
                // OpenDocument and OpenMailEntry share one case, so both commands show the same
                // text.
                case CommandId.OpenDocument:
                case CommandId.OpenMailEntry:
                    return Messages.Command_Text_OpenDocument;
                case CommandId.CreateNewDocumentFromTemplate:
                    return Messages.Command_Text_CreateNewDocumentFromTemplate;
                case CommandId.PrintDocument:
                    return Messages.PrintsSelectedDocument;
                case CommandId.CopyArchiveEntries:
                    return Messages.CopyOfSelectedArchiveEntries;
                case CommandId.PasteArchiveEntries:
                    return Messages.PasteOfSelectedArchiveEntriesToDestinationArchiveEntry;
                case CommandId.ShowReportForArchiveEntry:
                    return Messages.ShowsReportForSpecificArchiveEntry;
                case CommandId.AppendDocumentAsNewDocumentVersion:
                    return Messages.Command_Text_AppendDocumentAsNewDocumentVersion;
                default:
                    return result;
            }
        }

        /// <summary>
        /// Returns the fixed name given to each command; in most cases it equals the public
        /// property that requests the id, e.g. CreateNewFolder yields "AddNewFolder".
        /// </summary>
        private static String GetCommandName(CommandId idCommand)
        {
            String result = String.Empty;
            // Every enum member has a case here, so the default branch is reached only for a cast
            // value outside the defined members.
            switch (idCommand)
            {
                case CommandId.CreateNewFolder:
                    return "AddNewFolder";
                case CommandId.CheckOut:
                    return "CheckOut";
                case CommandId.Mail:
                    return "Mail";
                case CommandId.MailLink:
                    return "MailLink";
                case CommandId.EditIndexData:
                    return "ShowIndexingData";
                case CommandId.Refresh:
                    return "Refresh";
                case CommandId.Delete:
                    return "Delete";
                case CommandId.ShowContextMenu:
                    return "ShowContextMenu";
                case CommandId.EditUserPermissions:
                    return "ShowUserPermissions";
                case CommandId.EditArchiveEntryLinks:
                    return "EditLinks";
                case CommandId.EditDocumentVersions:
                    return "EditDocumentVersions";
                case CommandId.RestoreDeletedArchiveEntry:
                    return "RestoreDeletedElement";
                case CommandId.CheckIn:
                    return "CheckIn";
                case CommandId.CancelDocumentChanges:
                    return "CancelDocumentChanges";
                case CommandId.GoTo:
                    return "GoTo";
                case CommandId.EditDocument:
                    return "EditDocument";
                case CommandId.ShowDocument:
                    return "ShowDocument";
                case CommandId.EditDocumentReference:
                    return "EditDocumentReference";
                case CommandId.Import:
                    return "Import";
                case CommandId.AddFileSystemEntriesToArchive:
                    return "AddFileSystemEntriesToArche";
                case CommandId.SaveAsArchiveEntry:
                    return "SaveAsSordElement ";
                case CommandId.OpenDocument:
                    return "OpenDocument";
                case CommandId.OpenMailEntry:
                    return "OpenMailEntry";
                case CommandId.CreateNewDocumentFromTemplate:
                    return "CreateNewDocumentFromDocumentTemplate";
                case CommandId.PrintDocument:
                    return "PrintDocument";
                case CommandId.CopyArchiveEntries:
                    return "CopyArchiveEntries";
                case CommandId.PasteArchiveEntries:
                    return "PasteArchiveEntries";
                case CommandId.ShowReportForArchiveEntry:
                    return "ShowReportForArchiveEntry";
                case CommandId.AppendDocumentAsNewDocumentVersion:
                    return "AppendDocumentAsNewDocumentVersion";
                case CommandId.ExecuteBusinessSolutionAction:
                    return "ExecuteBusinessSolutionAction";
                default:
                    return result;
            }
        }

        /// <summary>
        /// Returns a new KeyGesture for the nine ids that have a shortcut and null for all others,
        /// which EnsureCommand treats as having no shortcut.
        /// </summary>
        private static KeyGesture GetCommandKeyGesture(CommandId idCommand)
        {
            KeyGesture result = null;
            switch (idCommand)
            {
                case CommandId.CreateNewFolder:
                    // Insert alone creates a folder, while Shift+Insert and Ctrl+Insert below
                    // check in and check out, so all three share one key and differ only by
                    // modifier.
                    result = new KeyGesture(Key.Insert);
                    break;
                case CommandId.Delete:
                    result = new KeyGesture(Key.Delete);
                    break;
                case CommandId.EditIndexData:
                    // Editing index data uses F4, next to Refresh on F5.
                    result = new KeyGesture(Key.F4);
                    break;
                case CommandId.Refresh:
                    result = new KeyGesture(Key.F5);
                    break;
                case CommandId.EditArchiveEntryLinks:
                    // Ctrl+L opens link editing for archive entries.
                    result = new KeyGesture(Key.L, ModifierKeys.Control);
                    break;
                case CommandId.CheckIn:
                    result = new KeyGesture(Key.Insert, ModifierKeys.Shift);
                    break;
                case CommandId.CheckOut:
                    result = new KeyGesture(Key.Insert, ModifierKeys.Control);
                    break;
                case CommandId.CopyArchiveEntries:
                    // Copying and pasting archive entries use the usual clipboard shortcuts,
                    // Ctrl+C and Ctrl+V.
                    result = new KeyGesture(Key.C, ModifierKeys.Control);
                    break;
                case CommandId.PasteArchiveEntries:
                    result = new KeyGesture(Key.V, ModifierKeys.Control);
                    break;
                default:
                    // Every id not listed above, such as Mail, GoTo or
                    // ExecuteBusinessSolutionAction, gets no shortcut.
                    result = null;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the RoutedUI command with the specified Id
        /// </summary>
        /// <param name="commandId">The Id of the command to return</param>
        /// <returns>The command identified by Id</returns>
        private static ExtendedRoutedUICommand EnsureCommand(CommandId commandId)
        {
            // Locking on the array's SyncRoot makes the null check and the store one step, so two
            // threads asking for the same id at once cannot both build a command and hand out
            // different instances.
            lock (_internalCommands.SyncRoot)
            {
                // A null slot means the command was never requested; because a filled slot is
                // never reset, the build below runs at most once per id for the life of the
                // process, and changes to the lookup methods affect only commands not yet built.
                if (_internalCommands[(int)commandId] == null)
                {
                    // The command is built from the text and name lookups with this class as the
                    // owner type; the last argument is passed as null, and any shortcut is added
                    // afterward.
                    ExtendedRoutedUICommand command = new ExtendedRoutedUICommand(GetCommandText(commandId), GetCommandName(commandId), typeof(ArchiveManagementCommands), null);

                    // For example, Refresh (value 5) gets an F5 gesture here, while Mail gets null
                    // and is left without one.
                    KeyGesture commandKeyGesture = GetCommandKeyGesture(commandId);
                    // The null check skips ids without a shortcut, and the Contains test adds the
                    // gesture only when the collection does not already hold it.
                    if (commandKeyGesture != null && !command.InputGestures.Contains(commandKeyGesture))
                    {
                        command.InputGestures.Add(commandKeyGesture);
                    }

                    // The command is stored only after its gesture is attached, so no caller can
                    // get the cached command without its shortcut.
                    _internalCommands[(int)commandId] = command;
                }

            }
            // This read happens after the lock is released; it returns the slot filled either just
            // now or by an earlier call, and that slot does not change afterward.
            return _internalCommands[(int)commandId];
        }

        #endregion
    }
}
