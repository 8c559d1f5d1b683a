using System;
using System.Text;
using Obsalin.NETClient.Workflows.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.Workflows.Communication
{
    /// <summary>
    ///     Represents an EventMessage.
    /// </summary>
    public class EventMessage
    {
        private static readonly EventMessageTypeJsonConverter EventMessageTypeJsonConverter;

        static EventMessage()
        {
            EventMessageTypeJsonConverter = new EventMessageTypeJsonConverter();
        }

        /// <summary>
        ///     Initialize an instance.
        /// </summary>
        public EventMessage()
        {
        }

        /// <summary>
        ///     Initialize an instance from a given token.
        /// </summary>
        /// <param name="token">token</param>
        public EventMessage(JToken token)
        {
            if (token == null) return;
            Type = EventMessageTypeJsonConverter.StringToEnum((string) token["type"]);
            Name = (string) token["name"] ?? string.Empty;
            MetaData = token["meta"] != null ? new EventMessageMetaData(token["meta"]) : null;
            Data = token["data"];
        }

        /// <summary>
        ///     Type of an event.
        /// </summary>
        [JsonProperty("type")]
        [JsonConverter(typeof(EventMessageTypeJsonConverter))]
        public EventMessageType Type { get; set; }

        /// <summary>
        ///     Name of an event.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        ///     Meta data of an event.
        /// </summary>
        [JsonProperty("meta")]
        public EventMessageMetaData MetaData { get; set; }

        /// <summary>
        ///     Data of an event.
        /// </summary>
        [JsonProperty("data")]
        public JToken Data { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder("EventMessage{");
            stringBuilder.Append("type=").Append(Type).Append(", name=").Append(Name);

            if (MetaData != null) stringBuilder.Append(", meta=").Append(MetaData);
            if (Data != null) stringBuilder.Append(", data=").Append(Data);

            stringBuilder.Append("}");

            return stringBuilder.ToString();
        }
    }

    /// <summary>
    ///     Represents an EventMessageMetaData.
    /// </summary>
    public class EventMessageMetaData
    {
        /// <summary>
        ///     Initialize an instance.
        /// </summary>
        public EventMessageMetaData()
        {
        }

        /// <summary>
        ///     Initialize an instance from a given token.
        /// </summary>
        /// <param name="token">token</param>
        public EventMessageMetaData(JToken token)
        {
            if (token == null) return;
            ApplicationInfo = token["appInfo"] != null ? new ApplicationInfo(token["appInfo"]) : null;
            RequestId = (int?) token["requestId"] ?? -1;
        }

        /// <summary>
        ///     Application information of the event message meta data.
        /// </summary>
        [JsonProperty("appInfo")]
        public ApplicationInfo ApplicationInfo { get; set; }

        /// <summary>
        ///     RequestId of the event message meta data.
        /// </summary>
        [JsonProperty("requestId", Required = Required.AllowNull)]
        public int RequestId { get; set; }
    }
}
