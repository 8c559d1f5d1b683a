using Obsalin.NETClient.Common.IndexServerFW.Common;
using Obsalin.NETClient.Common.IndexServerFW.Utils;
using EloixClient.IndexServer;
using FindResult = EloixClient.IndexServer.FindResult;

namespace Obsalin.NETClient.Common.IndexServerFW.Workflow
{
  /// <summary>
  /// Feeds the generic find-result cache with workflow tasks. The first and next requests go to
  /// findFirstTasks and findNextTasks, and each returned UserTask is wrapped as an FWUserTask.
  /// </summary>
  public class FWFindTasksCache: FindResultCache<FWUserTask, FindTasksInfo>
  {
    protected FWWorkflowInterface ifc;

    public FWFindTasksCache(FWWorkflowInterface ifc, FindTasksInfo findInfo)
      : base(ifc.Conn.Ix, findInfo)
    {
      this.ifc = ifc;
    }

    protected override FWUserTask[] GetItemsFromResult(FindResult fr)
    {
      FWUserTask[] items = new FWUserTask[fr.tasks.Length];
      for (int i = 0; i < fr.tasks.Length; ++i)
        items[i] = ifc.ClassFactory.NewUserTask(fr.tasks[i]);
      return items;
    }

    protected override FindResult FindFirst(FindTasksInfo findInfo, int max)
    {
      return ifc.Conn.Ix.findFirstTasks(findInfo, max);
    }

    protected override FindResult FindNext(string searchId, int idx, int max)
    {
      return ifc.Conn.Ix.findNextTasks(searchId, idx, max);
    }
  }
}
