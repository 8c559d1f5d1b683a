/*
 * Orders version strings by splitting them into runs of letters or digits and comparing the parts
 * pairwise from the left. The first unequal pair decides: numbers compare by value, letters
 * compare case-insensitively, and a letter part sorts below a number.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Obsalin.NETClient.Common.Helpers.Comparer
{
    public class VersionComparer : IComparer<string>
    {
        private static VersionComparer instance = new VersionComparer();

        /// <summary>
        /// Each match is one letter run or digit run plus an optional trailing dot; other
        /// characters between matches are skipped.
        /// </summary>
        private static Regex partFinder = new Regex(@"(([a-zA-Z]+)|(\d+))([\.]?)");

        public int Compare(string x, string y)
        {
            Match left = partFinder.Match(x);
            Match right = partFinder.Match(y);
            return this.Compare(left, right);
        }

        public static int CompareVersions(string left, string right)
        {
            return instance.Compare(left, right);
        }

        private int Compare(Match left, Match right)
        {
            bool leftMissing = left == null || !left.Success;
            bool rightMissing = right == null || !right.Success;
            // When all shared parts match, the string with fewer parts is lower, e.g. "1.2" sorts
            // before "1.2.0".
            if (leftMissing && rightMissing) return 0;
            if (leftMissing) return -1;
            if (rightMissing) return 1;

            Match leftNext = left.NextMatch();
            Match rightNext = right.NextMatch();
            string leftString = left.Groups[1].Value;
            string rightString = right.Groups[1].Value;

            int leftInt;
            // Digit runs too large for Int32 also fail parsing, so they are then compared as text.
            if (!Int32.TryParse(leftString, out leftInt)) leftInt = -1;

            int rightInt;
            if (!Int32.TryParse(rightString, out rightInt)) rightInt = -1;

            int result;
            if (leftInt == -1 && rightInt == -1)
            {
                result = String.Compare(leftString, rightString, StringComparison.InvariantCultureIgnoreCase);
                if (result == 0) return this.Compare(leftNext, rightNext);
                return result;
            }

            if (leftInt == -1) return -1;
            if (rightInt == -1) return 1;

            result = leftInt - rightInt;
            if (result == 0) return this.Compare(leftNext, rightNext);
            return result;
        }
    }
}
