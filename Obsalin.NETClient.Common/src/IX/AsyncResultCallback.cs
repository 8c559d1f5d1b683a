/*
 * Turns a byps callback into a result that can be waited on. setAsyncResult stores either the
 * value or the captured exception in one volatile field and then sets an event. GetResult waits on
 * that event, up to a timeout or forever through Result, and then returns the value or rethrows
 * the error. The caller owns the instance and must dispose it to release the event.
 */
using System;
using System.Threading;
using byps;

namespace Obsalin.NETClient.Common.IX
{
    public class AsyncResultCallback<T> : BAsyncResultIF<T>, IDisposable
    {
        // Using a ManualResetEvent here is not an ideal
        // solution, because ManualResetEvent implements
        // IDisposable. Because that means ownership needs to
        // be managed, the code that uses this
        // AsyncResultCallback is responsible for disposing
        // it - which also means it will have to know what
        // it is waited on/can be disposed.
        private readonly ManualResetEventSlim _hasResult = new ManualResetEventSlim(false);
        /// <summary>
        /// Holds an ExceptionHolder or a ValueHolder, so a null value of T can be told apart from
        /// an error. It is written before the event is set, so a reader released by Wait sees it.
        /// </summary>
        private volatile object result;

        public void setAsyncResult(T obj, Exception e)
        {
            if (e != null)
            {
                result = new ExceptionHolder(e);
            }
            else
            {
                result = new ValueHolder(obj);
            }

            _hasResult.Set();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public T Result
        {
            get { return GetResult(Timeout.InfiniteTimeSpan); }
        }

        public T GetResult(TimeSpan timeout)
        {
            // Wait returns false when the timeout elapses first. A result that arrives later is
            // still stored, and a later call can pick it up because the event stays set.
            if (!_hasResult.Wait(timeout))
            {
                throw new TimeoutException("Timeout reached");
            }

            var current = result;
            if (current is ExceptionHolder holder)
            {
                // Rethrows the original exception and keeps its stack trace. The return below is
                // never reached, because Throw always throws.
                holder.info.Throw();
                return default(T);
            }

            return ((ValueHolder)current).value;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) _hasResult?.Dispose();
        }


        private class ExceptionHolder
        {
            public readonly System.Runtime.ExceptionServices.ExceptionDispatchInfo info;

            public ExceptionHolder(Exception ex)
            {
                info = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex);
            }
        }

        private class ValueHolder
        {
            public readonly T value;

            public ValueHolder(T value)
            {
                this.value = value;
            }
        }
    }
}
