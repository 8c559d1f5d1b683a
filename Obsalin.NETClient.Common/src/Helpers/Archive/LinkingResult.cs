/*
 * Holds the outcome of linking: a success flag and an exception.
 */
using System;

namespace Obsalin.NETClient.Common.Helpers.Archive
{
    public class LinkingResult
    {
        public bool IsSuccessful { get; set; }
        public Exception Exception { get; set; }
    }
}
