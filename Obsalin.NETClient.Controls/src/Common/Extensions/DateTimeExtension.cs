using System;
using System.Globalization;

namespace Obsalin.NETClient.Controls.Common.Extensions
{
    public static class DateTimeExtension
    {
        /// <summary>
        /// Gets the first day of the week of the given date (midnight), the first day of the week taken from the current culture.
        /// </summary>
        public static DateTime StartOfWeek(this DateTime date)
        {
            var firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            var diff = (7 + (date.DayOfWeek - firstDayOfWeek)) % 7;
            return date.Date.AddDays(-diff);
        }

        /// <summary>
        /// Gets the first day of the month of the given date (midnight).
        /// </summary>
        public static DateTime StartOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1, 0, 0, 0, date.Kind);
        }

        /// <summary>
        /// Gets the first day of the year of the given date (midnight).
        /// </summary>
        public static DateTime StartOfYear(this DateTime date)
        {
            return new DateTime(date.Year, 1, 1, 0, 0, 0, date.Kind);
        }
    }
}
