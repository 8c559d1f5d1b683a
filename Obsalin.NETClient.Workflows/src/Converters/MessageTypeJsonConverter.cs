namespace Obsalin.NETClient.Workflows.Converters
{
    /// <summary>
    /// Converts the message type of a workflow message from and to its json string.
    /// </summary>
    public class MessageTypeJsonConverter : StringToEnumJsonConverter<MessageType>
    {
        public MessageTypeJsonConverter()
            : base( null, MessageType.Unknown )
        {
            AddMapping( MessageType.Message, WfConstants.MESSAGE_TYPE_MESSAGE );
            AddMapping( MessageType.HandshakeFrameparent, WfConstants.MESSAGE_TYPE_HANDSHAKE_FRAMEPARENT );
            AddMapping( MessageType.HandshakeSuccess, WfConstants.MESSAGE_TYPE_HANDSHAKE_SUCCESS );
        }
    }
}
