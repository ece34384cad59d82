/*
 * Exercises AbstractDynamicPolicyCache through a subclass that maps each string key to its length
 * and records every key passed to Create or CreateAsync, so tests can count how often a value was
 * built. A policy class raises the cache's invalidation events on demand: policies given in the
 * first constructor list can clear one key or all, while the second test shows that a policy given
 * in the second list only takes effect through ClearAll. Count and the Created list together show
 * whether an entry was served from the store or rebuilt.
 */
using System;
using System.Collections.Generic;
using Fennelia.Utilities;
using Xunit;

public class CacheTests
{
    /// <summary>
    /// A caller's policy: it can clear one key or all of them.
    /// </summary>
    private class KeyPolicy : IInvalidationPolicy<string>
    {
        public event Action InvalidateAll;
        public event Action<string> Invalidate;

        /// <summary>
        /// The null-conditional raise does nothing when no handler is attached, as after the cache
        /// detaches on Dispose.
        /// </summary>
        public void ClearKey(string key) => Invalidate?.Invoke(key);
        public void ClearAll() => InvalidateAll?.Invoke();
    }

    /// <summary>
    /// A caller's cache of string lengths that records each key it is asked to create.
    /// </summary>
    private class LengthCache : AbstractDynamicPolicyCache<string, int>
    {
        public readonly List<string> Created = new List<string>();
        /// <summary>
        /// Holds the Async returned by the latest CreateAsync so a test can complete it by hand.
        /// </summary>
        public Async<int> Pending;

        /// <summary>
        /// Both policy lists are optional; tests pass only the one they exercise.
        /// </summary>
        public LengthCache(IList<IInvalidationPolicy<string>> keyPolicies = null, IList<IInvalidationPolicy> policies = null)
            : base(keyPolicies, policies)
        {
        }

        protected override int Create(string key)
        {
            Created.Add(key);
            return key.Length;
        }

        protected override Async<int> CreateAsync(string key)
        {
            Created.Add(key);
            return Pending = new Async<int>();
        }
    }

    [Fact]
    public void J13_ValuesAreCreatedOncePerKeyUntilAPolicyClearsThem()
    {
        var keyPolicy = new KeyPolicy();
        var cache = new LengthCache(new[] { keyPolicy });

        // The second Get of "abc" is served from the store, so Created holds each key once: abc,
        // de.
        Assert.Equal(3, cache.Get("abc"));
        Assert.Equal(3, cache.Get("abc"));
        Assert.Equal(2, cache.Get("de"));
        Assert.Equal(new[] { "abc", "de" }, cache.Created);

        // Clearing one key leaves the other entry, and the next Get of "abc" creates it again,
        // making three creations.
        keyPolicy.ClearKey("abc");
        Assert.Equal(1, cache.Count);
        cache.Get("abc");
        Assert.Equal(3, cache.Created.Count);

        keyPolicy.ClearAll();
        Assert.Equal(0, cache.Count);
    }

    [Fact]
    public void J13_APolicyOfTheSecondListCanOnlyClearAll()
    {
        var policy = new KeyPolicy();
        var cache = new LengthCache(policies: new[] { policy });
        cache.Get("abc");
        cache.Get("de");

        // Through the second list a single-key clear has no effect; both entries remain until
        // ClearAll.
        policy.ClearKey("abc");
        Assert.Equal(2, cache.Count);
        policy.ClearAll();
        Assert.Equal(0, cache.Count);
    }

    [Fact]
    public void J13_GetAsyncCachesTheValueWhenItCompletes()
    {
        var cache = new LengthCache();

        var first = cache.GetAsync("abc");
        // Nothing is stored while the created Async is pending.
        Assert.Equal(0, cache.Count);
        cache.Pending.Complete(3);

        Assert.Equal(3, first.Result);
        Assert.Equal(1, cache.Count);
        // Once stored, GetAsync returns the value without calling CreateAsync again, so Created
        // has a single entry.
        Assert.Equal(3, cache.GetAsync("abc").Result);
        Assert.Single(cache.Created);
    }

    [Fact]
    public void J13_AfterDisposePoliciesNoLongerReachTheCache()
    {
        var keyPolicy = new KeyPolicy();
        var policy = new KeyPolicy();
        var cache = new LengthCache(new[] { keyPolicy }, new[] { policy });
        cache.Get("abc");

        // Dispose has to detach from the policies of both lists.
        cache.Dispose();

        // A disposed cache has no store left, so an event that still reached it would throw.
        keyPolicy.ClearKey("abc");
        keyPolicy.ClearAll();
        policy.ClearAll();
    }
}
