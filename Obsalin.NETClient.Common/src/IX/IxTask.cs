namespace Obsalin.NETClient.Common.IX
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Turns a callback-style server result into an awaitable task that gives up after a timeout in
    /// milliseconds. The default is 30000, and -1 waits without limit, as Task.Delay allows.
    /// SetAsyncResult completes the task from the callback, and GetResult returns whichever
    /// finishes first.
    /// </summary>
    public class IxTask<T>
    {
        private readonly int _timeout;

        public IxTask() : this(30000)
        {
        }

        private readonly TaskCompletionSource<T> _tcs = new TaskCompletionSource<T>();

        public IxTask(int timeout)
        {
            if (timeout < -1)
            {
                throw new ArgumentOutOfRangeException(nameof(timeout));
            }

            this._timeout = timeout;
        }

        public async Task<T> GetResult(CancellationToken token = default(CancellationToken))
        {
            // Cancelling the token cancels only the delay, which then wins the race and is
            // reported as TaskCanceledException.
            Task completed = await Task.WhenAny(_tcs.Task, Task.Delay(_timeout, token)).ConfigureAwait(false);
            if (completed == this._tcs.Task)
            {
                return await this._tcs.Task;
            }

            if (completed.IsCanceled)
            {
                throw new TaskCanceledException();
            }

            throw new TimeoutException();
        }

        /// <summary>
        /// Only the first call has an effect, because TrySet leaves an already completed task
        /// unchanged; a non-null exception takes precedence over the result.
        /// </summary>
        public void SetAsyncResult(T result, Exception e)
        {
            if (e != null)
            {
                this._tcs.TrySetException(e);
                return;
            }
            this._tcs.TrySetResult(result);
        }
    }
}
