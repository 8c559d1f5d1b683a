using System;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Argument of a function execution that hands a parameter (e.g. a filter adding type or a search scope) to the function.
    /// </summary>
    public class FunctionExecutionEventArgs : EventArgs
    {
        public FunctionExecutionEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        public FunctionExecutionEventArgs(IFunctionExecutionDataProvider functionExecutionDataProvider, object parameter)
            : this(parameter)
        {
            FunctionExecutionDataProvider = functionExecutionDataProvider;
        }

        public IFunctionExecutionDataProvider FunctionExecutionDataProvider { get; private set; }

        public object Parameter { get; private set; }
    }
}
