using System;
using Obsalin.NETClient.Workflows.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.Workflows.Communication
{
    /// <summary>
    ///     Represents a Message for communication between obsalin applications.
    /// </summary>
    public class Message
    {
        private static readonly MessageTypeJsonConverter MessageTypeJsonConverter;

        static Message()
        {
            MessageTypeJsonConverter = new MessageTypeJsonConverter();
        }

        /// <summary>
        ///     Initialize an instance.
        /// </summary>
        public Message()
        {
        }

        /// <summary>
        ///     Initialize an instance from a given message as json text.
        /// </summary>
        /// <param name="messageAsJson">Message as json text.</param>
        public Message(string messageAsJson)
        {
            if (string.IsNullOrEmpty(messageAsJson))
            {
                throw new ArgumentException("Given message as json text is null or empty.");
            }

            JObject token = JObject.Parse(messageAsJson);

            if (token == null)
            {
                throw new InvalidOperationException("Parsing message from given json text failed. Parsing passed in json text failed.");
            }

            Type = token["type"] != null ? MessageTypeJsonConverter.StringToEnum((string)token["type"]) : MessageType.Unknown;
            ReferenceId = (string)token["referenceId"] ?? string.Empty;
            EventMessage = token["msg"] != null ? new EventMessage(token["msg"]) : null;
        }

        public Message(MessageType type, EventMessage eventMessage)
        {
            Type = type;
            ReferenceId = "DMS_DESKTOP";
            EventMessage = eventMessage;
        }

        /// <summary>
        ///     The message type.
        /// </summary>
        [JsonProperty("type")]
        [JsonConverter(typeof(MessageTypeJsonConverter))]
        public MessageType Type { get; private set; }

        /// <summary>
        ///     The reference id.
        /// </summary>
        [JsonProperty("referenceId")]
        public string ReferenceId { get; private set; }

        /// <summary>
        ///     The message.
        /// </summary>
        [JsonProperty("msg")]
        public EventMessage EventMessage { get; private set; }
    }
}
