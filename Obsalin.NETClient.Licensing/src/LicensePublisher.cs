/*
 * Holds a publisher's name and home page, set once in the constructor and cleared to null on
 * disposal. It follows the same dispose pattern as License: the public Dispose clears the values
 * once and marks the instance disposed, and a later call changes nothing.
 */
namespace Obsalin.NETClient.Licensing
{
  using System;

  /// <summary>
  /// Represents a license publisher.
  /// </summary>
  public class LicensePublisher : IDisposable
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="LicensePublisher" /> class.
    /// </summary>
    /// <param name="name">The publisher name.</param>
    /// <param name="homePage">The publisher home page.</param>
    public LicensePublisher(string name, string homePage)
    {
      // The name parameter is stored in Publisher; neither value is checked, so either may be
      // null.
      Publisher = name;
      PublisherHomePage = homePage;
    }

    /// <inheritdoc />
    public void Dispose()
    {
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
    /// Gets the publisher.
    /// </summary>
    /// <value>
    /// The publisher.
    /// </value>
    public string Publisher { get; private set; }

    /// <summary>
    /// Gets the publisher home page.
    /// </summary>
    /// <value>
    /// The publisher home page.
    /// </value>
    public string PublisherHomePage { get; private set; }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="isDisposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool isDisposing)
    {
      // Only the first call with isDisposing true clears the values; calls with false leave them
      // set.
      if (isDisposing && !this.IsDisposed)
      {
        Publisher = null;
        PublisherHomePage = null;
      }

      // Set on every path, so after a Dispose(false) call a later Dispose() skips the clearing and
      // the values remain.
      this.IsDisposed = true;
    }
  }
}
