/*
 * Read-only description of a web application: id, icon, display name and URL, all fixed by the
 * constructor and never validated.
 */
using System.Windows.Media;

namespace Obsalin.NETClient.Common.Helpers.Preview
{
  public class WebAppInfo
  {

    #region Construction

    /// <summary>
    /// The icon is held by reference as passed, not copied here.
    /// </summary>
    public WebAppInfo (string id, ImageSource icon, string name, string url)
    {
      this.Id = id;
      this.Icon = icon;
      this.Name = name;
      this.Url = url;
    }

    #endregion


    #region WebAppInfo Members

    public string Id
    {
      get;
      private set;
    }

    public ImageSource Icon
    {
      get;
      private set;
    }

    public string Name
    {
      get;
      private set;
    }

    public string Url
    {
      get;
      private set;
    }

    #endregion
  }
}
