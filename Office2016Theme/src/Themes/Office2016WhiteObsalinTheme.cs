/*
 * Pairs the White base design with the Obsalin accent, the same values the base class's
 * parameterless constructor uses.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2016Theme.Themes
{
    public class Office2016WhiteObsalinTheme : AbstractOffice2016Theme
    {
        public Office2016WhiteObsalinTheme()
            : base(OfficeColorScheme.White_Obsalin, OfficeBaseDesign.White, OfficeColorAccent.Obsalin)
        {
        }
    }
}
