using System.Collections.Generic;

namespace Obsalin.NETClient.Common.Helpers.Tasks
{
    /// <summary>
    /// The data of a mail to archive (file path, name, ...) with the data of each of its attachments saved apart.
    /// </summary>
    public class MailDataToProcessByTaskMetaData : DataToProcessByTaskMetaData
    {
        public MailDataToProcessByTaskMetaData(List<DataToProcessByTaskMetaData> splittedAttachmentData)
        {
            SplittedAttachmentData = splittedAttachmentData;
        }

        public List<DataToProcessByTaskMetaData> SplittedAttachmentData { get; private set; }
    }
}
