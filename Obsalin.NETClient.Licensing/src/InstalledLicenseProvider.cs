/*
 * Stand-in for the license source: the licenses installed with the suite are not part of this
 * code base and none exists on this machine, so the provider holds none and every check refuses.
 */
namespace Obsalin.NETClient.Licensing
{
  using Obsalin.NETClient.Licensing.Common;

  /// <summary>
  /// Provides the licenses installed on this machine.
  /// </summary>
  public class InstalledLicenseProvider : LicenseProvider
  {
    /// <inheritdoc />
    public override void Refresh(LicenseContext context)
    {
      IsInitialized = true;
    }

    /// <inheritdoc />
    public override License GetLicense(LicenseContext context)
    {
      return null;
    }

    /// <inheritdoc />
    protected override void Dispose(bool isDisposing)
    {
      IsDisposed = true;
    }
  }
}
