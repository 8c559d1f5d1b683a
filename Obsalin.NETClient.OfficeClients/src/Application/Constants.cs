namespace Obsalin.NETClient.OfficeClients.Application
{
    public static class Constants
    {
        /// <summary>
        /// Name of the OBSALIN folder in the default Outlook store.
        /// </summary>
        public const string OBSALIN_OUTLOOK_FOLDER_NAME = "OBSALIN";
    }
}
