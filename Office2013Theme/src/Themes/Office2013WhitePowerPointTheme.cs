/*
 * Theme pairing the PowerPoint accent with the white base design, registered under
 * PowerPointWhite.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2013Theme.Themes
{
    public class Office2013WhitePowerPointTheme : AbstractOffice2013Theme
    {
        public Office2013WhitePowerPointTheme()
            : base(OfficeColorScheme.PowerPointWhite, OfficeBaseDesign.White, OfficeColorAccent.PowerPoint)
        { }
    }
}
