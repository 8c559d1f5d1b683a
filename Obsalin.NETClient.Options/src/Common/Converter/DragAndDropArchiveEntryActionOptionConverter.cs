namespace Obsalin.NETClient.Options.Common.Converter
{
    using Obsalin.NETClient.Common.Helpers;

    /// <summary>
    /// Converts the option value of the drag and drop action into a <see cref="DragAndDropArchiveEntryAction"/> and back.
    /// </summary>
    public class DragAndDropArchiveEntryActionOptionConverter : StringToEnumValueConverter
    {
        public DragAndDropArchiveEntryActionOptionConverter() : base(typeof(DragAndDropArchiveEntryAction))
        {
        }
    }
}
