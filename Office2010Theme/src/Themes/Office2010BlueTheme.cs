/*
 * Fixes the color scheme to Blue, so the theme loads the Blue accents.
 */
namespace Office2010Theme.Themes
{
    using Obsalin.NETClient.Common.Helpers;

    public class Office2010BlueTheme : AbstractOffice2010Theme
    {
        public Office2010BlueTheme() : base(OfficeColorScheme.Blue)
        {
        }
    }
}
