/*
 * Exception that carries only a message from the caller and adds no fields of its own.
 */
namespace Obsalin.NETClient.Common.Helpers.Exceptions
{
    using System;

    public class DocumentFileNotAvailableException : Exception
    {
        public DocumentFileNotAvailableException(string msg) : base(msg) { }
    }
}
