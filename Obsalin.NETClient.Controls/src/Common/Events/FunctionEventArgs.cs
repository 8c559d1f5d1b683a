using System;
using Obsalin.NETClient.Controls.Common.Functions;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Carries the function that is executing or has been executed, with its result, its failure or its cancellation.
    /// </summary>
    public class FunctionEventArgs : EventArgs
    {
        public FunctionEventArgs()
        {
        }

        public FunctionEventArgs(Function function)
        {
            Function = function;
        }

        public FunctionEventArgs(Function function, object result)
            : this(function)
        {
            Result = result;
        }

        public FunctionEventArgs(Function function, Exception exception)
            : this(function)
        {
            Exception = exception;
        }

        public FunctionEventArgs(Function function, bool isCanceled)
            : this(function)
        {
            IsCanceled = isCanceled;
        }

        public Function Function { get; private set; }

        /// <summary>
        /// The entry or entries created or changed by the function.
        /// </summary>
        public object Result { get; private set; }

        public Exception Exception { get; private set; }

        public bool IsCanceled { get; private set; }
    }
}
