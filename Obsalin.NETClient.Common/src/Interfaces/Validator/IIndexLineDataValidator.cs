/*
 * Validates one index line value against its document mask line in a given dialog mode.
 */
using Obsalin.NETClient.Common.Helpers;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.Interfaces.Validator
{
    public interface IIndexLineDataValidator
    {
      ValidationResult Validate(object data, IndexingDialogMode mode, DocMaskLine docMaskLine);
    }
}
