/*
 * One entry of a user's task list: either an active workflow node or a reminder. The properties
 * read whichever of the two the server delivered.
 */
using System;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Workflow
{
  public class FWUserTask : FWWorkflowBase
  {
    protected UserTask coreVal;

    public FWUserTask(FWWorkflowInterface ifc, UserTask userTask)
      : base(ifc)
    {
      coreVal = userTask;
    }

    public UserTask Core
    {
      get { return coreVal; }
    }

    public FWUserTaskType Type
    {
      get { return coreVal.wfNode != null ? FWUserTaskType.Workflow : FWUserTaskType.Reminder; }
    }

    public int Priority
    {
      get { return coreVal.wfNode != null ? coreVal.wfNode.prio : coreVal.reminder.prio; }
    }

    public string Name
    {
      get { return coreVal.wfNode != null ? coreVal.wfNode.nodeName : coreVal.reminder.name; }
    }

    /// <summary>
    /// When the node was entered, or when the reminder is due; DateTime.MinValue if unknown.
    /// </summary>
    public DateTime Date
    {
      get { return Conn.IsoToDate(coreVal.wfNode != null ? coreVal.wfNode.enterDateIso : coreVal.reminder.dueDateIso) ?? DateTime.MinValue; }
    }

    public string ReceiverName
    {
      get { return coreVal.wfNode != null ? coreVal.wfNode.userName : coreVal.reminder.receiverName; }
    }

    public string Desc
    {
      get { return coreVal.wfNode != null ? coreVal.wfNode.comment : coreVal.reminder.desc; }
    }
  }
}
