/*
 * Task that runs after the archiving tasks and links the entry of one of them to the entries of
 * the others through the index server. It reads their states and results, so it has to execute
 * after they have finished; only tasks that succeeded with an FWSord result take part. If the
 * source entry or every target is missing it ends as Canceled without calling the server; an
 * exception ends it as Error with the exception message as Description. OnExecuted is always
 * raised from the finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Helpers.TasksBase;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Tasks;

namespace Obsalin.NETClient.Controls.Common.Tasks
{
    /// <summary>
    /// Task that links the entry archived by one task (the mail) with the entries archived by other tasks (its attachments).
    /// </summary>
    public class CreateArchiveEntryLinkTask : Task
    {
        #region private fields

        /// <summary>
        /// Required: the constructor rejects null, because its result is the source of the link.
        /// </summary>
        private readonly ITask _linkFromTask;
        /// <summary>
        /// May hold nulls or failed tasks; these are filtered out when executing.
        /// </summary>
        private readonly List<ITask> _linkToTasks;

        #endregion

        #region c'tors

        public CreateArchiveEntryLinkTask(ITask linkFromTask, List<ITask> linkToTasks, IBusinessLayer businessLayer)
            : base(businessLayer)
        {
            if (linkFromTask == null)
            {
                throw new ArgumentNullException(nameof(linkFromTask));
            }

            _linkFromTask = linkFromTask;
            _linkToTasks = linkToTasks ?? new List<ITask>();
        }

        #endregion

        #region public methods

        public override void Execute()
        {
            try
            {
                OnExecuting(new TaskRoutedEventArgs(this));
                ExecutionState = ExecutionState.Running;

                var from = _linkFromTask.ExecutionState == ExecutionState.Success ? _linkFromTask.ExecutionResult as FWSord : null;
                // For example, three attachment tasks of which one failed give two targets, and
                // the failed one is left out of the link.
                var to = _linkToTasks.Where(t => t != null && t.ExecutionState == ExecutionState.Success).Select(t => t.ExecutionResult as FWSord).Where(s => s != null).ToList();
                // Canceled rather than Error, so a failed archiving step does not also count as a
                // failed link.
                if (from == null || to.Count == 0)
                {
                    Description = "The entries to link were not archived.";
                    ExecutionState = ExecutionState.Canceled;
                    return;
                }

                ((IXServicePortIFAuth)BusinessLayer.DataBase.IXConnection.Ix).linkSords(from.Id.ToString(), to.Select(s => s.Id.ToString()).ToArray(), new LinkSordZ());
                // The result is the source entry, not the targets.
                ExecutionResult = from;
                ExecutionState = ExecutionState.Success;
            }
            catch (Exception ex)
            {
                this.LogError("While linking archived entries an error has occured.", ex);
                Description = ex.Message;
                ExecutionState = ExecutionState.Error;
            }
            finally
            {
                OnExecuted(new TaskRoutedEventArgs(this));
            }
        }

        #endregion
    }
}
