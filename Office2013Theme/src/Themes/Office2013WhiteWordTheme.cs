/*
 * Theme pairing the Word accent with the white base design, registered under WordWhite.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2013Theme.Themes
{
    public class Office2013WhiteWordTheme : AbstractOffice2013Theme
    {
        public Office2013WhiteWordTheme()
            : base(OfficeColorScheme.WordWhite, OfficeBaseDesign.White, OfficeColorAccent.Word)
        { }
    }
}
