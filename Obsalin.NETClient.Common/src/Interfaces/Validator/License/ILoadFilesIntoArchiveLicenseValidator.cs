using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Common.Interfaces.Validator.License
{
    /// <summary>
    ///     Interface ILoadFilesIntoArchiveLicenseValidator
    /// </summary>
    public interface ILoadFilesIntoArchiveLicenseValidator
    {
        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <param name="businessLayer">The business layer.</param>
        void Validate(string extension, IBusinessLayer businessLayer);
    }
}
