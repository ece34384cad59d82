// Stand-in for the engine's asset loading (UnityEngine.AddressableAssets and
// UnityEngine.ResourceManagement.AsyncOperations): a plain replacement with only the members that src/
// calls. Its catalog holds what the host puts into it with AddToCatalog; loads complete later, on
// another thread, as the engine's do on a later frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public class AssetReference
    {
        public AssetReference(string guid)
        {
            RuntimeKey = guid;
        }

        public object RuntimeKey { get; }

        public bool RuntimeKeyIsValid() => Guid.TryParse(RuntimeKey as string, out _);
    }

    public class AssetReferenceT<T> : AssetReference where T : Object
    {
        public AssetReferenceT(string guid) : base(guid) { }
    }

    public static class Addressables
    {
        private static readonly ConcurrentDictionary<object, object> Catalog = new ConcurrentDictionary<object, object>();

        /// <summary>
        /// The host's content: puts an asset into the catalog under a key.
        /// </summary>
        public static void AddToCatalog(object key, Object asset) => Catalog[key] = asset;

        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object key)
        {
            if (key is AssetReference reference) { key = reference.RuntimeKey; }

            var operation = new AsyncOperation($"LoadAssetAsync({key})");
            // A key missing from the catalog finishes here with a null result, Failed status and
            // no log entry, whereas Addressables fails a load of an unknown key with an
            // InvalidKeyException as the operation's error.
            Task.Run(() => operation.Finish(Catalog.TryGetValue(key, out var asset) && asset is T ? asset : null));
            return new AsyncOperationHandle<T>(operation);
        }

        /// <summary>
        /// Releasing a handle that is no longer valid throws, as in the engine.
        /// </summary>
        public static void Release<T>(AsyncOperationHandle<T> handle) => Release((AsyncOperationHandle)handle);

        public static void Release(AsyncOperationHandle handle)
        {
            if (!handle.IsValid()) { throw new InvalidOperationException("Attempting to release an invalid operation handle."); }

            handle.Operation.Released = true;
        }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed,
    }

    /// <summary>
    /// The state that a typed handle and its untyped form share.
    /// </summary>
    internal class AsyncOperation
    {
        private readonly object _lock = new object();
        private readonly ManualResetEventSlim _handlersRan = new ManualResetEventSlim();
        private List<(Delegate key, Action run)> _completed = new List<(Delegate, Action)>();

        public AsyncOperation(string debugName)
        {
            DebugName = debugName;
        }

        public string DebugName { get; }
        public object Result { get; private set; }
        public AsyncOperationStatus Status { get; private set; }
        public bool IsDone { get; private set; }
        public bool Released { get; set; }

        public void Finish(object result)
        {
            List<(Delegate key, Action run)> handlers;
            lock (_lock)
            {
                Result = result;
                Status = result != null ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
                IsDone = true;
                handlers = _completed;
                _completed = null;
            }

            // Completed handlers run here on the thread-pool thread that finishes the load,
            // whereas Addressables calls them on the main thread.
            foreach (var handler in handlers) { handler.run(); }
            _handlersRan.Set();
        }

        /// <summary>
        /// A handler added after completion runs at once.
        /// </summary>
        public void AddCompleted(Delegate key, Action run)
        {
            lock (_lock)
            {
                if (!IsDone)
                {
                    _completed.Add((key, run));
                    return;
                }
            }
            run();
        }

        public void RemoveCompleted(Delegate key)
        {
            lock (_lock)
            {
                var index = _completed?.FindIndex(handler => handler.key == key) ?? -1;
                if (index >= 0) { _completed.RemoveAt(index); }
            }
        }

        public void WaitForCompletion() => _handlersRan.Wait();
    }

    public struct AsyncOperationHandle<T>
    {
        internal readonly AsyncOperation Operation;

        internal AsyncOperationHandle(AsyncOperation operation)
        {
            Operation = operation;
        }

        /// <summary>
        /// Result and Status still read the operation after the handle is released, whereas
        /// Addressables throws when an invalid handle's members are read.
        /// </summary>
        public T Result => (T)Operation.Result;
        public AsyncOperationStatus Status => Operation.Status;
        public string DebugName => Operation.DebugName;

        public event Action<AsyncOperationHandle<T>> Completed
        {
            add
            {
                var handle = this;
                Operation.AddCompleted(value, () => value(handle));
            }
            remove => Operation.RemoveCompleted(value);
        }

        /// <summary>
        /// Returns once the load has finished and its Completed handlers have run.
        /// </summary>
        public T WaitForCompletion()
        {
            Operation.WaitForCompletion();
            return Result;
        }

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<T> handle) => new AsyncOperationHandle(handle.Operation);
    }

    public struct AsyncOperationHandle
    {
        internal readonly AsyncOperation Operation;

        internal AsyncOperationHandle(AsyncOperation operation)
        {
            Operation = operation;
        }

        public bool IsValid() => Operation != null && !Operation.Released;
        public bool IsDone => Operation.IsDone;

        public event Action<AsyncOperationHandle> Completed
        {
            add
            {
                var handle = this;
                Operation.AddCompleted(value, () => value(handle));
            }
            remove => Operation.RemoveCompleted(value);
        }
    }
}
