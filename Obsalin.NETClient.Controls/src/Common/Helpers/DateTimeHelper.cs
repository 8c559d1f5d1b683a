using System;
using System.Globalization;
using System.Linq;
using Obsalin.NETClient.Common.IndexServerFW;

namespace Obsalin.NETClient.Controls.Common.Helpers
{
    /// <summary>
    /// Reads the dates and periods a user enters in a search (in the current culture) and turns them into ranges for index server queries.
    /// Every range is a tuple of the first moment and the first moment after it (until is exclusive).
    /// </summary>
    public static class DateTimeHelper
    {
        #region constants

        /// <summary>
        /// Format of dates in search strings (recent searches and favourites).
        /// </summary>
        public const string SEARCH_STRING_DATE_FORMAT = "yyyyMMdd";

        private const string PERIOD_DELIMITER = "-";

        private static readonly char[] _datePartSeparators = { '.', '/', '-', ' ' };

        #endregion

        #region parsing of entered dates

        /// <summary>
        /// Reads a date in the search string format (yyyyMMdd).
        /// </summary>
        public static bool TryParseFromSearchString(string searchString, out DateTime? date)
        {
            date = null;
            DateTime parsed;
            if (!string.IsNullOrEmpty(searchString) && DateTime.TryParseExact(searchString.Trim(), SEARCH_STRING_DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
            {
                date = parsed;
            }
            return date.HasValue;
        }

        /// <summary>
        /// Reads a complete date (day, month and year), e.g. 18.12.2026: the range of that day.
        /// </summary>
        public static bool TryParseDate(string dateString, out Tuple<DateTime?, DateTime?> range)
        {
            range = null;
            DateTime date;
            if (string.IsNullOrWhiteSpace(dateString) || CountDateParts(dateString) != 3 || !DateTime.TryParse(dateString.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out date))
            {
                return false;
            }

            range = Range(date.Date, date.Date.AddDays(1));
            return true;
        }

        /// <summary>
        /// Reads a day and a month without year, e.g. 18.12: the range of that day in the current year.
        /// </summary>
        public static bool TryParseDayAndMonth(string dateString, out Tuple<DateTime?, DateTime?> range)
        {
            range = null;
            if (string.IsNullOrWhiteSpace(dateString) || CountDateParts(dateString) != 2)
            {
                return false;
            }

            var format = CultureInfo.CurrentCulture.DateTimeFormat;
            var dayFirst = format.ShortDatePattern.IndexOf('d') < format.ShortDatePattern.IndexOf('M');
            var parts = SplitDateParts(dateString);
            int first, second;
            if (!int.TryParse(parts[0], out first) || !int.TryParse(parts[1], out second))
            {
                return false;
            }

            var day = dayFirst ? first : second;
            var month = dayFirst ? second : first;
            var year = DateTime.Today.Year;
            if (month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(year, month))
            {
                return false;
            }

            var date = new DateTime(year, month, day);
            range = Range(date, date.AddDays(1));
            return true;
        }

        /// <summary>
        /// Reads the name of a month (full or abbreviated, current culture), e.g. December: that month of the current year.
        /// </summary>
        public static bool TryParseMonth(string dateString, out Tuple<DateTime?, DateTime?> range)
        {
            range = null;
            var month = GetMonthOfName(dateString);
            if (month < 1)
            {
                return false;
            }

            var start = new DateTime(DateTime.Today.Year, month, 1);
            range = Range(start, start.AddMonths(1));
            return true;
        }

        /// <summary>
        /// Reads a month and a year, e.g. 12.2026 or December 2026: the range of that month.
        /// </summary>
        public static bool TryParseMonthAndYear(string dateString, out Tuple<DateTime?, DateTime?> range)
        {
            range = null;
            if (string.IsNullOrWhiteSpace(dateString) || CountDateParts(dateString) != 2)
            {
                return false;
            }

            var parts = SplitDateParts(dateString);
            int year;
            if (parts[1].Length != 4 || !int.TryParse(parts[1], out year) || year < 1)
            {
                return false;
            }

            int month;
            if (!int.TryParse(parts[0], out month))
            {
                month = GetMonthOfName(parts[0]);
            }
            if (month < 1 || month > 12)
            {
                return false;
            }

            var start = new DateTime(year, month, 1);
            range = Range(start, start.AddMonths(1));
            return true;
        }

        /// <summary>
        /// Reads a year of four digits, e.g. 2026: the range of that year.
        /// </summary>
        public static bool TryParseYear(string dateString, out Tuple<DateTime?, DateTime?> range)
        {
            range = null;
            int year;
            if (string.IsNullOrWhiteSpace(dateString) || dateString.Trim().Length != 4 || !int.TryParse(dateString.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out year) || year < 1)
            {
                return false;
            }

            var start = new DateTime(year, 1, 1);
            range = Range(start, start.AddYears(1));
            return true;
        }

        /// <summary>
        /// Reads a period of two dates (any of the forms above) joined by " - ", e.g. 1.12.2026 - 2027: from the start of the first to the end of the second.
        /// </summary>
        public static bool TryParsePeriod(string dateString, out Tuple<DateTime?, DateTime?> range)
        {
            range = null;
            if (string.IsNullOrWhiteSpace(dateString))
            {
                return false;
            }

            var parts = dateString.Split(new[] { " " + PERIOD_DELIMITER + " " }, StringSplitOptions.None);
            if (parts.Length != 2)
            {
                return false;
            }

            var from = ParseSingleDate(parts[0]);
            var until = ParseSingleDate(parts[1]);
            if (from == null || until == null || from.Item1 >= until.Item2)
            {
                return false;
            }

            range = Range(from.Item1, until.Item2);
            return true;
        }

        /// <summary>
        /// Reads a number of days back from today, e.g. -7: from seven days ago until the end of today.
        /// </summary>
        public static bool TryParseMinusDays(string dateString, out Tuple<DateTime?, DateTime?> range)
        {
            range = null;
            int days;
            if (string.IsNullOrWhiteSpace(dateString) || !dateString.Trim().StartsWith(PERIOD_DELIMITER)
                || !int.TryParse(dateString.Trim().Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out days))
            {
                return false;
            }

            range = Range(DateTime.Today.AddDays(-days), DateTime.Today.AddDays(1));
            return true;
        }

        /// <summary>
        /// Reads any date or period a user may enter; null if the text is none.
        /// </summary>
        public static Tuple<DateTime?, DateTime?> ParseDateFromString(string dateString)
        {
            if (string.IsNullOrWhiteSpace(dateString))
            {
                return null;
            }

            Tuple<DateTime?, DateTime?> range;
            if (TryParseMinusDays(dateString, out range) || TryParsePeriod(dateString, out range))
            {
                return range;
            }

            return ParseSingleDate(dateString);
        }

        #endregion

        #region query strings

        /// <summary>
        /// Gets the ISO strings of a range for a query: with time, the exact moments; else the first and the last day the range covers.
        /// A missing bound beside a given one is open (*); a range without any bound gives null.
        /// </summary>
        public static Tuple<string, string> GetFromUntilIsoDateStrings(FWConnection ixConnection, Tuple<DateTime?, DateTime?> fromUntil, bool withTime = false)
        {
            if (fromUntil == null || (!fromUntil.Item1.HasValue && !fromUntil.Item2.HasValue))
            {
                return null;
            }

            Func<DateTime, string> toIso = date => ixConnection != null ? ixConnection.DateToIso(date) : date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            string from = "*", until = "*";
            if (fromUntil.Item1.HasValue)
            {
                from = withTime ? toIso(fromUntil.Item1.Value) : fromUntil.Item1.Value.ToString(SEARCH_STRING_DATE_FORMAT, CultureInfo.InvariantCulture);
            }
            if (fromUntil.Item2.HasValue)
            {
                var untilDate = fromUntil.Item2.Value;
                until = withTime ? toIso(untilDate) : LastDayOf(fromUntil.Item1, untilDate).ToString(SEARCH_STRING_DATE_FORMAT, CultureInfo.InvariantCulture);
            }
            return Tuple.Create(from, until);
        }

        /// <summary>
        /// Gets the range expression of a query: [from TO until].
        /// </summary>
        public static string GetDateRangeForQuery(Tuple<string, string> fromUntilIsoStrings)
        {
            if (fromUntilIsoStrings == null || string.IsNullOrEmpty(fromUntilIsoStrings.Item1) || string.IsNullOrEmpty(fromUntilIsoStrings.Item2))
            {
                return string.Empty;
            }

            return "[" + fromUntilIsoStrings.Item1 + " TO " + fromUntilIsoStrings.Item2 + "]";
        }

        #endregion

        #region private methods

        private static Tuple<DateTime?, DateTime?> ParseSingleDate(string dateString)
        {
            Tuple<DateTime?, DateTime?> range;
            if (TryParseYear(dateString, out range) || TryParseMonth(dateString, out range) || TryParseDayAndMonth(dateString, out range)
                || TryParseMonthAndYear(dateString, out range) || TryParseDate(dateString, out range))
            {
                return range;
            }

            return null;
        }

        // the last day an exclusive end covers: the day before a midnight, else the day itself
        private static DateTime LastDayOf(DateTime? from, DateTime until)
        {
            var lastDay = until.TimeOfDay == TimeSpan.Zero ? until.Date.AddDays(-1) : until.Date;
            return from.HasValue && lastDay < from.Value.Date ? from.Value.Date : lastDay;
        }

        // the dates a user enters are local times
        private static Tuple<DateTime?, DateTime?> Range(DateTime? from, DateTime? until)
        {
            Func<DateTime?, DateTime?> local = d => d.HasValue ? DateTime.SpecifyKind(d.Value, DateTimeKind.Local) : d;
            return new Tuple<DateTime?, DateTime?>(local(from), local(until));
        }

        private static string[] SplitDateParts(string dateString)
        {
            return dateString.Trim().Split(_datePartSeparators, StringSplitOptions.RemoveEmptyEntries);
        }

        private static int CountDateParts(string dateString)
        {
            return SplitDateParts(dateString).Length;
        }

        private static int GetMonthOfName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return -1;
            }

            var format = CultureInfo.CurrentCulture.DateTimeFormat;
            name = name.Trim().TrimEnd('.');
            for (int i = 0; i < 12; i++)
            {
                if (string.Equals(format.MonthNames[i], name, StringComparison.CurrentCultureIgnoreCase)
                    || string.Equals(format.AbbreviatedMonthNames[i].TrimEnd('.'), name, StringComparison.CurrentCultureIgnoreCase))
                {
                    return i + 1;
                }
            }
            return -1;
        }

        #endregion
    }
}
