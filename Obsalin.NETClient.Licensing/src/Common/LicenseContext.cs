namespace Obsalin.NETClient.Licensing.Common
{
  /// <summary>
  /// The context a license is asked for: the licensed feature.
  /// </summary>
  public class LicenseContext
  {
    public LicenseContext(string feature)
    {
      Feature = feature;
    }

    public string Feature { get; private set; }
  }
}
