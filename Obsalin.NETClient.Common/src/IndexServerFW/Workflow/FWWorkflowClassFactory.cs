/*
 * Creates FWUserTask wrappers for server tasks; NewUserTask is virtual so that a subclass can
 * return its own task type.
 */
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Workflow
{
  public class FWWorkflowClassFactory
  {
    private FWWorkflowInterface ifc;

    public FWWorkflowClassFactory(FWWorkflowInterface ifc)
    {
      this.ifc = ifc;
    }

    public virtual FWUserTask NewUserTask(UserTask ut)
    {
      return new FWUserTask(ifc, ut);
    }
  }
}
