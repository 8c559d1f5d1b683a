/*
 * Names message recipient roles after MAPI classes; None, valued zero, is the default.
 */
namespace Obsalin.NETClient.Common.Helpers
{
    public enum RecipentTypes
    {
        None = 0,
        MAPI_ORIG = 1,
        MAPI_TO = 2,
        MAPI_CC = 3,
        MAPI_BCC = 4,
    }
}
