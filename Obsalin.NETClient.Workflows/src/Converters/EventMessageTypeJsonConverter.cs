namespace Obsalin.NETClient.Workflows.Converters
{
    /// <summary>
    /// Converts the type of an event message from and to its json string.
    /// </summary>
    public class EventMessageTypeJsonConverter : StringToEnumJsonConverter<EventMessageType>
    {
        public EventMessageTypeJsonConverter()
            : base( null, EventMessageType.Unknown )
        {
            AddMapping( EventMessageType.Message, WfConstants.EVENT_MESSAGE_TYPE_MESSAGE );
            AddMapping( EventMessageType.CustomMessage, WfConstants.EVENT_MESSAGE_TYPE_CUSTOM_MESSAGE );
            AddMapping( EventMessageType.Response, WfConstants.EVENT_MESSAGE_TYPE_RESPONSE );
        }
    }
}
