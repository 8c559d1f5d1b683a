using Obsalin.NETClient.Workflows.Communication;

namespace Obsalin.NETClient.Workflows.Interfaces
{
    public interface IWfMessageSender
    {
        /// <summary>
        /// <para>
        /// Used to send messages to the OBSALIN server side.
        /// </para>
        /// </summary>
        /// <param name="eventMessage">the message to be sent</param>
        /// <param name="responseHandler">the handler for the expected response</param>
        void SendMessage(EventMessage eventMessage, IWfMessageResponseHandler responseHandler);
    }
}
