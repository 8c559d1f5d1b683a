/*
 * Theme pairing the Obsalin accent with the dark gray base design, registered under DarkGray.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2013Theme.Themes
{
    public class Office2013DarkGrayObsalinTheme : AbstractOffice2013Theme
    {
        public Office2013DarkGrayObsalinTheme()
            : base(OfficeColorScheme.DarkGray, OfficeBaseDesign.DarkGray, OfficeColorAccent.Obsalin)
        { }
    }
}
