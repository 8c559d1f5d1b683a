/*
 * Theme pairing the PowerPoint accent with the dark gray base design, registered under
 * PowerPointDarkGray.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2013Theme.Themes
{
    public class Office2013DarkGrayPowerPointTheme : AbstractOffice2013Theme
    {
         public Office2013DarkGrayPowerPointTheme()
            : base(OfficeColorScheme.PowerPointDarkGray, OfficeBaseDesign.DarkGray, OfficeColorAccent.PowerPoint)
        { }
    }
}
