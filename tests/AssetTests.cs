/*
 * Tests asset loading and releasing through the Addressables stub. Each load test first puts a
 * fresh asset into the shared static catalog under a new GUID with CatalogAsset, loads it through
 * Async.LoadAssetReference or Addressables.LoadAssetAsync, and checks the result by reference with
 * Assert.Same. Loads with immediate: true must already be finished when the call returns, and the
 * others are awaited through ToUniTask. The last test checks how WeakAssetReference and
 * UnityObjectReference release what they hold, and that both constructors reject null.
 */
using System;
using System.Threading.Tasks;
using Fennelia.Utilities;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

public class AssetTests
{
    private class TestAsset : UnityEngine.Object { }

    /// <summary>
    /// The host's content: an asset put into the Addressables catalog under a new GUID.
    /// </summary>
    private static (TestAsset asset, AssetReferenceT<TestAsset> reference) CatalogAsset()
    {
        var asset = new TestAsset();
        // A new GUID on each call keeps the tests apart, because the catalog is static. The "N"
        // format gives 32 hex digits with no hyphens, which Guid.TryParse still accepts, so
        // RuntimeKeyIsValid holds.
        var guid = Guid.NewGuid().ToString("N");
        Addressables.AddToCatalog(guid, asset);
        return (asset, new AssetReferenceT<TestAsset>(guid));
    }

    [Fact]
    public void J18_AnImmediateLoadCompletesOnReturnAndReleasesItsHandleOnce()
    {
        var (asset, reference) = CatalogAsset();

        var loading = Async.LoadAssetReference(reference, immediate: true);

        // The load must have finished before the call returned, so no await is needed.
        Assert.True(loading.IsCompleted);
        var loaded = loading.Result;
        Assert.Same(asset, loaded.Value);
        // The first Release gives the handle back and clears Value. The second call below must
        // then do nothing, because the stub's Addressables.Release throws on a handle that has
        // already been released.
        loaded.Release();
        Assert.Null(loaded.Value);
        // Releasing the handle a second time would throw.
        loaded.Release();
    }

    [Fact]
    public async Task J18_ALoadCompletesLaterWithTheAsset()
    {
        var (asset, reference) = CatalogAsset();

        // Without immediate, the stub finishes the load on a thread-pool task, so the test awaits
        // it.
        var loaded = await Async.LoadAssetReference(reference).ToUniTask();

        Assert.Same(asset, loaded.Value);
    }

    [Fact]
    public void J18_NullInvalidAndUnknownReferencesGiveNull()
    {
        // A null reference and a key that fails Guid.TryParse must both give a null Result.
        Assert.Null(Async.LoadAssetReference<TestAsset>(null).Result);
        Assert.Null(Async.LoadAssetReference(new AssetReferenceT<TestAsset>("not a guid")).Result);

        // The default "D" format also passes Guid.TryParse, so this key is valid but absent from
        // the catalog. The load fails, and the captured error output must name the key.
        var unknown = Guid.NewGuid().ToString();
        var (_, error) = ConsoleCapture.Run(() =>
        {
            var loading = Async.LoadAssetReference(new AssetReferenceT<TestAsset>(unknown), immediate: true);
            Assert.True(loading.IsCompleted);
            Assert.Null(loading.Result);
        });
        Assert.Contains(unknown, error);
    }

    [Fact]
    public async Task J18_WaitForHandleCompletesWhenTheHandleIsDoneOrInvalid()
    {
        var (asset, reference) = CatalogAsset();
        var handle = Addressables.LoadAssetAsync<TestAsset>(reference);

        await Async.WaitForHandle(handle).ToUniTask();

        Assert.Same(asset, handle.Result);
        Assert.True(Async.WaitForHandle(handle).IsCompleted);
        Addressables.Release(handle);
        // A released handle and a default handle with no operation are both invalid, and
        // WaitForHandle must still be finished at once for each.
        Assert.True(Async.WaitForHandle(handle).IsCompleted);
        Assert.True(Async.WaitForHandle(default).IsCompleted);
    }

    [Fact]
    public void J19_ReleaseDropsOrDestroysTheReference()
    {
        // Releasing drops the held value, so Value is null afterwards.
        var weak = new WeakAssetReference<string>("asset");
        weak.Release();
        Assert.Null(weak.Value);

        var owned = new GameObject("owned");
        var ownedReference = new UnityObjectReference<GameObject>(owned);
        ownedReference.Release();
        // Release destroys the object, so the engine-style == null comparison holds, and Value is
        // cleared.
        Assert.True(owned == null);
        Assert.Null(ownedReference.Value);

        // An object destroyed elsewhere is skipped, and the reference keeps it.
        var destroyed = new GameObject("destroyed");
        var destroyedReference = new UnityObjectReference<GameObject>(destroyed);
        UnityEngine.Object.Destroy(destroyed);
        destroyedReference.Release();
        Assert.Same(destroyed, destroyedReference.Value);

        Assert.Throws<ArgumentNullException>(() => new WeakAssetReference<string>(null));
        // After Destroy, the object compares equal to null, so the constructor must reject it just
        // as it rejects a real null.
        Assert.Throws<ArgumentNullException>(() => new UnityObjectReference<GameObject>(destroyed));
    }
}
