/*
 * Defines an exception whose constructors only forward to the base Exception, so it can carry a
 * message and an inner cause.
 */
using System;
using System.Runtime.Serialization;

namespace Obsalin.NETClient.Common.Exceptions
{
    [Serializable]
    public class GoToPathNotFoundException : Exception
    {
        public GoToPathNotFoundException()
        {
        }

        public GoToPathNotFoundException(string message) : base(message)
        {
        }

        public GoToPathNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that goes with [Serializable]; the type adds no fields, so the
        /// base restores all state.
        /// </summary>
        protected GoToPathNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
