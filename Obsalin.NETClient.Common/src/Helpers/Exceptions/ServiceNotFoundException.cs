/*
 * Exception with no extra data, created with either the default message or one from the caller.
 */
namespace Obsalin.NETClient.Common.Helpers.Exceptions
{
    using System;

    public class ServiceNotFoundException : Exception
    {
        public ServiceNotFoundException() { }
        public ServiceNotFoundException(string msg) : base(msg) { }
    }
}
