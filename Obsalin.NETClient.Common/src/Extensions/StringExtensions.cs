using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Obsalin.NETClient.Common.Extensions
{
   /// <summary>
   /// This class provides helper methods for strings.
   /// </summary>
   public static class StringExtensions
   {
      public const string ELLIPSIS_STRING = "...";

      /// <summary>
      /// Documentation from the online help
      /// 
      /// string.Remove Method (Int32)
      /// C#
      /// public string Remove(
      ///     int startIndex
      /// )
      /// 
      /// Parameters
      /// startIndex
      /// Type: System.Int32
      /// The zero-based position to begin deleting characters.
      /// 
      /// Return Value
      /// Type: System.String
      /// A new string that is equivalent to this instance, except the substring begins at a specified character position in the current string and continues to the end of the string.
      /// 
      /// Exceptions
      /// ArgumentOutOfRangeException
      /// startIndex is less than zero or greater than the length of this instance.
      /// 
      /// 
      /// 
      /// string.Remove Method (Int32, Int32)
      /// C#
      /// public string Remove(
      ///     int startIndex,
      ///     int count
      /// )
      /// 
      /// Parameters
      /// startIndex
      /// Type: System.Int32
      /// The zero-based position to begin deleting characters.
      /// 
      /// count
      /// Type: System.Int32
      /// The number of characters to delete.
      /// 
      /// Return Value
      /// Type: System.String
      /// A new string that is equivalent to this instance except for the removed characters.
      /// 
      /// Exceptions
      /// ArgumentNullException
      /// A new string that is equivalent to this instance except that count characters starting from position startIndex are deleted.
      /// 
      /// ArgumentOutOfRangeException
      /// count or startIndex is less than zero.
      /// 
      /// -or-
      /// 
      /// startIndex + count is greater than the length of this instance.
      /// </summary>
      public static string RemoveAtStart(this string originalString, string stringToRemove)
      {
         if (string.IsNullOrEmpty(originalString) || string.IsNullOrEmpty(stringToRemove) || !originalString.StartsWith(stringToRemove))
         {
            return originalString;
         }

         return originalString.Substring(stringToRemove.Length, originalString.Length - stringToRemove.Length);
      }

      /// <summary>
      /// Documentation from the online help
      /// 
      /// string.Remove Method (Int32)
      /// C#
      /// public string Remove(
      ///     int startIndex
      /// )
      /// 
      /// Parameters
      /// startIndex
      /// Type: System.Int32
      /// The zero-based position to begin deleting characters.
      /// 
      /// Return Value
      /// Type: System.String
      /// A new string that is equivalent to this instance, except the substring begins at a specified character position in the current string and continues to the end of the string.
      /// 
      /// Exceptions
      /// ArgumentOutOfRangeException
      /// startIndex is less than zero or greater than the length of this instance.
      /// 
      /// 
      /// 
      /// string.Remove Method (Int32, Int32)
      /// C#
      /// public string Remove(
      ///     int startIndex,
      ///     int count
      /// )
      /// 
      /// Parameters
      /// startIndex
      /// Type: System.Int32
      /// The zero-based position to begin deleting characters.
      /// 
      /// count
      /// Type: System.Int32
      /// The number of characters to delete.
      /// 
      /// Return Value
      /// Type: System.String
      /// A new string that is equivalent to this instance except for the removed characters.
      /// 
      /// Exceptions
      /// ArgumentNullException
      /// A new string that is equivalent to this instance except that count characters starting from position startIndex are deleted.
      /// 
      /// ArgumentOutOfRangeException
      /// count or startIndex is less than zero.
      /// 
      /// -or-
      /// 
      /// startIndex + count is greater than the length of this instance.
      /// </summary>
      public static string RemoveAtEnd(this string originalString, string stringToRemove)
      {
         if (string.IsNullOrEmpty(originalString) || string.IsNullOrEmpty(stringToRemove) || !originalString.EndsWith(stringToRemove))
         {
            return originalString;
         }

         return originalString.Substring(0, originalString.Length - stringToRemove.Length);
      }

      /// <summary>
      /// Documentation from the online help
      /// 
      /// string.Insert Method
      /// Assembly: mscorlib (in mscorlib.dll)
      /// 
      /// Syntax
      /// 
      /// C#
      /// public string Insert(
      ///     int startIndex,
      ///     string value
      /// )
      /// Parameters
      /// 
      /// startIndex
      /// Type: System.Int32
      /// The zero-based index position of the insertion.
      /// value
      /// Type: System.String
      /// The string to insert.
      /// Return Value
      /// Type: System.String
      /// A new string that is equivalent to this string, but with value inserted at position startIndex.
      /// 
      /// Exceptions
      /// ArgumentNullException
      /// value is null.
      /// 
      /// ArgumentOutOfRangeException
      /// startIndex is less than zero or greater than the length of this instance.
      /// </summary>
      public static string ReplaceLast(this string originalString, string stringToBeReplaced, string stringToReplace)
      {
         if (string.IsNullOrEmpty(originalString) || string.IsNullOrEmpty(stringToBeReplaced) || !originalString.Contains(stringToBeReplaced) || (stringToReplace == null))
         {
            return originalString;
         }

         var lastIndexOfSearchString = originalString.LastIndexOf(stringToBeReplaced, StringComparison.InvariantCultureIgnoreCase);
         return originalString.Substring(0, lastIndexOfSearchString) +
                stringToReplace +
                originalString.Substring(lastIndexOfSearchString + stringToBeReplaced.Length);
      }

      /// <summary>
      /// This function splits a string based on the specified substring, not characters.
      /// </summary>
      /// <param name="stringToSplit">The string to split</param>
      /// <param name="splitString">The string to split on</param>
      public static string[] Split(this string stringToSplit, string splitString, StringSplitOptions stringSplitOptions = StringSplitOptions.None)
      {
         if (string.IsNullOrEmpty(stringToSplit) || string.IsNullOrEmpty(splitString))
         {
            return new string[] { stringToSplit };
         }

         List<string> list = new List<string>();

         int splitStringLength = splitString.Length;
         int subStringStartIndex = 0;
         while (subStringStartIndex < stringToSplit.Length)
         {
            var splitIndex = stringToSplit.IndexOf(splitString, subStringStartIndex, StringComparison.InvariantCultureIgnoreCase);
            if (splitIndex < 0)
            {
               break;
            }

            list.Add(stringToSplit.Substring(subStringStartIndex, splitIndex - subStringStartIndex));
            subStringStartIndex = splitIndex + splitStringLength;
         }

         if (subStringStartIndex < stringToSplit.Length)
         {
            list.Add(stringToSplit.Substring(subStringStartIndex));
         }

         if (stringSplitOptions == StringSplitOptions.RemoveEmptyEntries)
         {
            for (int i = list.Count - 1; i >= 0; i--)
            {
               if (string.IsNullOrEmpty(list[i]))
               {
                  list.RemoveAt(i);
               }
            }
         }

         return list.ToArray();
      }

      public static string Shorten(this string stringToShorten, int numberOfMaxCharacters, bool areEllipsisAdded = true)
      {
         if (numberOfMaxCharacters < 0) { numberOfMaxCharacters = 0; }

         string shortenedString;
         if (!string.IsNullOrEmpty(stringToShorten) && (areEllipsisAdded == false) && (stringToShorten.Length > numberOfMaxCharacters))
         {
            shortenedString = stringToShorten.Substring(0, numberOfMaxCharacters);
         }
         else if (!string.IsNullOrEmpty(stringToShorten) && areEllipsisAdded && stringToShorten.Length > numberOfMaxCharacters)
         {
            if (numberOfMaxCharacters < 3)
            {
               shortenedString = ELLIPSIS_STRING;
            }
            else
            {
               shortenedString = stringToShorten.Substring(0, numberOfMaxCharacters - 3) + ELLIPSIS_STRING;
            }
         }
         else
         {
            shortenedString = stringToShorten;
         }

         return shortenedString;
      }

      public static int CompareStrings(this string originalString, string stringToCompare)
      {
         bool originalStringIsNotNullOrEmpty = !string.IsNullOrEmpty(originalString);
         bool stringToCompareIsNotNullOrEmpty = !string.IsNullOrEmpty(stringToCompare);

         if (originalStringIsNotNullOrEmpty && stringToCompareIsNotNullOrEmpty)
         {
            return string.Compare(originalString, stringToCompare, StringComparison.CurrentCultureIgnoreCase);
         }

         if (originalStringIsNotNullOrEmpty && !stringToCompareIsNotNullOrEmpty)
         {
            return -1;
         }

         if (!originalStringIsNotNullOrEmpty && stringToCompareIsNotNullOrEmpty)
         {
            return 1;
         }

         return 0;
      }

      public static string UppercaseFirstCharacter(this string stringToUppercaseFirst)
      {
         if (string.IsNullOrEmpty(stringToUppercaseFirst))
         {
            return string.Empty;
         }

         return char.ToUpper(stringToUppercaseFirst[0]) + stringToUppercaseFirst.Substring(1);
      }

      public static bool Contains(this string originalString, string stringToCheck, StringComparison stringComparison)
      {
         if (stringToCheck == null)
         {
            throw new ArgumentNullException("stringToCheck");
         }

         return string.IsNullOrEmpty(stringToCheck) || (originalString.IndexOf(stringToCheck, stringComparison) != -1);
      }

      /// <summary>
      /// This function replaces many strings with other strings in one go (e.g., replacing vowels by *).
      /// </summary>
      /// <param name="self">The extended string</param>
      /// <param name="oldStrings">Array of strings to replace</param>
      /// <param name="newStrings">Array of strings to use as replacements</param>
      /// <returns>Returns the modified string</returns>
      public static string ReplaceMany(this string self, string[] oldStrings, string[] newStrings) => ReplaceMany(self, oldStrings, newStrings, StringComparison.CurrentCulture);

      /// <summary>
      /// This function replaces many strings with other strings in one go, using the given comparison.
      /// </summary>
      /// <param name="self">The extended string</param>
      /// <param name="oldStrings">Array of strings to replace</param>
      /// <param name="newStrings">Array of strings to use as replacements</param>
      /// <param name="comparison">One of the enumeration values that specifies how the strings will be compared.</param>
      /// <returns>Returns the modified string</returns>
      public static string ReplaceMany(this string self, string[] oldStrings, string[] newStrings, StringComparison comparison)
      {
         if (self == null)
         {
            throw new ArgumentNullException("self");
         }
         if (oldStrings == null)
         {
            throw new ArgumentNullException("replace");
         }
         if (newStrings == null)
         {
            throw new ArgumentNullException("replacement");
         }
         if (oldStrings.Length != newStrings.Length)
         {
            throw new ArgumentException("Length of replace and replacement must be equal.");
         }

         var compareInfoOfComparison = GetCompareInfoOptions(comparison, out var options);
         if ((options & (CompareOptions.IgnoreCase | CompareOptions.OrdinalIgnoreCase)) == CompareOptions.None)
         {
            var firstCharsOfOldStrings = new char[oldStrings.Length];
            for (int j = 0; j < oldStrings.Length; j++)
            {
               var stringItem = oldStrings[j];
               if (string.IsNullOrEmpty(stringItem))
               {
                  throw new ArgumentException("oldStrings may not contain a null or empty string.");
               }

               firstCharsOfOldStrings[j] = stringItem[0];
            }

            int startIndex = 0;
            int foundIndex = self.IndexOfAny(firstCharsOfOldStrings);
            var sb = new StringBuilder();
            while (foundIndex >= 0 && foundIndex < self.Length)
            {
               sb.Append(self, startIndex, foundIndex - startIndex);
               bool oldStringFound = false;
               for (int i = 0; i < oldStrings.Length; i++)
               {
                  if (InternalMatches(self, oldStrings[i], foundIndex, compareInfoOfComparison, options))
                  {
                     sb.Append(newStrings[i]);
                     foundIndex += oldStrings[i].Length;
                     oldStringFound = true;
                     break;
                  }
               }
               if (!oldStringFound)
               {
                  sb.Append(self[foundIndex]);
                  foundIndex++;
               }

               startIndex = foundIndex;
               foundIndex = self.IndexOfAny(firstCharsOfOldStrings, foundIndex);
            }

            sb.Append(self, startIndex, self.Length - startIndex);

            return sb.ToString();
         }

         foreach (var stringItem in oldStrings)
         {
            if (string.IsNullOrEmpty(stringItem))
            {
               throw new ArgumentException("oldStrings may not contain a null or empty string.");
            }
         }

         var builder = new StringBuilder(self.Length);
         for (int charIndex = 0; charIndex < self.Length; charIndex++)
         {
            bool oldStringFound = false;
            for (int i = 0; i < oldStrings.Length; i++)
            {
               if (InternalMatches(self, oldStrings[i], charIndex, compareInfoOfComparison, options))
               {
                  builder.Append(newStrings[i]);
                  charIndex += oldStrings[i].Length - 1;
                  oldStringFound = true;
                  break;
               }
            }
            if (!oldStringFound)
            {
               builder.Append(self[charIndex]);
            }
         }

         return builder.ToString();
      }

      /// <summary>
      /// Determines whether the two strings match.
      /// </summary>
      /// <param name="self">The extended string.</param>
      /// <param name="other">The string to use in the equality test.</param>
      /// <param name="offset">The offset from the first element of the original string.</param>
      /// <param name="comparison">One of the enumeration values that specifies how the strings will be compared.</param>
      /// <returns>True if the two strings match; otherwise, false.</returns>
      /// <exception cref="ArgumentNullException">original is null.</exception>
      /// <exception cref="ArgumentOutOfRangeException">offset is less than 0.</exception>
      public static bool Matches(this string self, string other, int offset, StringComparison comparison)
      {
         if (self == null)
         {
            throw new ArgumentNullException();
         }

         if (offset < 0)
         {
            throw new ArgumentOutOfRangeException("offset", "offset must be greater or equal to 0.");
         }

         if (self.Length <= offset)
         {
            return false;
         }

         var compareInfo = GetCompareInfoOptions(comparison, out var options);

         return InternalMatches(self, other, offset, compareInfo, options);
      }

      /// <summary>
      /// Checks whether the path exists as a file, and returns false if not!
      /// </summary>
      /// <param name="path">A valid file path.</param>
      /// <returns>True if the file exists; false if not.</returns>
      public static bool ExistsAsFile(this string path)
      {
         bool existsAndIsFile = false;
         try
         {
            existsAndIsFile = File.Exists(path);
         }
         catch { }
         return existsAndIsFile;
      }

      /// <summary>
      /// Checks whether the path is a valid http or https Uri.
      /// </summary>
      /// <param name="path">The path to check</param>
      /// <returns>True if this is a valid Uri</returns>
      public static bool IsValidHttpOrHttpsUri(this string path)
      {
         var uri = path;
         Uri.TryCreate(uri, UriKind.Absolute, out var result);
         return result != null && (result.Scheme == Uri.UriSchemeHttp || result.Scheme == Uri.UriSchemeHttps);
      }

      /// <summary>
      /// Measures the resulting size of a string with a given text block.
      /// </summary>
      /// <param name="stringToMeasure">String to measure</param>
      /// <param name="textBlock">Text block on which the string will be rendered</param>
      /// <returns>The resulting size of the string</returns>
      public static Size MeasureString(this string stringToMeasure, TextBlock textBlock)
      {
         var formattedText = new FormattedText(stringToMeasure,
                                               System.Globalization.CultureInfo.CurrentUICulture,
                                               textBlock.FlowDirection,
                                               new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch),
                                               textBlock.FontSize,
                                               textBlock.Foreground);
         return new Size(formattedText.Width, formattedText.Height);
      }

      /// <summary>
      /// Concatenates strings.
      /// </summary>
      public static string ConcatenateStrings(this IEnumerable<string> stringsToConcatenate, string delimiter)
      {
         if (stringsToConcatenate == null)
         {
            return string.Empty;
         }

         StringBuilder sb = new StringBuilder();
         int validStrings = 0;
         foreach (var stringToConcatenate in stringsToConcatenate)
         {
            if (!string.IsNullOrEmpty(stringToConcatenate))
            {
               sb.Append(validStrings++ == 0 ? stringToConcatenate : delimiter + stringToConcatenate);
            }
         }

         return sb.ToString();
      }

      /// <summary>
      /// Converts ANSI encoded strings to UTF-8
      /// </summary>
      /// <returns>UTF-8 encoded string</returns>
      public static string ToUtf8(this string stringToConvert)
      {
         if (string.IsNullOrEmpty(stringToConvert)) { return string.Empty; }

         byte[] bytevar = Encoding.Default.GetBytes(stringToConvert);
         return Encoding.UTF8.GetString(bytevar);
      }

      public static string SplitAndRejoin(this string text, char splitter, string joiner)
      {
         return SplitAndRejoin(text, splitter, joiner, null);
      }

      public static string SplitAndRejoin(this string text, char splitter, string joiner, Func<string, string> itemFunc)
      {
         var separatedEntries = text?.Split(splitter);
         if (separatedEntries == null)
         {
            return null;
         }

         var resultText = new StringBuilder();
         var hasResult = false;

         for (int indexEntry = 0; indexEntry < separatedEntries.Length; indexEntry++)
         {
            var entryString = separatedEntries[indexEntry];
            if (itemFunc != null)
            {
               entryString = itemFunc(entryString);
            }

            if (entryString != null)
            {
               if (hasResult)
               {
                  resultText.Append(joiner);
               }

               resultText.Append(entryString);
               hasResult = true;
            }
         }

         return resultText.ToString();
      }

      #region Private string comparison methods

      /// <summary>
      /// Converts a StringComparison enumeration to specific values used internally for culture-aware string comparisons.
      /// </summary>
      /// <param name="comparison">One of the enumeration values that specifies the StringComparison method to return, which
      /// holds information like culture and case-sensitivity.</param>
      /// <param name="options">One of the enumeration values that specifies certain characteristics of the string comparison.</param>
      /// <returns>The CompareInfo class that defines how string comparisons should be performed for a specific culture.</returns>
      private static CompareInfo GetCompareInfoOptions(StringComparison comparison, out CompareOptions options)
      {
         options = CompareOptions.None;
         switch (comparison)
         {
            case StringComparison.CurrentCulture:
               return CultureInfo.CurrentCulture.CompareInfo;
            case StringComparison.CurrentCultureIgnoreCase:
               options = CompareOptions.IgnoreCase;
               return CultureInfo.CurrentCulture.CompareInfo;
            case StringComparison.InvariantCulture:
               return CultureInfo.InvariantCulture.CompareInfo;
            case StringComparison.InvariantCultureIgnoreCase:
               options = CompareOptions.IgnoreCase;
               return CultureInfo.InvariantCulture.CompareInfo;
            case StringComparison.Ordinal:
               options = CompareOptions.Ordinal;
               return CultureInfo.InvariantCulture.CompareInfo;
            case StringComparison.OrdinalIgnoreCase:
               options = CompareOptions.OrdinalIgnoreCase;
               return CultureInfo.InvariantCulture.CompareInfo;
            default:
               throw new ArgumentOutOfRangeException("Invalid value for comparison.", "comparison");
         }
      }

      /// <summary>
      /// Test method which replaces internal CompareInfo.Matches method.
      /// </summary>
      /// <param name="str">String that will be matches against</param>
      /// <param name="other">String to match</param>
      /// <param name="offset">Offset of the string to match</param>
      /// <param name="compareInfo">Compare information of the original string</param>
      /// <param name="options">String comparison options compares options</param>
      /// <returns>True if the two strings match; otherwise, false.</returns>
      private static bool InternalMatches(string str, string other, int offset, CompareInfo compareInfo, CompareOptions options)
      {
         if (str.Length - offset < other.Length)
         {
            return false;
         }

         return compareInfo.Compare(str, offset, other.Length, other, 0, other.Length, options) == 0;
      }

      #endregion // Private string comparison methods
   }
}
