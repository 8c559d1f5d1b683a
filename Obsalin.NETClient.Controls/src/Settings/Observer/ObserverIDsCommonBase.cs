namespace Obsalin.NETClient.Controls.Settings.Observer
{
    /// <summary>
    /// Ids of the settings observed on the common controls.
    /// </summary>
    public class ObserverIDsCommonBase
    {
        public const string MainContentContainerUserControlObserverId = "Obsalin.MainContentContainer";

        public const string PriorityFieldColumnPrefix = "Obsalin.PriorityFieldColumn.";

        public const string SearchIndexFieldsColumnPrefix = "Obsalin.SearchIndexFieldColumn.";
    }
}
