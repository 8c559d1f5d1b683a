/*
 * Checks that a string has the bracketed GUID shape: 38 characters wrapped in round brackets, with
 * only hex digits and hyphens between them.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.Utils
{
    internal static class StringUtils
    {
        public static bool IsGuid( string val ) {
            if ( val == null || val.Length != 38 ) {
                return false;
            }
            if ( val[0] != '(' ) {
                return false;
            }
            // Positions 1 to 36 may hold a hyphen anywhere, so where the hyphens sit is not
            // checked.
            for ( int i = 1; i < 37 ; i++ ) {
                char ch = val[i];
                if ( ch >= '0' && ch <= '9' ) continue;
                if ( ch >= 'A' && ch <= 'F' ) continue;
                if ( ch >= 'a' && ch <= 'f' ) continue;
                if ( ch != '-' ) {
                    return false;
                }
            }
            if ( val[37] != ')' ) {
                return false;
            }
            return true;
        }

    }
}
