/*
 * Theme pairing the Obsalin accent with the white base, the same as the default constructor.
 */
using Obsalin.NETClient.Common.Helpers;

namespace Office2013Theme.Themes
{
    public class Office2013WhiteObsalinTheme : AbstractOffice2013Theme
    {
        public Office2013WhiteObsalinTheme()
            : base(OfficeColorScheme.White, OfficeBaseDesign.White, OfficeColorAccent.Obsalin)
        { }
    }
}
