using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obsalin.NETClient.Workflows.Converters
{
    /// <summary>
    /// Converts a string representation to its matching enum value, and vice versa.
    /// </summary>
    /// <typeparam name="T">The type of the enumeration.</typeparam>
    public class StringToEnumJsonConverter<T> : JsonConverter where T : struct
    {
        private readonly Dictionary<string, T> _stringToEnumDictionary;
        private readonly Dictionary<T, string> _enumToStringDictionary;
        private readonly string _defaultString;
        private readonly T _defaultEnum;

        /// <summary>
        /// Constructor and sets the default strings and enums.
        /// </summary>
        /// <param name="defaultString">defaultString to be set</param>
        /// <param name="defaultEnum">defaultEnum to be set</param>
        public StringToEnumJsonConverter(string defaultString, T defaultEnum)
        {
            _defaultString = defaultString;
            _defaultEnum = defaultEnum;

            // Initialize lookup collections
            _stringToEnumDictionary = new Dictionary<string, T>();
            _enumToStringDictionary = new Dictionary<T, string>();
        }

        /// <summary>
        /// Serialized the enumeration to JSON.
        /// </summary>
        /// <param name="writer">JsonWriter to be used</param>
        /// <param name="value">Value of enum</param>
        /// <param name="serializer">JsonSerializer to de used to write JSON</param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            T enumValue = ((Nullable<T>)value) ?? _defaultEnum;
            writer.WriteValue(EnumToString(enumValue));
        }

        /// <summary>
        /// Determines whether this instance can convert the specified object type
        /// to <typeparamref name="T">the enumeration's underlying type</typeparamref>.
        /// </summary>
        /// <param name="objectType">Object type represented as string</param>
        /// <returns>
        /// True - <typeparamref name="T">the enumeration's underlying type</typeparamref>
        /// can be converted.
        /// false - <typeparamref name="T">the enumeration's underlying type</typeparamref>
        /// cannot be converted.
        /// </returns>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(T) || objectType == typeof(T?);
        }

        /// <summary>
        /// Deserializes the JSON string into valid <typeparamref name="T">enum</typeparamref> if possible.
        /// </summary>
        /// <param name="reader">JsonReader to be used to read from reader value</param>
        /// <param name="objectType">Type of the reader's Value</param>
        /// <param name="existingValue">Existing reader value</param>
        /// <param name="serializer">JsonSerializer to de used to read JSON</param>
        /// <returns>valid <typeparamref name="T">enum</typeparamref> if possible or null</returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            string value = (reader.Value as string) ?? _defaultString;
            return StringToEnum(value);
        }

        /// <summary>
        /// Converts a string representation to its matching enum if possible or a predefined default.
        /// </summary>
        /// <param name="stringValue">String representation of the enum to be validated</param>
        /// <returns>
        /// Valid enum value from the API or a custom default if the value is invalid
        /// </returns>
        public T StringToEnum(string stringValue)
        {
            T value;

            if (String.IsNullOrEmpty(stringValue) || !_stringToEnumDictionary.TryGetValue(stringValue, out value))
            {
                value = _defaultEnum;
            }

            return value;
        }

        /// <summary>
        /// Converts a valid enum to the matching string from the API or a predefined default.
        /// </summary>
        /// <param name="enumValue">Valid <typeparamref name="T">enum</typeparamref> value</param>
        /// <returns>
        /// Valid string form the API or a custom default if the enum value is invalid
        /// </returns>
        public string EnumToString(T enumValue)
        {
            string value;

            if (!_enumToStringDictionary.TryGetValue(enumValue, out value))
            {
                value = _defaultString;
            }

            return value;
        }

        /// <summary>
        /// Adds a mapping between the specified enumeration value and its JSON string representation.
        /// </summary>
        /// <param name="enumRepresentation">The enumeration value.</param>
        /// <param name="stringRepresentation">The JSON string representation.</param>
        protected void AddMapping(T enumRepresentation, string stringRepresentation)
        {
            if (_stringToEnumDictionary.ContainsKey(stringRepresentation))
            {
                throw new ArgumentException("A mapping for string value '" + stringRepresentation + "' has already been added.");
            }

            if (_enumToStringDictionary.ContainsKey(enumRepresentation))
            {
                throw new ArgumentException(String.Format("A mapping for enum value '{0}' has already been added.", enumRepresentation));
            }

            _stringToEnumDictionary[stringRepresentation] = enumRepresentation;
            _enumToStringDictionary[enumRepresentation] = stringRepresentation;
        }
    }
}
