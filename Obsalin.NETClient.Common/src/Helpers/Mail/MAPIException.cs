/*
 * Exception that records a MapiErrorCode and can also pass a message to the base Exception.
 */
using System;
using System.Security.Permissions;

namespace Obsalin.NETClient.Common.Helpers.Mail
{
    public class MAPIException : Exception
    {
        /// <summary>
        /// No message is passed, so Message falls back to the base class default.
        /// </summary>
        public MAPIException(MapiErrorCode errorCode)
        {
            this.ErrorCode = errorCode;
        }

        public MAPIException(MapiErrorCode errorCode, string exception) : base(exception)
        {
            this.ErrorCode = errorCode;
        }

        public MapiErrorCode ErrorCode { get; protected set; }
    }
}
