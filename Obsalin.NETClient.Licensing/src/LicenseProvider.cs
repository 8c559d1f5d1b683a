/*
 * Defines the contract a concrete provider fills in: refresh license content for a context, then
 * return a license for that context. The base class holds no state of its own and never sets
 * IsDisposed or IsInitialized, so a derived class must set both itself.
 */
namespace Obsalin.NETClient.Licensing
{
  using System;

  using Obsalin.NETClient.Licensing.Common;

  /// <summary>
  /// Base class for license providers.
  /// </summary>
  public abstract class LicenseProvider : IDisposable
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseProvider"/> class.
    /// </summary>
    public LicenseProvider()
    {
    }

    /// <inheritdoc />
    public void Dispose()
    {
      // Routes the public call to the derived class's Dispose(bool) with true; since that method
      // is abstract, every provider must supply its own cleanup, including any guard against
      // repeat calls.
      Dispose(true);
      // Stops a derived finalizer from running after explicit disposal.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Gets a value indicating whether this object instance was disposed.
    /// </summary>
    /// <value>
    /// <c>false</c> if this object was not disposed (yet), otherwise, <c>true</c>.
    /// </value>
    public virtual bool IsDisposed { get; protected set; }

    /// <summary>
    /// Gets a value that indicates whether the license provider has been initialized or not.
    /// </summary>
    /// <value>
    /// <c>true</c> if the license provider has been initialized; otherwise, <c>false</c>.
    /// </value>
    public virtual bool IsInitialized { get; protected set; }

    /// <summary>
    /// Refreshes the license content.
    /// </summary>
    /// <param name="context">The current license context.</param>
    public abstract void Refresh(LicenseContext context);

    /// <summary>
    /// Returns the <see cref="License" />.
    /// </summary>
    /// <param name="context">The current license context.</param>
    /// <returns>The license</returns>
    public abstract License GetLicense(LicenseContext context);

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="isDisposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected abstract void Dispose(bool isDisposing);
  }
}
