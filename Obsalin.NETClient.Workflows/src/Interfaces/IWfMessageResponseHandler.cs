using Obsalin.NETClient.Workflows.Communication;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.Workflows.Interfaces
{
    /// <summary>
    /// Implement this interface to receive responses back from communication.
    /// </summary>
    public interface IWfMessageResponseHandler
    {
        /// <summary>
        /// Method to be called on resonse received.
        /// The Kind of response depends on the EventMessage.
        /// </summary>
        void OnResponseMessageReceived(object data, EventMessage msg);
    }
}
