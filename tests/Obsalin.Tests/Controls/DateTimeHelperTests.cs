/*
 * Switches the thread culture to German for each test and restores the previous culture in
 * Dispose, because month names and date input are read in the current culture. ParseDateFromString
 * turns full dates, day and month, month names, month and year, bare years, periods, and negative
 * day counts into from/until pairs whose until is the day after the last included day. Impossible
 * dates, reversed periods and unknown words give null. Further tests convert such pairs into query
 * range strings and take week, month and year starts, where the first day of the week depends on
 * the culture.
 */
using System;
using System.Globalization;
using System.Threading;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Helpers;
using Xunit;

namespace Obsalin.Tests.Controls
{
    // Dates and periods as a user enters them in a search (German culture here), and the ranges queried for them.
    public class DateTimeHelperTests : IDisposable
    {
        readonly CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// Read once per test instance, so inputs without a year are checked against the current
        /// year.
        /// </summary>
        readonly int year = DateTime.Today.Year;

        public DateTimeHelperTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = previousCulture;
        }

        /// <summary>
        /// Builds the same nullable tuple the helper returns, so Assert.Equal compares both items.
        /// </summary>
        static Tuple<DateTime?, DateTime?> Range(DateTime from, DateTime until) => new Tuple<DateTime?, DateTime?>(from, until);

        [Fact]
        public void EnteredDatesBecomeRangesWithExclusiveEnd()
        {
            Assert.Equal(Range(new DateTime(2026, 12, 18), new DateTime(2026, 12, 19)), DateTimeHelper.ParseDateFromString("18.12.2026"));
            // Without a year the current year is used: 18.12 covers one day, ending at 19
            // December.
            Assert.Equal(Range(new DateTime(year, 12, 18), new DateTime(year, 12, 19)), DateTimeHelper.ParseDateFromString("18.12"));
            // A month name covers the whole month, so the end falls on 1 January of the following
            // year, hence year + 1.
            Assert.Equal(Range(new DateTime(year, 12, 1), new DateTime(year + 1, 1, 1)), DateTimeHelper.ParseDateFromString("Dezember"));
            Assert.Equal(Range(new DateTime(2026, 2, 1), new DateTime(2026, 3, 1)), DateTimeHelper.ParseDateFromString("2.2026"));
            Assert.Equal(Range(new DateTime(2024, 1, 1), new DateTime(2025, 1, 1)), DateTimeHelper.ParseDateFromString("2024"));
            // A period runs from the start of its first part to the end of its second. Here
            // 1.12.2026 starts it, and 2027 as a whole year ends it at 1.1.2028.
            Assert.Equal(Range(new DateTime(2026, 12, 1), new DateTime(2028, 1, 1)), DateTimeHelper.ParseDateFromString("1.12.2026 - 2027"));
            // "-7" counts back seven days from today and ends at tomorrow's midnight, so today is
            // included.
            Assert.Equal(Range(DateTime.Today.AddDays(-7), DateTime.Today.AddDays(1)), DateTimeHelper.ParseDateFromString("-7"));
        }

        [Fact]
        public void ImpossibleDatesAndReversedPeriodsAreNoDates()
        {
            // 30 February and 31 April do not exist, so no range is returned rather than a shifted
            // date.
            Assert.Null(DateTimeHelper.ParseDateFromString("30.02.2026"));
            Assert.Null(DateTimeHelper.ParseDateFromString("31.4"));
            // The period's end lies before its start; month 13 and an unknown word are also
            // rejected.
            Assert.Null(DateTimeHelper.ParseDateFromString("2027 - 2026"));
            Assert.Null(DateTimeHelper.ParseDateFromString("13.2026"));
            Assert.Null(DateTimeHelper.ParseDateFromString("tomorrow"));
        }

        [Fact]
        public void QueryRangesEndWithTheLastDayOrMomentIncluded()
        {
            var december = Range(new DateTime(2026, 12, 1), new DateTime(2027, 1, 1));

            // The exclusive end 2027-01-01 becomes the last included day: 20261231.
            Assert.Equal("[20261201 TO 20261231]", DateTimeHelper.GetDateRangeForQuery(DateTimeHelper.GetFromUntilIsoDateStrings(null, december)));
            // With the third argument true, times are included. The until of one second before
            // midnight is written as 20261231235959.
            Assert.Equal("[20261201000000 TO 20261231235959]", DateTimeHelper.GetDateRangeForQuery(
                DateTimeHelper.GetFromUntilIsoDateStrings(null, Range(new DateTime(2026, 12, 1), new DateTime(2027, 1, 1).AddSeconds(-1)), true)));
            // A missing from becomes "*", an open start; with both ends null there is no range at
            // all, and a null range gives an empty query string.
            Assert.Equal("[* TO 20261231]", DateTimeHelper.GetDateRangeForQuery(DateTimeHelper.GetFromUntilIsoDateStrings(null, new Tuple<DateTime?, DateTime?>(null, new DateTime(2027, 1, 1)))));
            Assert.Null(DateTimeHelper.GetFromUntilIsoDateStrings(null, new Tuple<DateTime?, DateTime?>(null, null)));
            Assert.Equal(string.Empty, DateTimeHelper.GetDateRangeForQuery(null));
        }

        [Fact]
        public void WeeksStartOnTheCulturesFirstDay()
        {
            var sunday = new DateTime(2026, 12, 20, 15, 30, 0);

            // 20 December 2026 is a Sunday. German weeks start on Monday, giving 14 December, and
            // the time of day is dropped.
            Assert.Equal(new DateTime(2026, 12, 14), sunday.StartOfWeek());
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            // In US culture weeks start on Sunday, so the start of the week is the same day at
            // midnight.
            Assert.Equal(new DateTime(2026, 12, 20), sunday.StartOfWeek());
            Assert.Equal(new DateTime(2026, 12, 1), sunday.StartOfMonth());
            Assert.Equal(new DateTime(2026, 1, 1), sunday.StartOfYear());
        }
    }
}
