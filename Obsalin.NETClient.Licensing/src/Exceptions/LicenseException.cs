namespace Obsalin.NETClient.Licensing.Exceptions
{
  using System;
  using System.Runtime.Serialization;

  /// <summary>
  /// Thrown by a license validator when no valid license is present.
  /// </summary>
  [Serializable]
  public class LicenseException : Exception
  {
    public LicenseException(string message)
      : base(message)
    {
    }

    protected LicenseException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
