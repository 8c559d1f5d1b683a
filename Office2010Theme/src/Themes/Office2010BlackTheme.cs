/*
 * Fixes the color scheme to Black, so the theme loads the Black accents.
 */
namespace Office2010Theme.Themes
{
    using Obsalin.NETClient.Common.Helpers;

    public class Office2010BlackTheme : AbstractOffice2010Theme
    {
        public Office2010BlackTheme() : base(OfficeColorScheme.Black)
        {
        }
    }
}
