using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.Common.Collections;
using Obsalin.NETClient.Common.Extensions;

namespace Obsalin.NETClient.Common.Async
{
	/// <summary>
	/// Base class for awaitable objects that produce a result.
	/// </summary>
	/// <typeparam name="TOutput">Type of the awaitable result.</typeparam>
	public abstract class AwaitableResult<TOutput>
	{
		/// <summary>
		/// This method provides blocking access to the awaitables result. It should only be used in unavoidable cases!
		/// Use as sparingly as possible; it is no replacement for await!
		/// In specific, do not call it from more then one thread at the same time, and keep it out of synchronization contexts.
		/// </summary>
		public TOutput Result
		{
			get
			{
				_awaiter.Wait( -1, default(CancellationToken) );
				return _awaiter.GetResult();
			}
		}
		
		/// <summary>
		/// Gets the awaiter that can be used by the compiler to implement asynchronous continuation.
		/// </summary>
		/// <returns> An awaiter that can be used by the C# "await" operator to implement continuation. </returns>
		public SimpleAwaiter<TOutput> GetAwaiter ()
		{
			return _awaiter;
		}

		/// <summary>
		/// This method provides a way to wait for an awaitables result using a timeout.
		/// Use as sparingly as possible; it is no replacement for await!
		/// </summary>
		/// <param name="result">The output variable for this awaitable's result. Cannot be used with "await ... </param>
		/// <param name="milliseconds">Time in milliseconds to wait, or <c>0</c> to test the state and return immediately, or <c>-1</c> to wait indefinitely.</param>
		/// <param name="token">Signals Cancel() on this token if it becomes set while waiting for the event. If this event is already set when calling this method, the calling thread does not block and this method returns true.</param>
		/// <returns><c>true</c> if the awaitable completed execution during this call; otherwise false.</returns>
		public bool TryGetResult ( out TOutput result, int milliseconds, CancellationToken token = default(CancellationToken) )
		{
			if ( _awaiter.Wait( milliseconds, token ) )
			{
				result = _awaiter.GetResult();
				return true;
			}

			result = default(TOutput);
			return false;
		}

		protected void NotifyCompletion ( Result<TOutput> output )
		{
			_awaiter.NotifyCompletion( output );
		}

		// awaiter to be passed on when awaiting this function call; this is the object that recieves the actual completion notification.
		[ NotNull ]
		private readonly SimpleAwaiter<TOutput> _awaiter = new SimpleAwaiter<TOutput> ();
	}

	/// <summary>
	/// Base class for awaitable void procedures.
	/// </summary>
	public class AwaitableResult : AwaitableResult<object>
	{
		// need to hide this to avoid confusion with void procedures
		// ReSharper disable once UnusedMember.Local
		private new object Result
		{
			get { return null; }
		}

		public void NotifyCompletion ()
		{
			NotifyCompletion( new Result<object> ( null, null ));
		}
	}

	/// <summary>
	/// Simple struct to represent the result of a function, or an exception in a way that allows delayed or exceptionless signaling of exceptions.
	/// When you pass it as a function's return value, and that return value is a valid type to be stored in a call stack, it will allow that the function
	/// is called asynchronously, with the exception being thrown only when the result is observed.
	/// </summary>
	/// <typeparam name="TOutput">Type of the (expected) result.</typeparam>
	public struct Result<TOutput>
	{
		private readonly ExceptionDispatchInfo _exception;
		private readonly TOutput _result;

		public Result ( TOutput result, ExceptionDispatchInfo exception )
		{
			_result = result;
			_exception = exception;
		}

		/// <summary>
		/// Gets the result of this signal. If an exception has been recorded when constructing this struct, it is thrown here.
		/// </summary>
		/// <value> The value as assigned when constructing, or an exception that has been previously serialized. </value>
		/// <exception cref="Exception">Rethrows the exception passed when constructing this result, if there is one.</exception>
		public TOutput Value
		{
			get
			{
				// the exception dispatch info allows us to capture an exception, the original call stack, and wait with rethrowing it.
				// this allows waiting for results of a function that throws to resolve, calling have saved the result as a member,
				// and rethrowing this exception only when when the value is really used.
				if ( _exception != null )
				{
					_exception.Throw();
				}
				return _result;
			}
		}
	}

	/// <summary>
	/// Min implementation of an awaitable scheme, with thread safety guarantees and the of delaying continuation to later, if awaiting calls happen after result completion.
	/// </summary>
	/// <remarks>
	/// This implementation is based on a <see cref="ManualResetEventSlim"/> to indicate completion, and then allows for
	/// storing a continuation passed on with the awaiter, that will be executed after looking it up on result completion.
	/// It resembles a simplified implementation of Microsofts TPL task continuation structure, without cancellations and other complications.
	/// 
	/// Thread safety guarantees are summarized as follows:
	/// All functions, except <see cref="NotifyCompletion"/> may be called any time before completion, and one call per function at a time for any thread.
	/// Reading <see cref="IsCompleted"/>, or <see cref="Wait(int,CancellationToken)"/>, may be done at any time and any number for as many threads as you want.
	/// <see cref="NotifyCompletion"/> can be called at any time presumably, but only once for each distinctive instance of <see cref="SimpleAwaiter{T}"/>.
	/// </remarks>
	public class SimpleAwaiter<T> : INotifyCompletion
	{
		// the event to prevent the awaiting thread to proceed until the "promise" indeed is completed
		// will only be nulled if a result is provided through notify completed, and only call once!
		[ CanBeNull ]
		private ManualResetEventSlim _completedEvent = new ManualResetEventSlim ();
		private Result<T> _result;
		private int _notified;
		private readonly object _continuationLock = new object ();

		// this event will be listening to when this class is used basically as a completion task
		protected event Action Continuation;

		// DO NOT EVER CALL THESE FUNCTIONS OTHER THAN COMPILER GENERATED WHEN AWAITING THIS TYPE!!!
		// IT MIGHT HAVE UNINTENDED CONSEQUENCES: WE NEED TO CALL THEM IN A VERY SPECIFIC ORDER THESE FUNCTIONS IN SINGLE THREADED ENVIRONMENT
		/// <summary>
		/// Schedules the continuation action that is invoked when the instance completes.
		/// </summary>
		/// <param name="continuation">The action to invoke when the operation completes.</param>
		/// <remarks>
		/// This function is used to provide a continuation to execute once awaitable completion happens.
		/// If completion has already happened, <paramref name="continuation"/> is invoked synchronously.
		/// Otherwise it is combined with any previously stored continuation, and invoked in a later call to <see cref="NotifyCompletion"/>.
		/// A null continuation is ignored.
		/// </remarks>
		public void OnCompleted ( Action continuation )
		{
			// hook task up if there is anything to hook to...
			if ( continuation != null )
			{
				lock ( _continuationLock )
				{
					ManualResetEventSlim copy = _completedEvent;
					// make sure we actually wait for any result; it might be ready already, in which case we call continuation synchronously
					if ( copy != null && !copy.IsSet )
					{
						// attach completion action to run when result becomes availabe
						Continuation += continuation;
						return;
					}
				}
				continuation ();
			}
		}

		/// <summary>
		/// Gets a value indicating whether the instance has completed.
		/// </summary>
		public bool IsCompleted
		{
			get
			{
				var copy = _completedEvent;
				return copy == null || copy.IsSet;
			}
		}

		/// <summary>
		/// Ends the await on the completed instance.
		/// </summary>
		/// <returns> The result of the completed instance. </returns>
		public T GetResult ()
		{
			// wait for an event to become available	
			var completionEvent = _completedEvent;
			if ( completionEvent != null )
			{
				completionEvent.Wait();
			}
			return _result.Value;
		}

		/// <summary>
		/// This method is providing blocking access to the awaitables result, while allowing a timeout to resume execution after.
		/// Handle with care, it does not replace awaiting the awaitable!
		/// </summary>
		/// <param name="milliseconds">Time in milliseconds to wait, or <c>0</c> to test the state and return immediately, or <c>-1</c> to wait indefinitely.</param>
		/// <param name="token">Signals Cancel() on this token if it becomes set while waiting for the event. If this event is already set when calling this method, the calling thread does not block and this method returns true.</param>
		/// <returns><c>true</c> if the awaitable completed execution during this call; otherwise false.</returns>
		public bool Wait ( int milliseconds, CancellationToken token = default(CancellationToken) )
		{
			return _completedEvent?.Wait( milliseconds, token ) ?? true;
		}

		/// <summary>
		/// This method notifies of completion of this awaiter, and will allow to consume it's result.
		/// It may only be called once; a second call throws an <see cref="InvalidOperationException"/>.
		/// </summary>
		/// <param name="output">The result of the completed awaitable operation.</param>
		protected internal void NotifyCompletion ( Result<T> output )
		{
			// sequence is
			// - make sure notification happens only once.
			// - publish value, then mark notification as completed by clearing the event, and release waiters.
			// - run any stored continuation.

			if ( Interlocked.Exchange( ref _notified, 1 ) != 0 )
				throw new InvalidOperationException( "This awaitable has already been completed." );

			_result = output;
			// atomary exhange 
			var localEvent = Interlocked.Exchange( ref _completedEvent, /* exchange against */ null /* use null to mark notification is completed */);
			// unblock existing waiters
			localEvent?.Set ();

			Action continuation;
			lock ( _continuationLock )
			{
				continuation = Continuation;
				Continuation = null;
			}
			continuation?.Invoke();
		}
	}


	/// <summary>
	/// A job queue that allows background jobs to be executed on a newly created worker thread.
	/// </summary>
	public class ContinuousBackgroundWorker<TInput, TOutput>
	{
		[NotNull]
		private readonly Func<TInput,TOutput> _workFunc;
		private Thread _workerThread;
		[NotNull]
		private readonly StableSortedList<Job> _jobQueue = new StableSortedList<Job>( Comparer<Job>.Create( CompareJobs ) );
		[NotNull]
		private readonly AutoResetEvent _workAvailable = new AutoResetEvent( false );
		[NotNull]
		private readonly AutoResetEvent _workerThreadExited = new AutoResetEvent( initialState: true );

		public ContinuousBackgroundWorker ( [NotNull] Func<TInput, TOutput> workFunc )
		{
			if ( workFunc == null )
				throw new ArgumentNullException( "workFunc" );
			_workFunc = workFunc;
		}

		public event EventHandler WorkerInitialized;
		public event EventHandler WorkerShutdown;

		/// <summary>
		/// Gets or sets the wait time after which the worker terminates if no job arrives within the timeout.
		/// </summary>
		/// <value>
		/// The wait time after which the worker terminates if no job arrives within the timeout.
		/// </value>
		public TimeSpan IdleTimeSpan { get; set; }

		private static int CompareJobs ( Job a, Job b )
		{
			return a.Priority.CompareTo( b.Priority );
		}

		public void Queue ( TInput args, int priority, Action<Result<TOutput>> callback )
		{
			// put the work into the queue with a provided priority, which is used for sorting
			Job job = new Job {Priority = priority, Input = args, Continuation = callback};
			EnqueueJob( job );

			// start worker thread if it currently isn't set
			// NOTE: After this call has been completed, the member _workerThread might have been cleared to indicate that the thread has finished. We will set it again if that has happened, and the operation gets queued after the while loop has finished in this thread.
			EnsureWorkerThread ();
		}

		[NotNull]
		public AwaitableResult<TOutput> QueueAsync ( TInput args, int priority )
		{
			var awaitable = new JobAwaitableResult();
			Queue( args, priority, ( Result<TOutput> result ) =>
				                                 {
					                                 // actually notify anyone interested
					                                 awaitable.NotifyCompletion( result );
				                                 }
				              ); // using an anonymous delegate here, this is a no-braker
			return awaitable;
		}

		protected void EnqueueJob ( Job job )
		{
			lock ( _jobQueue )
			{
				_jobQueue.Add( job );
				_workAvailable.Set();
			}
		}

		protected void EnsureWorkerThread ()
		{
			lock ( _jobQueue )
			{
				// start a new worker thread if there is none
				if ( _workerThread != null )
					return;

				_workerThread = new Thread( WorkerThreadMain ) {
				                                                Name = "Worker thread for " + GetType().Name,
				                                                IsBackground = true,
			                                                };

				_workerThread.Start();
			}
		}

		protected bool HasJobs ()
		{
			lock ( _jobQueue )
			{
				return _jobQueue.Count > 0;
			}
		}

		protected virtual void OnWorkerInitialized ()
		{
			// trigger event...
			WorkerInitialized?.Invoke( this, EventArgs.Empty );
		}

		protected virtual void OnWorkerShutdown ()
		{
			// trigger event...
			WorkerShutdown?.Invoke( this, EventArgs.Empty );
		}

		protected bool TryDequeueJob ( out Job job )
		{
			lock ( _jobQueue )
			{
				return _jobQueue.TryPopMax( out job );
			}
		}

		private void WorkerThreadMain ()
		{
			// make sure the thread has finished before it is restarted...
			_workerThreadExited.WaitOne();
			
			// Initialize worker thread...
			try
			{
				OnWorkerInitialized ();
			}
			catch ( Exception exception )
			{
				this.LogError( $"A worker thread could not be initialized.", exception );
				// bailout of this function, signalling that the worker thread has exited, so that callers of this function will be able to start it....
				lock ( _jobQueue )
				{
					_workerThread = null;
					_workerThreadExited.Set();
				}
				return;
			}

			// continous loop for the job...
			while ( true )
			{
				Job job;
				// this job is non-blocking on the job queue, so we try to get a job 
				if ( TryDequeueJob( out job ) )
				{
					// do the work and signal
					Result<TOutput> output;
					try
					{
						var result = _workFunc( job.Input );
						output = new Result<TOutput>( result, null );
					}
					catch ( Exception exception )
					{
						// capture the exception for later; we move the stack this way after this catch handler is resolved
						var exceptionInfo = ExceptionDispatchInfo.Capture( exception );
						// instead have a result and a capture exception
						output = new Result<TOutput> ( default(TOutput), exceptionInfo );
					}
					try
					{
						job.Continuation( output );
					}
					catch ( Exception exception )
					{
						this.LogError( $"A job continuation got an exception.", exception );
					}
				}
				else
				{
					// wait for additional jobs with timeout
					if ( !_workAvailable.WaitOne( IdleTimeSpan ) )
					{
						// check if we have been fired up in the meantime, in the case this job queue empty and we have timed out
						lock ( _jobQueue )
						{
							// abort worker thread if there is no work - need to double check!
							if ( HasJobs() )
								continue;
							_workerThread = null;
						}
						// terminate thread
						break;
					}					
				}
			}

			// cleanup queuing thread...
			try
			{
				OnWorkerShutdown();
			}
			catch ( Exception exception )
			{
				this.LogError( $"A worker thread got an exception during shutdown.", exception );
			}
			// signal to any waiting thread that we have exited this thread.
			_workerThreadExited.Set();			
		}

		protected class JobAwaitableResult : AwaitableResult<TOutput>
		{
			public void NotifyCompletion ( Result<TOutput> result )
			{
				base.NotifyCompletion( result );
			}
		}

		protected struct Job
		{
			public Action<Result<TOutput>> Continuation;
			public TInput Input;
			public int Priority;
		}
	}
}
