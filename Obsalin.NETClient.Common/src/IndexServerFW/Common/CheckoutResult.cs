using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.IndexServerFW.Common
{
    /// <summary>
    /// Structure for document checkout data.
    /// </summary>
    public class CheckoutResult
    {
        /// <summary>
        /// Used to return document-data of checkout document only.
        /// </summary>
        public FWDocument FWDocument { get; set; }

        /// <summary>
        /// Used to return success.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Used to return message after performing checkout action.
        /// </summary>
        public string Message { get; set; }

    }
}
