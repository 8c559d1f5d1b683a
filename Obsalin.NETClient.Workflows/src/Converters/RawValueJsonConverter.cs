using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.Workflows.Converters
{
    /// <summary>
    /// Writes a string that already holds json text into the json as it is, and reads any json value back as its json text.
    /// </summary>
    public class RawValueJsonConverter : JsonConverter
    {
        public override void WriteJson( JsonWriter writer, object value, JsonSerializer serializer )
        {
            var rawJson = value as string;
            if ( String.IsNullOrEmpty( rawJson ) )
                writer.WriteNull();
            else
                writer.WriteRawValue( rawJson );
        }

        public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer )
        {
            var token = JToken.Load( reader );
            return token.Type == JTokenType.Null ? null : token.ToString( Formatting.None );
        }

        public override bool CanConvert( Type objectType )
        {
            return objectType == typeof(string);
        }
    }
}
