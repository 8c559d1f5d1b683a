// Stand-in for the byps runtime: the asynchronous result callback and the remote exception.
using System;

namespace byps
{
    public delegate void BAsyncResult<T>(T result, Exception e);

    public interface BAsyncResultIF<T>
    {
        void setAsyncResult(T result, Exception e);
    }

    public class BException : Exception
    {
        public const int REMOTE_ERROR = 1000;

        public BException(int code, string message, string details = null) : base(message)
        {
            Code = code;
            Details = details ?? message;
        }

        public int Code { get; }
        public string Details { get; }
    }
}
