/*
 * Checks that a new LicenseManager without a licence hands out a dropped-external-data validator
 * whose Validate throws LicenseException.
 */
using Obsalin.NETClient.Common.Interfaces.Validator.License;
using Obsalin.NETClient.Licensing;
using Obsalin.NETClient.Licensing.Exceptions;
using Xunit;

namespace Obsalin.Tests.Licensing
{
    public class LicenseManagerTests
    {
        [Fact]
        public void DroppedExternalDataIsRefusedWithoutALicense()
        {
            var validator = new LicenseManager().GetLicenseValidator<IDropedExternalDataProcessorLicenseValidator>();

            Assert.Throws<LicenseException>(() => validator.Validate(new object(), null));
        }
    }
}
