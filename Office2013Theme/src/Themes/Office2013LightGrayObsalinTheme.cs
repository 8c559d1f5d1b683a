/*
 * Theme pairing the Obsalin accent with the light gray base design, registered under LightGray.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2013Theme.Themes
{
    public class Office2013LightGrayObsalinTheme : AbstractOffice2013Theme
    {
        public Office2013LightGrayObsalinTheme()
            : base(OfficeColorScheme.LightGray, OfficeBaseDesign.LightGray, OfficeColorAccent.Obsalin)
        { }
    }
}
