/*
 * Task that writes the GUID of an archive entry into a property of an Outlook mail after the
 * parent task archived that mail. It needs a parent task that succeeded with an FWSord result;
 * otherwise it ends as Canceled. The mail is looked up by entry id, stamped through
 * MailHelper.SetEMailProperty, saved, and released in the finally block before OnExecuted.
 */
using System;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Helpers.TasksBase;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Helpers;
using MailItem = Microsoft.Office.Interop.Outlook.MailItem;

namespace Obsalin.NETClient.Controls.Common.Tasks
{
    /// <summary>
    /// Task that marks an outlook mail as archived (once the parent task archived it), with the id of its archive entry.
    /// </summary>
    public class MarkMailAsArchivedTask : Task
    {
        /// <summary>
        /// Entry id of the mail in the Outlook session; checked in the constructor to be non-empty.
        /// </summary>
        private readonly string _mailEntryId;

        public MarkMailAsArchivedTask(string mailEntryId, IBusinessLayer businessLayer)
            : base(businessLayer)
        {
            if (string.IsNullOrEmpty(mailEntryId))
            {
                throw new ArgumentException("No entry id of the mail was given.", nameof(mailEntryId));
            }

            _mailEntryId = mailEntryId;
        }

        public override void Execute()
        {
            MailItem mail = null;
            try
            {
                OnExecuting(new TaskRoutedEventArgs(this));
                ExecutionState = ExecutionState.Running;

                // Unlike the delete task, a missing parent task also cancels, because the GUID
                // comes only from the parent's result.
                var archivedEntry = ParentTask != null && ParentTask.ExecutionState == ExecutionState.Success ? ParentTask.ExecutionResult as FWSord : null;
                if (archivedEntry == null)
                {
                    ExecutionState = ExecutionState.Canceled;
                    return;
                }

                // The cast yields null for an item that is not a MailItem, which ends the task as
                // Error in the same way as an item that was not found.
                mail = BusinessLayer.DataBase.OutlookApp.Session.GetItemFromID(_mailEntryId) as MailItem;
                if (mail == null)
                {
                    ExecutionState = ExecutionState.Error;
                    return;
                }

                MailHelper.SetEMailProperty(mail, MailHelper.PROP_OBSALIN_ARCHIVED_BASE, archivedEntry.Guid);
                // Without Save the property would exist only on the loaded item and would not be
                // stored with the mail.
                mail.Save();
                // The archive entry is passed on as the result, so a task that has this one as its
                // parent can read it the same way this task reads its own parent's result.
                ExecutionResult = archivedEntry;
                ExecutionState = ExecutionState.Success;
            }
            catch (Exception ex)
            {
                this.LogError("While marking a mail as archived an error has occured.", ex);
                Description = ex.Message;
                ExecutionState = ExecutionState.Error;
            }
            finally
            {
                // Runs on every path, so the mail is released also after a cancel or an exception,
                // before listeners are notified.
                Obsalin.NETClient.Common.Helpers.ComHelper.Release(mail);
                OnExecuted(new TaskRoutedEventArgs(this));
            }
        }
    }
}
