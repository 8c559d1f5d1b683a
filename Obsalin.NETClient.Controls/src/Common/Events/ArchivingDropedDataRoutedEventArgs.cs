using System.Windows;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Raised before droped data is loaded into the archive; a handler may cancel it.
    /// </summary>
    public class ArchivingDropedDataRoutedEventArgs : RoutedEventArgs
    {
        public ArchivingDropedDataRoutedEventArgs(FWFolder destinationFolder, IDataObject dataObject)
        {
            DestinationFolder = destinationFolder;
            DataObject = dataObject;
        }

        public FWFolder DestinationFolder { get; private set; }

        public IDataObject DataObject { get; private set; }

        public bool Cancel { get; set; }
    }
}
