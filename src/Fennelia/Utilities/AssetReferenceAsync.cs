using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Fennelia.Utilities
{
    /// <summary>
    /// Loads and wraps an AssetReferenceT into an Async
    /// </summary>
    internal class AssetReferenceAsync<T> : Async<IRefCountedAsset<T>>
        where T : UnityEngine.Object
    {
        private AsyncOperationHandle<T> _handle;

        public AssetReferenceAsync(AssetReferenceT<T> reference)
        {
			_handle = Addressables.LoadAssetAsync<T>(reference);
			// The handle is kept so that WaitForCompletion can block on this same load.
			_handle.Completed += HandleOnCompleted;
        }

        public void WaitForCompletion()
        {
            _handle.WaitForCompletion();
        }
        private void HandleOnCompleted(AsyncOperationHandle<T> handle)
        {
            handle.Completed -= HandleOnCompleted;

            // A failed load still completes, but with a null result, so waiters must check the
            // result for null. Its handle is released here, since no wrapper takes it over.
            if(handle.Status != AsyncOperationStatus.Succeeded)
            {
                Debug.LogError($"{handle.DebugName} failed. Will complete async with null value.");
                Addressables.Release(handle);
                Complete(null);
                return;
            }

            // The wrapper takes over the handle, and releasing the wrapper releases the loaded
            // asset.
            Complete(new AddressableAsset<T>(handle));
        }
    }
}
