/*
 * Holds the loaded result of an Addressables load handle and gives the handle back to Addressables
 * on Release.
 */
using System;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Fennelia.Utilities
{
    /// <summary>
    /// An AssetReference that tracks an AsyncOperation instantiated internally by Addressables.
    /// </summary>
    internal class AddressableAsset <T> : IRefCountedAsset<T>
        where T : UnityEngine.Object
    {
        public T Value { get; private set; }
        private readonly AsyncOperationHandle<T> _handle;

        public AddressableAsset(AsyncOperationHandle<T> handle)
        {
            // A handle without a result is rejected, so Value starts non-null.
            if (handle.Result == null)
            { throw new ArgumentNullException(nameof(handle)); }

            Value = handle.Result;
            _handle = handle;
        }

        public void Release()
        {
            // Value is nulled after the first release, so repeated calls do not release the handle
            // twice.
            if(Value == null) return;
            
            Addressables.Release(_handle);
            Value = null;
        }
    }
}
