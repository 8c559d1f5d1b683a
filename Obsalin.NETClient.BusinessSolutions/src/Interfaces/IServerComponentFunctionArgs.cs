/*
 * Gives the localized action name and the callback that receives the execution result.
 */
namespace Obsalin.NETClient.BusinessSolutions.Interfaces
{
  public interface IServerComponentFunctionArgs
  {
    string LocalizedActionName { get; }

    ActionResultCallback Callback { get; }
  }
}
