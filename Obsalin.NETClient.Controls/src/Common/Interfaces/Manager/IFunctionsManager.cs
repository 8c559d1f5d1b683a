/*
 * Declares a disposable manager over a read-only observable collection of Function objects.
 * Functions can be looked up by type, by GUID string, or by a Functions value with an optional
 * custom GUID. Events fire around function execution and when the collection changes, and a
 * settable flag goes with a method that begins can-execute validation.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Events;
using System;
using Obsalin.NETClient.Controls.Common.Functions;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Manager
{
    public interface IFunctionsManager : IDisposable
    {
        event EventHandler<FunctionEventArgs> FunctionExecuting;

        event EventHandler<FunctionEventArgs> FunctionExecuted;

        event EventHandler<NotifyCollectionChangedEventArgs> FunctionsCollectionChanged;

        bool IsDisposed { get; }

        ReadOnlyObservableCollection<Function> Functions { get; }
        /// <summary>
        /// Settable, unlike Functions, which callers can only observe and never modify through the
        /// read-only collection.
        /// </summary>
        bool FunctionsCanExecuteValidationEnabled { get; set; }

        /// <summary>
        /// The constraint limits T to Function or its subclasses, so the result can be used as the
        /// requested subtype without a cast.
        /// </summary>
        T GetFunction<T>() where T : Function;

        Function GetFunction(string functionGUID);

        /// <summary>
        /// The parameter type is fully qualified because the imported Controls.Common.Functions
        /// namespace would otherwise clash with the name. customFunctionGUID defaults to null, so
        /// callers may omit it.
        /// </summary>
        Function GetFunction(Obsalin.NETClient.Common.Helpers.Functions function, string customFunctionGUID = null);

        void BeginValidateCanExecuteOfFunctions();
    }
}
