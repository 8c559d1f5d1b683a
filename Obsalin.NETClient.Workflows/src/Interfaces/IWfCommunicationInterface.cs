namespace Obsalin.NETClient.Workflows.Interfaces
{
    /// <summary>
    /// <para>
    /// This interface for all methods needed to use Webflow inside a custom UI. This interface
    /// could be used by background code or other object instances which need to communicate with the main
    /// IWfMessageHandler.
    /// </para>
    /// </summary>
    public interface IWfCommunicationInterface
    {
        /// <summary>
        /// All messages sent from wf will be sent via javascript interface to client UI. After this
        /// happened the message will passed to this method as string parameter.
        /// </summary>
        /// <param name="message">message the JSON string which was sent by WF</param>
        void onMessageReceived(string message);
    }
}
