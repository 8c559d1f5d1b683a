/*
 * Orderings for workflow user tasks, each supplying internalCompare to the FWCompareObject base:
 * by type, priority, name, date, receiver name or description.
 */
using System;
using Obsalin.NETClient.Common.IndexServerFW.Utils;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Workflow
{
  public class FWCompareUserTaskByType : FWCompareObject<FWUserTask>
  {
    protected override int internalCompare(FWUserTask o1, FWUserTask o2)
    {
      // Ascending by type: type 2 against type 5 gives -3, so type 2 comes first.
      return o1.Type - o2.Type;
    }
  }

  public class FWCompareUserTaskByPriority : FWCompareObject<FWUserTask>
  {
    protected override int internalCompare(FWUserTask o1, FWUserTask o2)
    {
      // Operands are swapped so that higher priority sorts first: priority 5 against 1 gives -4.
      return o2.Priority - o1.Priority;
    }
  }

  public class FWCompareUserTaskByName : FWCompareObject<FWUserTask>
  {
    protected override int internalCompare(FWUserTask o1, FWUserTask o2)
    {
      // String.CompareTo is culture-sensitive; a null name in o1 throws, while a null in o2 sorts
      // first.
      return o1.Name.CompareTo(o2.Name);
    }
  }

  public class FWCompareUserTaskByDate : FWCompareObject<FWUserTask>
  {
    protected override int internalCompare(FWUserTask o1, FWUserTask o2)
    {
      return o1.Date.CompareTo(o2.Date);
    }
  }

  public class FWCompareUserTaskByReceiverName : FWCompareObject<FWUserTask>
  {
    protected override int internalCompare(FWUserTask o1, FWUserTask o2)
    {
      return o1.ReceiverName.CompareTo(o2.ReceiverName);
    }
  }

  public class FWCompareUserTaskByDesc : FWCompareObject<FWUserTask>
  {
    protected override int internalCompare(FWUserTask o1, FWUserTask o2)
    {
      return o1.Desc.CompareTo(o2.Desc);
    }
  }
}
