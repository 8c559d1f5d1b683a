namespace Obsalin.NETClient.Licensing.Exceptions
{
  using System;

  /// <summary>
  /// Thrown by a license validator when no valid license is present.
  /// </summary>
  public class LicenseException : Exception
  {
    public LicenseException(string message)
      : base(message)
    {
    }
  }
}
