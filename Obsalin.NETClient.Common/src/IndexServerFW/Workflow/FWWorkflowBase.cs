/*
 * Base for workflow wrappers that keeps the workflow interface and passes on its connection and
 * class factory, reading both from it on every access.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.Workflow
{
  public class FWWorkflowBase
  {
    protected FWWorkflowInterface ifc;

    public FWWorkflowBase(FWWorkflowInterface ifc)
    {
      this.ifc = ifc;
    }

    public FWConnection Conn
    {
      get { return ifc.Conn; }
    }

    public FWWorkflowClassFactory ClassFactory
    {
      get { return ifc.ClassFactory; }
    }
  }
}
