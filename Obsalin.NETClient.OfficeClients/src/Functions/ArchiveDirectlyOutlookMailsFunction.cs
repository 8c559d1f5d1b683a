using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Tasks;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Controls.Common.Converter;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.StaticData;
using Exception = System.Exception;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.OfficeClients.Functions
{
    /// <summary>
    /// Files the mails selected in Outlook (or the mail open in its window) into the folder selected in the archive tree.
    /// </summary>
    public class ArchiveDirectlyOutlookMailsFunction : OfficeClientFunction
    {
        public static readonly Guid FUNCTION_GUID = new Guid("B5A662E1-D4ED-4F73-912B-77744238AB02");

        public ArchiveDirectlyOutlookMailsFunction()
        {
            ObsalinFunction = FunctionsHelper.ArchiveDirectlyOutlookMails;
            Name = Messages.ArchiveMail;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
        }

        protected virtual bool IsFolderSelectedInTree => true;

        protected override bool InternalCanExecute(object args)
        {
            var dataProvider = GetFunctionExecutionDataProvider(args);
            return IsConnected(dataProvider) && GetSelectedMails(dataProvider).Length > 0 && (!IsFolderSelectedInTree || GetSelectedFolder(dataProvider) != null);
        }

        protected override void InternalExecute(object args)
        {
            var dataProvider = GetFunctionExecutionDataProvider(args);
            try
            {
                var businessLayer = dataProvider.BusinessLayer;
                FWSord folder = IsFolderSelectedInTree ? GetSelectedFolder(dataProvider) : SelectArchiveFolder(businessLayer);
                if (folder == null)
                {
                    OnExecuted(new FunctionEventArgs(this, false));
                    return;
                }

                // As for mails dropped onto the archive: the mails are marked as archived, deleted after archiving as the
                // Outlook page's option says, and filed in the mode of its mail archiving option.
                var actions = ActionsOnArchivedMail.MarkMailAsArchived;
                if (businessLayer.OptionsServices.OptionValue.GetValue(ObsalinOptions.DeleteEMailAfterArchivingInOutlook, false) as bool? ?? false)
                {
                    actions |= ActionsOnArchivedMail.DeleteAfterArchiving;
                }

                var mails = GetSelectedMails(dataProvider).Select(m => new DataToProcessByTaskMetaData { Properties = { [PropertyKeys.MAIL_ENTRY_ID] = m.EntryID } }).ToList();
                var tasks = (IEnumerable<ITask>)new MailDataToTasksConverter(businessLayer, folder.Id, actions).Convert(mails, null, null, CultureInfo.CurrentCulture);
                OnExecuted(new FunctionEventArgs(this, RunTasks(businessLayer, tasks)));
            }
            catch (Exception ex)
            {
                OnFailed(ex);
            }
        }

        /// <summary>
        /// The mail open in the active mail window, else the mails selected in the active explorer.
        /// </summary>
        private static MailItem[] GetSelectedMails(IFunctionExecutionDataProvider dataProvider)
        {
            object window = dataProvider?.DataBaseLayer?.OutlookApp?.ActiveWindow();
            var inspector = window as Inspector;
            if (inspector != null)
            {
                return inspector.CurrentItem is MailItem mail ? new[] { mail } : new MailItem[0];
            }

            var selection = (window as Explorer)?.Selection;
            return selection != null ? selection.OfType<MailItem>().ToArray() : new MailItem[0];
        }
    }

    /// <summary>
    /// Files the mails selected in Outlook into the archive folder the user chooses.
    /// </summary>
    public class SaveAsOutlookItemsInArchiveFunction : ArchiveDirectlyOutlookMailsFunction
    {
        public static readonly new Guid FUNCTION_GUID = new Guid("778CBBB1-B998-401B-B885-4180CCBFD072");

        public SaveAsOutlookItemsInArchiveFunction()
        {
            ObsalinFunction = FunctionsHelper.SaveAsOutlookItemsInArchive;
            Name = Messages.OfficeSaveAs;
            GUID = FUNCTION_GUID;
            ToolTip = Messages.ToolTip_SaveAsInOBSALIN;
        }

        protected override bool IsFolderSelectedInTree => false;
    }
}
