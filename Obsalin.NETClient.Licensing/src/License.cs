/*
 * Holds the four values of a license, all set once in the constructor and not settable from
 * outside the class. Disposal clears the two strings and the publisher reference, then marks the
 * instance disposed. The license type keeps its value after disposal. The publisher object is not
 * disposed here, so anything else holding it can still use it.
 */
namespace Obsalin.NETClient.Licensing
{
  using System;

  using Obsalin.NETClient.Licensing.Common;

  /// <summary>
  /// Represents a license.
  /// </summary>
  public class License : IDisposable
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="License"/> class.
    /// </summary>
    /// <param name="licenseKey">The license key.</param>
    /// <param name="productName">Name of the product.</param>
    /// <param name="type">The type of license.</param>
    /// <param name="licensePublisher">The license publisher.</param>
    public License(string licenseKey, string productName, LicenseType type, LicensePublisher licensePublisher)
    {
      // Values are stored as given, with no null or format checks, so any of them may be null.
      LicenseKey = licenseKey;
      ProductName = productName;
      Type = type;
      LicensePublisher = licensePublisher;
    }

    /// <inheritdoc />
    public void Dispose()
    {
      // Passing true lets the clearing step run; suppressing finalization then keeps a derived
      // finalizer from calling Dispose(false) afterwards.
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Gets a value indicating whether this object instance was disposed.
    /// </summary>
    /// <value>
    /// <c>false</c> if this object was not disposed (yet), otherwise, <c>true</c>.
    /// </value>
    public virtual bool IsDisposed { get; private set; }

    /// <summary>
    /// Gets the license key.
    /// </summary>
    /// <value>
    /// The license key.
    /// </value>
    public string LicenseKey { get; private set; }

    /// <summary>
    /// Gets the name of the product.
    /// </summary>
    /// <value>
    /// The name of the product.
    /// </value>
    public string ProductName { get; private set; }

    /// <summary>
    /// Gets the type of the license.
    /// </summary>
    /// <value>
    /// The type of the license.
    /// </value>
    public LicenseType Type { get; private set; }
    
    /// <summary>
    /// Gets the license publisher.
    /// </summary>
    /// <value>
    /// The license publisher.
    /// </value>
    public LicensePublisher LicensePublisher { get; private set; }


    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="isDisposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool isDisposing)
    {
      // The IsDisposed check makes repeat calls skip the clearing, so disposing twice does nothing
      // more.
      if (isDisposing && !this.IsDisposed)
      {
        LicenseKey = null;
        ProductName = null;
        LicensePublisher = null;
      }

      // Set on every path, so after a Dispose(false) call a later Dispose() skips the clearing and
      // the values remain.
      this.IsDisposed = true;
    }
  }
}
