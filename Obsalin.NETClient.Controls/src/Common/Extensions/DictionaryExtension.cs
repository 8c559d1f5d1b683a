using System.Collections.Generic;

namespace Obsalin.NETClient.Controls.Common.Extensions
{
    public static class DictionaryExtension
    {
        /// <summary>
        /// Adds all entries of the given dictionary. A key that exists already keeps its value unless overwriteExisting is set.
        /// </summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IDictionary<TKey, TValue> entriesToAdd, bool overwriteExisting)
        {
            if (dictionary == null || entriesToAdd == null)
            {
                return;
            }

            foreach (var entry in entriesToAdd)
            {
                if (!dictionary.ContainsKey(entry.Key))
                {
                    dictionary.Add(entry.Key, entry.Value);
                }
                else if (overwriteExisting)
                {
                    dictionary[entry.Key] = entry.Value;
                }
            }
        }

        public static bool IsNullOrEmpty<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            return dictionary == null || dictionary.Count == 0;
        }
    }
}
