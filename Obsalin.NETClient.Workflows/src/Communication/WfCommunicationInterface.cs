/*
 * Takes JSON message strings through a COM-visible entry point, parses them into Message objects
 * and checks a handshake flag kept on the shared handler. A HandshakeSuccess message sets that
 * flag. Any other message is ignored until the flag is set, and after that its inner event message
 * goes to the handler on a thread-pool thread. Parse and handler errors are logged, not thrown
 * back to the caller.
 */
using System.Runtime.InteropServices;
using System.Threading;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Workflows.Interfaces;

namespace Obsalin.NETClient.Workflows.Communication
{
    /// <summary>
    ///     Provides communication interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("1DF867DF-E102-4E00-A41C-AC1BCA838157")]
    public class WfCommunicationInterface : IWfCommunicationInterface
    {
        private readonly WfCommunicationHandler _wfCommunicationHandler;

        /// <summary>
        ///     Initializes an instance. Sets the communication handler.
        /// </summary>
        /// <param name="wfCommunicationHandler"></param>
        public WfCommunicationInterface(WfCommunicationHandler wfCommunicationHandler)
        {
            _wfCommunicationHandler = wfCommunicationHandler;
        }

        /// <inheritdoc />
        public void onMessageReceived(string message)
        {
            this.LogDebug($"Received a message from obsalin wf: { message }.");
            HandleMessage(message);
        }

        /// <summary>
        ///     Handles received message from obsalin apps.
        /// </summary>
        /// <param name="messageString">The received message as string.</param>
        private void HandleMessage(string messageString)
        {
            // Message's constructor throws on null or empty text, so such input returns here
            // first.
            if (string.IsNullOrEmpty(messageString)) return;

            Message message = null;
            try
            {
                message = new Message(messageString);
            }
            catch (System.Exception e)
            {
                // Malformed JSON leaves message null, so the check below ends handling.
                this.LogError("An error occured while deserializing received message.", e);
            }
            if (message == null) return;

            if (message.Type == MessageType.HandshakeSuccess)
            {
                _wfCommunicationHandler.IsHandshakeSuccessful = true;
            }
            else if (_wfCommunicationHandler.IsHandshakeSuccessful)
            {
                // The caller returns without waiting, so several messages can be handled at once
                // and out of order.
                ThreadPool.QueueUserWorkItem(a =>
                {
                    try
                    {
                        // EventMessage is null when the JSON had no "msg" field.
                        _wfCommunicationHandler.OnMessageReceived(message.EventMessage);
                    }
                    catch (System.Exception e)
                    {
                        this.LogError("An error occured while handling received message.", e);
                    }
                });
            }
        }
    }
}
