/*
 * Theme pairing the Word accent with the dark gray base, registered under WordDarkGray.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2013Theme.Themes
{
    public class Office2013DarkGrayWordTheme : AbstractOffice2013Theme
    {
        public Office2013DarkGrayWordTheme()
            : base(OfficeColorScheme.WordDarkGray, OfficeBaseDesign.DarkGray, OfficeColorAccent.Word)
        { }
    }
}
