/*
 * Implements a callback-based completion object: an Async starts pending, Complete marks it done
 * once and runs the queued callbacks, and Wait either queues a callback or runs it at once. Static
 * helpers create these objects from Addressables handles, asset references and UniTask tasks. The
 * Then overloads chain them through proxies, WaitMultiple and Group combine several, and ToUniTask
 * converts back by polling.
 */
using UnityEngine.AddressableAssets;
using System;
using UnityEngine.ResourceManagement.AsyncOperations;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using System.Threading;

namespace Fennelia.Utilities {
    public class Async : IAsync {
        private bool _completed;
        /// <summary>
        /// Holds callbacks queued before completion. Complete sets it to null, so it is only used
        /// under _lock while _completed is false.
        /// </summary>
        private List<Action> _waitCallbacks = new List<Action>();
        private readonly object _lock = new object(); // a Wait and a Complete may run on two threads

        /// <summary>
        /// A null reference or an invalid runtime key yields a completed result holding null. With
        /// immediate set, the call blocks on WaitForCompletion before returning.
        /// </summary>
        public static Async<IRefCountedAsset<T>> LoadAssetReference<T>(AssetReferenceT<T> reference, bool immediate = false) where T : UnityEngine.Object {
            if (reference == null || !reference.RuntimeKeyIsValid()) {
                return MakePrecompleted(default(IRefCountedAsset<T>));
            }

            var operation = new AssetReferenceAsync<T>(reference);
            if (immediate) {
                operation.WaitForCompletion();
            }

            return operation;
        }

        public static Async WaitForHandle(AsyncOperationHandle handle) {
            // An invalid or already finished handle gives an object that is complete at once,
            // without subscribing to Completed.
            if (!handle.IsValid() || handle.IsDone) {
                return MakePrecompleted();
            }

            var asyncObject = new Async();
            handle.Completed += _ => { asyncObject.Complete(); };
            return asyncObject;
        }

        public static Async MakePrecompleted() {
            var asyncObject = new Async();
            asyncObject.Complete();
            return asyncObject;
        }

        public static Async<T> MakePrecompleted<T>(T result) => Async<T>.MakePrecompleted(result);

        public bool IsCompleted { get => _completed; }

        /// <summary>
        /// Runs at most once. The list is taken under the lock but invoked after the lock is
        /// released, on the thread that calls Complete, so slow callbacks do not block Wait on
        /// other threads.
        /// </summary>
        public void Complete() {
            List<Action> waitCallbacks;
            lock (_lock) {
                if (_completed) {
                    return; //early out if already completed
                }

                _completed = true;
                // The list is released on completion. This is safe because Wait never adds to it
                // once _completed is true.
                waitCallbacks = _waitCallbacks;
                _waitCallbacks = null;
            }

            for (var i = 0; i < waitCallbacks.Count; i++) {
                waitCallbacks[i]();
            }
        }

        /// <summary>
        /// Checking and adding under one lock means each callback is either taken by Complete or,
        /// once complete, run right away on the caller's thread.
        /// </summary>
        public void Wait(Action callback) {
            lock (_lock) {
                if (!_completed) {
                    _waitCallbacks.Add(callback);
                    return;
                }
            }

            callback();
        }

        /// <summary>
        /// Each Then returns a proxy that completes only after the continuation has run, so chained
        /// steps keep their order.
        /// </summary>
        public Async Then(Action continuation) {
            var proxy = new Async();
            Wait(delegate {
                continuation();
                proxy.Complete();
            });

            return proxy;
        }

        public Async<TNewResult> Then<TNewResult>(Func<TNewResult> continuation) {
            var proxy = new Async<TNewResult>();
            Wait(delegate {
                proxy.Complete(continuation());
            });

            return proxy;
        }

        public Async Then(Func<Async> continuation) {
            var proxy = new Async();
            Wait(delegate {
                // The proxy waits for the Async that the continuation returns, not only for the
                // call itself.
                continuation().Wait(proxy.Complete);
            });

            return proxy;
        }

        public Async<TNewResult> Then<TNewResult>(Func<Async<TNewResult>> continuation) {
            var proxy = new Async<TNewResult>();
            Wait(delegate {
                continuation().Wait(v => proxy.Complete(v));
            });

            return proxy;
        }

        public static void WaitMultiple(IEnumerable<Async> asyncs, Action callback) {
            Group(asyncs).Wait(callback);
        }

        public static Async Group(IEnumerable<Async> asyncs) {
            return new AsyncGroupProxy(asyncs);
        }

        public static void WaitMultiple<T>(IEnumerable<Async<T>> asyncs, Action<List<T>> callback) {
            WaitMultiple(asyncs, callback, new List<T>());
        }

        /// <summary>
        /// Walks the items in order and collects the results of completed ones. At the first
        /// pending item it waits and returns, and that wait reruns the walk on the items left.
        /// Example: with A done, B pending and C done, it adds a, waits on B, then reruns on [B, C]
        /// and passes [a, b, c]. No items means an immediate call with an empty list.
        /// </summary>
        private static void WaitMultiple<T>(IEnumerable<Async<T>> asyncs, Action<List<T>> callback, List<T> results) {
            List<Async<T>> asyncsLeft = new List<Async<T>>(asyncs);
            foreach (Async<T> asyncObject in asyncs) {
                if (!asyncObject.IsCompleted) {
                    // The result argument is unused; the rerun reads Result instead.
                    asyncObject.Wait(delegate (T result) {
                        WaitMultiple(asyncsLeft, callback, results);
                    });

                    return;
                }

                results.Add(asyncObject.Result);
                asyncsLeft.Remove(asyncObject);
            }

            callback(results);
        }

        /// <summary>
        /// Polls IsCompleted at the given loop timing rather than using Wait. An object that is
        /// already completed returns without yielding.
        /// </summary>
        public async UniTask ToUniTask(PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default) {
            while (!IsCompleted) {
                await UniTask.Yield(timing, cancellationToken);
            }
        }

        internal static async UniTask CompleteAfterTask(UniTask task, Async asyncObject, TaskExceptionHandler exceptionHandler) {
            try {
                await task;
                asyncObject.Complete();
            } catch (Exception ex) {
                bool squelchException = false;
                // On failure this Async stays pending. The handler gets it and may complete it,
                // and setting squelchException stops the rethrow into Forget.
                exceptionHandler?.Invoke(asyncObject, ex, out squelchException);
                if (!squelchException) {
                    throw;
                }
            }
        }

        public static Async FromUniTask(UniTask task, TaskExceptionHandler exceptionHandler = null) {
            var asyncObject = new Async();
            CompleteAfterTask(task, asyncObject, exceptionHandler).Forget();
            return asyncObject;
        }

        internal static async UniTask CompleteAfterTypedTask<T>(UniTask<T> task, Async<T> asyncObject, TypedTaskExceptionHandler<T> exceptionHandler) {
            try {
                var result = await task;
                asyncObject.Complete(result);
            } catch (Exception ex) {
                bool squelchException = false;
                exceptionHandler?.Invoke(asyncObject, ex, out squelchException);
                if (!squelchException) {
                    throw;
                }
            }
        }

        public static Async<T> FromUniTask<T>(UniTask<T> task, TypedTaskExceptionHandler<T> exceptionHandler = null) {
            var asyncObject = new Async<T>();
            CompleteAfterTypedTask(task, asyncObject, exceptionHandler).Forget();
            return asyncObject;
        }

        /// <summary>
        /// Exceptions from the factory or its task leave the Async pending and go to Forget.
        /// </summary>
        internal static async UniTask CompleteAfterTaskFactory(Func<UniTask> task, Async asyncObject) {
            await task.Invoke();
            asyncObject.Complete();
        }

        public static Async FromUniTask(Func<UniTask> task) {
            var asyncObject = new Async();
            CompleteAfterTaskFactory(task, asyncObject).Forget();
            return asyncObject;
        }

        internal static async UniTask CompleteAfterTypedTaskFactory<T>(Func<UniTask<T>> task, Async<T> asyncObject) {
            var result = await task.Invoke();
            asyncObject.Complete(result);
        }

        public static Async<T> FromUniTask<T>(Func<UniTask<T>> task) {
            var asyncObject = new Async<T>();
            CompleteAfterTypedTaskFactory(task, asyncObject).Forget();
            return asyncObject;
        }

        public delegate void TaskExceptionHandler(Async async, System.Exception exception, out bool squelchException);

        public delegate void TypedTaskExceptionHandler<T>(Async<T> async, System.Exception exception, out bool squelchException);
    }
}
