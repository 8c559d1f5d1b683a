/*
 * Holds the outcome of adding an archive entry: whether it was added, the entry itself and an
 * exception.
 */
using System;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.Helpers.Archive
{
    public class AddElementResult
    {
        public bool IsElementAdded { get; set; }
        public FWSord Element { get; set; }
        public Exception Exception { get; set; }
    }
}
