namespace Obsalin.NETClient.Common.Helpers.Descriptor
{
    /// <summary>
    /// Describes a document file to open in an office application.
    /// </summary>
    public class DocumentDescriptor
    {
        public string DocumentFilePath { get; set; }
        public bool IsFromArchive { get; set; }
        public DocumentStates State { get; set; }
        public ApplicationSections ApplicationSection { get; set; }
    }
}
