using System;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.Workflows.Extensions
{
    /// <summary>
    /// Liest Werte aus Json Token; fehlt der Token, ist er null oder laesst er sich nicht umwandeln, kommt der Standardwert zurueck.
    /// </summary>
    public static class JTokenExtensions
    {
        /// <summary>
        /// True, if the token is missing or holds a json null.
        /// </summary>
        public static bool IsNull( this JToken token )
        {
            return token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined;
        }

        public static string TryGetStringValue( this JToken token, string defaultValue = null )
        {
            return TryGetValue( token, defaultValue );
        }

        public static int TryGetIntValue( this JToken token, int defaultValue = 0 )
        {
            return TryGetValue( token, defaultValue );
        }

        public static bool TryGetBoolValue( this JToken token, bool defaultValue = false )
        {
            return TryGetValue( token, defaultValue );
        }

        private static T TryGetValue<T>( JToken token, T defaultValue )
        {
            if ( token.IsNull() )
                return defaultValue;

            try
            {
                return token.ToObject<T>();
            }
            catch ( Exception )
            {
                return defaultValue;
            }
        }
    }
}
