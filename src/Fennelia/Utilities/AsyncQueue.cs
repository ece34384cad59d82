using System;
using System.Collections.Generic;

namespace Fennelia.Utilities
{
	/// <summary>
	/// Create an async queue that will execute asynchronous operations in order.
	/// Ensures that any modifications to the dependent data are performed in the correct order while allowing single threaded async execution
	/// </summary>
	public class AsyncQueue : IDisposable
	{
		/// <summary>
		/// The head entry is the running one. It stays queued until it finishes, so a non-empty
		/// queue means work is in progress.
		/// </summary>
		private Queue<Action> _queue = new Queue<Action>();

		public Async Enqueue(Func<Async> function)
		{
			var returnAsync = new Async();
			EnqueueOrExecute(() =>
				function.Invoke().Wait(() =>
				{
					returnAsync.Complete();
					// The head is removed only after returnAsync's callbacks have run, so anything
					// they enqueue goes behind it instead of starting at once. After Dispose the
					// queue may already be empty.
					_queue.TryDequeue(out _);
					ProcessQueue();
				}));
			return returnAsync;
		}

		public Async<T> Enqueue<T>(Func<Async<T>> function)
		{
			var returnAsync = new Async<T>();
			EnqueueOrExecute(() =>
				function.Invoke().Wait(t =>
				{
					returnAsync.Complete(t);
					_queue.TryDequeue(out _);
					ProcessQueue();
				}));
			return returnAsync;
		}

		public Async Enqueue(Action action)
		{
			var returnAsync = new Async();
			EnqueueOrExecute(() =>
			{
				action.Invoke();
				returnAsync.Complete();
				_queue.TryDequeue(out _);
				ProcessQueue();
			});
			return returnAsync;
		}

		private void EnqueueOrExecute(Action callback)
		{
			// Runs at once only when idle; otherwise the running head starts the next entry when
			// it finishes.
			bool queueWasEmpty = _queue.Count == 0;
			_queue.Enqueue(callback);

			if (queueWasEmpty)
			{
				ProcessQueue();
			}
		}

		private void ProcessQueue()
		{
			if (_queue.Count == 0) { return; }

			_queue.Peek().Invoke();
		}

		public void Dispose()
		{
			// Pending entries are dropped, and their returned asyncs never complete.
			_queue.Clear();
		}
	}
}
