/*
 * Checks that a ContinuousBackgroundWorker survives an exception thrown by a result callback. The
 * first callback runs exactly once and throws, and a later queued item is still computed (21
 * doubled to 42) and returned within five seconds.
 */
using System;
using System.Threading;
using Obsalin.NETClient.Common.Async;
using Xunit;

namespace Obsalin.Tests.Common
{
    public class AsyncTests
    {
        [Fact]
        public void ThrowingCallbackRunsOnceAndWorkerKeepsServing()
        {
            var worker = new ContinuousBackgroundWorker<int, int>(i => i * 2) { IdleTimeSpan = TimeSpan.FromSeconds(1) };
            int calls = 0;
            var called = new ManualResetEventSlim();

            worker.Queue(1, 0, result =>
            {
                if (Interlocked.Increment(ref calls) == 1)
                {
                    called.Set();
                    throw new InvalidOperationException("callback failed");
                }
            });
            Assert.True(called.Wait(5000));

            Assert.True(worker.QueueAsync(21, 0).TryGetResult(out int answer, 5000));
            Assert.Equal(42, answer);
            Assert.Equal(1, calls);
        }
    }
}
