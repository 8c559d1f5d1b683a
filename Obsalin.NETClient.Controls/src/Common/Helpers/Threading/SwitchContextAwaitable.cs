using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Obsalin.NETClient.Controls.Common.Helpers.Threading
{
    /// <summary>
    /// Awaitable that continues the awaiting method on the given synchronization context (no context: continues at once on the current thread).
    /// </summary>
    public struct SwitchContextAwaitable : INotifyCompletion
    {
        private readonly SynchronizationContext _context;

        public SwitchContextAwaitable(SynchronizationContext context)
        {
            _context = context;
        }

        public SwitchContextAwaitable GetAwaiter()
        {
            return this;
        }

        public bool IsCompleted
        {
            get { return _context == null || _context == SynchronizationContext.Current; }
        }

        public void OnCompleted(Action continuation)
        {
            _context.Post(state => ((Action)state)(), continuation);
        }

        public void GetResult()
        {
        }
    }
}
