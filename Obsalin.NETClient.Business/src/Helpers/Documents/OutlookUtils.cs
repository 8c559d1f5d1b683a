using System;

namespace Obsalin.NETClient.Business.Helpers.Documents
{
    /// <summary>
    /// Helpers for values read from Outlook items.
    /// </summary>
    public static class OutlookUtils
    {
        /// <summary>Outlook's value for a date that is not set (1 January 4501).</summary>
        public static readonly DateTime NoDate = new DateTime(4501, 1, 1);

        /// <summary>
        /// The date, or null when Outlook marks it as not set.
        /// </summary>
        public static DateTime? GetDateTime(DateTime date)
        {
            return date.Date >= NoDate || date == DateTime.MinValue ? (DateTime?)null : date;
        }
    }
}
