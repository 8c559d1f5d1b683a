namespace Obsalin.NETClient.Options.Common
{
    /// <summary>
    /// A file type of the automatic check-in option: its extension and display name.
    /// </summary>
    public class FileType
    {
        public string Extension { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name ?? Extension;
        }
    }
}
