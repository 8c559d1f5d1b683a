/*
 * The workflow functions of a connection and the factory that wraps their server objects.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.Workflow
{
  public class FWWorkflowInterface
  {
    public FWWorkflowInterface(FWConnection conn)
    {
      Conn = conn;
      ClassFactory = new FWWorkflowClassFactory(this);
    }

    public FWConnection Conn { get; }

    public FWWorkflowClassFactory ClassFactory { get; }
  }
}
