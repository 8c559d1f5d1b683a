/*
 * Declares the disposal flag and the lookup of a license validator by class type.
 */
namespace Obsalin.NETClient.Licensing.Interfaces
{
  public interface ILicenseManager
  {
    bool IsDisposed { get; }

    T GetLicenseValidator<T>() where T : class;
  }
}
