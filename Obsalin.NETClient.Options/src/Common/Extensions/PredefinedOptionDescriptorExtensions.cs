using System;
using Obsalin.NETClient.Common.Interfaces.Options;

namespace Obsalin.NETClient.Options.Common.Extensions
{
    public static class PredefinedOptionDescriptorExtensions
    {
        /// <summary>
        /// Tells whether the name, title, label or description of an option contains the text (ignoring case).
        /// </summary>
        public static bool Search(this IPredefinedOptionDescriptor descriptor, string text)
        {
            if (descriptor == null || string.IsNullOrEmpty(text))
            {
                return false;
            }

            return Contains(descriptor.OptionName, text) || Contains(descriptor.OptionTitle, text)
                || Contains(descriptor.OptionLabel, text) || Contains(descriptor.OptionDescription, text);
        }

        private static bool Contains(string value, string text)
        {
            return value != null && value.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
    }
}
