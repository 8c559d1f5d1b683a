using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Controls.Common.ResourceKeys
{
  public enum ObsalinResource
  {
    [ResourceValue("")]
    Custom = 0,

    [ResourceValue("outlookNavigationBar_BackgroundBrush")]
    OutlookNavigationBarBackgroundBrush,

    //Resource key for the thickness of the border of the navigation bar
    [ResourceValue("outlookNavigationBar_BorderThickness")]
    OutlookNavigationBarBorderThickness,

    [ResourceValue("archiveViewBackgroundBrush")]
    ArchiveViewBackgroundBrush,
  }
}
