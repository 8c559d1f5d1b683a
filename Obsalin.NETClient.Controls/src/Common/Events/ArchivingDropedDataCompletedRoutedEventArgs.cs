/*
 * Carries the outcome of archiving dropped data to routed event handlers: the error and the cancel
 * flag are always set, and the target folder, its path and the created entries only when the
 * longer constructor is used.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Raised when droped data has been loaded into the archive, has failed or was canceled.
    /// </summary>
    public class ArchivingDropedDataCompletedRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Chains to the short constructor for the error and the cancel flag, then sets the folder
        /// details.
        /// </summary>
        public ArchivingDropedDataCompletedRoutedEventArgs(FWFolder destinationFolder, string pathToDestinationFolder, List<FWSord> createdArchiveEntries, Exception error, bool isCanceled)
            : this(error, isCanceled)
        {
            DestinationFolder = destinationFolder;
            PathToDestinationFolder = pathToDestinationFolder;
            CreatedArchiveEntries = createdArchiveEntries;
        }

        /// <summary>
        /// When only this constructor is used, the destination folder, its path and the created
        /// entries stay null.
        /// </summary>
        public ArchivingDropedDataCompletedRoutedEventArgs(Exception error, bool isCanceled)
        {
            Error = error;
            IsCanceled = isCanceled;
        }

        public FWFolder DestinationFolder { get; private set; }

        public string PathToDestinationFolder { get; private set; }

        public List<FWSord> CreatedArchiveEntries { get; private set; }

        public Exception Error { get; private set; }

        public bool IsCanceled { get; private set; }
    }
}
