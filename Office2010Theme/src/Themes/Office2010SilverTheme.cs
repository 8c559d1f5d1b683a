/*
 * Fixes the color scheme to Silver, matching the base class's parameterless default.
 */
namespace Office2010Theme.Themes
{
    using Obsalin.NETClient.Common.Helpers;

    public class Office2010SilverTheme : AbstractOffice2010Theme
    {
        public Office2010SilverTheme() : base(OfficeColorScheme.Silver)
        {
        }
    }
}
