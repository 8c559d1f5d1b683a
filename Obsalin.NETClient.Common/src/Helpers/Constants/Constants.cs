namespace Obsalin.NETClient.Common.Helpers.Constants
{
    public static class Constants
    {
        /// <summary>
        /// Id of the pseudo group that holds the option values valid for all users.
        /// </summary>
        public const int USER_ID_GLOBAL_OPTION_VALUES = 9998;
    }
}
