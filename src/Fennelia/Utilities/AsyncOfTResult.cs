using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Fennelia.Utilities
{
    /// <summary>
    /// Single-result operation that completes at most once. Callbacks run synchronously on the
    /// thread that calls Complete, in the order they were registered.
    /// </summary>
    public class Async<TResult> : IAsync
    {
        // Stores the completion marker;
        public bool IsCompleted { get; private set; }
        
        /// <summary>
        /// Creates an already completed Async object
        /// </summary>
        /// <param name="synchronousResult">The result of the operation</param>
        public static Async<TResult> MakePrecompleted(TResult synchronousResult)
        {
            var async = new Async<TResult>();
            async.Complete(synchronousResult);
            return async;
        }

        /// <summary>
        /// Holds the default value until Complete runs; Result throws if read before that.
        /// </summary>
        private TResult _result = default(TResult);

        // Stores the callback that will be call upon completion;
        private List<Action<TResult>> _waitCallbacks = new List<Action<TResult>>();

        // Guards the completion marker and the callback list against a Wait and a Complete on two threads;
        private readonly object _lock = new object();

        // The result of the completed operation;
        public TResult Result
        {
            get
            {
                if (!IsCompleted)
                {
                    throw new InvalidOperationException( "The async operation is not completed yet.");
                }
                return _result;
            }
        }

        // Marks the operation as completed, setting its result and calling registered callbacks.
        public Async<TResult> Complete(TResult result)
        {
            List<Action<TResult>> waitCallbacks;
            lock (_lock)
            {
                // Later calls are ignored, so the first result wins and no callback runs twice.
                if (IsCompleted) { return this; }

                _result = result;
                // The flag is set before callbacks run, so a callback that calls Wait is invoked at
                // once and the list being iterated is not appended to.
                IsCompleted = true;

                // The list is dropped on completion. Wait never adds to it again because
                // IsCompleted is already true.
                waitCallbacks = _waitCallbacks;
                _waitCallbacks = null;
            }

            for (var i = 0; i < waitCallbacks.Count; i++)
            {
                waitCallbacks[i].Invoke(_result);
            }

            return this;
        }

        // Stores the callback and calls it if the Async is already completed; or waits for completion;
        public void Wait(Action<TResult> callback)
        {
            lock (_lock)
            {
                if (!IsCompleted)
                {
                    _waitCallbacks.Add(callback);
                    return;
                }
            }
            callback(_result);
        }

        // Allows to define a continuation inmediatly after an operation completion. By using this, chaining operations;
        public Async<TResult> Then(Action<TResult> continuation)
        {
            Async <TResult> newAsync = new Async<TResult>();

            // The continuation runs before newAsync completes, so waiters on newAsync see its side
            // effects. If the continuation throws, newAsync stays incomplete.
            Wait(v =>
            {
                continuation(v);
                newAsync.Complete(v);
            });

            return newAsync;
        }

        public Async<TNewResult> Then<TNewResult>(Func<TResult, TNewResult> continuation)
        {
            Async<TNewResult> newAsync = new Async<TNewResult>();

            Wait(v =>
            {
                TNewResult c = continuation(v);
                newAsync.Complete(c);
            });

            return newAsync;
        }
        
        public Async Then(Func<TResult, Async> continuation)
        {
            Async newAsync = new Async();

            Wait(v =>
            {
                // newAsync completes only when the async returned by the continuation completes,
                // not when this one does.
                continuation(v).Wait(newAsync.Complete);
            });

            return newAsync;
        }

        public Async<TNewResult> Then<TNewResult>(Func<TResult, Async<TNewResult>> continuation)
        {
            Async<TNewResult> newAsync = new Async<TNewResult>();

            Wait(v =>
            {
                continuation(v).Wait(w => { newAsync.Complete(w); });
            });

            return newAsync;
        }
        
        /// <summary>
        /// Polls once per player-loop tick at the given timing. Cancelling the token ends the wait
        /// through UniTask.Yield.
        /// </summary>
        public async UniTask<TResult> ToUniTask(
            PlayerLoopTiming timing = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default)
        {
            while (IsCompleted == false)
            {
                await UniTask.Yield(timing, cancellationToken);
            }

            return Result;
        }
    }
}
