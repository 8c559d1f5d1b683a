using System.Collections.Generic;

namespace Obsalin.NETClient.Common.Extensions
{
   public static class DictionaryListExtensions
   {
      /// <summary>
      /// Adds the value to the list under the key, creating the list for a new key.
      /// </summary>
      public static void AddValueToDictionaryListValue<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
      {
         List<TValue> values;
         if (!dictionary.TryGetValue(key, out values))
         {
            values = new List<TValue>();
            dictionary[key] = values;
         }

         values.Add(value);
      }
   }
}
