/*
 * Task that deletes an Outlook item, found by its entry id, after its parent task has archived it.
 * With a parent task that did not succeed it ends as Canceled without touching Outlook; without a
 * parent task it deletes at once. The item is a dynamic COM object and is released in the finally
 * block before OnExecuted is raised.
 */
using System;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Helpers.TasksBase;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.Common.Tasks
{
    /// <summary>
    /// Task that deletes an outlook item once the parent task archived it.
    /// </summary>
    public class DeleteMailInOutlookTask : Task
    {
        private readonly string _mailEntryId;

        public DeleteMailInOutlookTask(string mailEntryId, IBusinessLayer businessLayer)
            : base(businessLayer)
        {
            // Rejected early because the id is the only way to find the item in the Outlook
            // session.
            if (string.IsNullOrEmpty(mailEntryId))
            {
                throw new ArgumentException("No entry id of the mail was given.", nameof(mailEntryId));
            }

            _mailEntryId = mailEntryId;
        }

        public override void Execute()
        {
            dynamic item = null;
            try
            {
                OnExecuting(new TaskRoutedEventArgs(this));
                ExecutionState = ExecutionState.Running;

                // Only a parent that exists and did not succeed stops the deletion; a task without
                // a parent deletes unconditionally.
                if (ParentTask != null && ParentTask.ExecutionState != ExecutionState.Success)
                {
                    ExecutionState = ExecutionState.Canceled;
                    return;
                }

                item = BusinessLayer.DataBase.OutlookApp.Session.GetItemFromID(_mailEntryId);
                // An item that cannot be found ends as Error without a Description.
                if (item == null)
                {
                    ExecutionState = ExecutionState.Error;
                    return;
                }

                item.Delete();
                ExecutionState = ExecutionState.Success;
            }
            catch (Exception ex)
            {
                this.LogError("While deleting an archived mail in outlook an error has occured.", ex);
                Description = ex.Message;
                ExecutionState = ExecutionState.Error;
            }
            finally
            {
                // Runs on every path, including early returns and exceptions, so a fetched COM
                // item is always released before listeners are notified.
                Obsalin.NETClient.Common.Helpers.ComHelper.Release((object)item);
                OnExecuted(new TaskRoutedEventArgs(this));
            }
        }
    }
}
