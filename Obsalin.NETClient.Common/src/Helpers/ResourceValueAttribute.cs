using System;

namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Names the key of the XAML resource an enum value stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ResourceValueAttribute : Attribute
    {
        public ResourceValueAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }
    }
}
