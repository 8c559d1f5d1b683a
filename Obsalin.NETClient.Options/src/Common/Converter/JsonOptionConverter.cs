namespace Obsalin.NETClient.Options.Common.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Newtonsoft.Json;

    using Obsalin.NETClient.Common.Extensions;

    /// <summary>
    /// Converts an option value kept as JSON into an object of type <typeparamref name="T"/> and back.
    /// An empty value gives the default of the type. Objects of derived types keep their type name.
    /// </summary>
    public class JsonOptionConverter<T> : IValueConverter
    {
        private static readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var json = value as string;
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }
            try
            {
                return JsonConvert.DeserializeObject<T>(json, _serializerSettings);
            }
            catch (JsonException ex)
            {
                this.LogError($"Converting option value into {typeof(T).Name} failed.", ex);
                return default(T);
            }
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is T ? JsonConvert.SerializeObject(value, typeof(T), _serializerSettings) : null;
        }
    }
}
