/*
 * Contract for license checks on drag-and-dropped external data; the check returns no result
 * value.
 */
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Common.Interfaces.Validator.License
{
    public interface IDropedExternalDataProcessorLicenseValidator
    {
        void Validate(object dragAndDroppedData, IBusinessLayer businessLayer);
    }
}
