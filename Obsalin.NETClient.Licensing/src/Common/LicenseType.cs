namespace Obsalin.NETClient.Licensing.Common
{
  /// <summary>
  /// The kind of a license.
  /// </summary>
  public enum LicenseType
  {
    Trial,
    Full
  }
}
