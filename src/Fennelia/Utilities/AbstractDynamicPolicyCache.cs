/*
 * Caches one value per key, building a missing one on first request with the subclass's Create or
 * CreateAsync and storing it in a locked SimpleCache. The constructor subscribes to each
 * invalidation policy it is given. Keyed policies can drop a single key or the whole cache, while
 * unkeyed ones can only clear everything. Dispose unsubscribes from all of them and empties the
 * cache.
 */
using System;
using System.Collections.Generic;

namespace Fennelia.Utilities
{
  /// <summary>
  /// Values are created lazily by Create or CreateAsync and kept until a policy invalidates them.
  /// </summary>
  public abstract class AbstractDynamicPolicyCache<TKey, TValue> : IDisposable
  {
    /// <summary>
    /// Kept so that Dispose can detach the same handlers the constructor attached.
    /// </summary>
    private List<IInvalidationPolicy<TKey>> KeyPolicies { get; set; } = new();
    private List<IInvalidationPolicy> Policies { get; set; } = new();

    protected SimpleCache<TKey, TValue> Cache = new();

    public virtual int Count => Cache.Count;

    protected abstract TValue Create(TKey key);

    public AbstractDynamicPolicyCache(
      IList<IInvalidationPolicy<TKey>> keyPolicies = null,
      IList<IInvalidationPolicy> policies = null)
    {
      if (keyPolicies != null)
      {
        foreach (var keyPolicy in keyPolicies)
        {
          keyPolicy.Invalidate += HandleInvalidate;
          keyPolicy.InvalidateAll += HandleInvalidateAll;

          KeyPolicies.Add(keyPolicy);
        }
      }

      if (policies != null)
      {
        foreach (var anyKeyPolicy in policies)
        {
          // Unkeyed policies can only clear the whole cache, so only InvalidateAll is hooked.
          anyKeyPolicy.InvalidateAll += HandleInvalidateAll;
          Policies.Add(anyKeyPolicy);
        }
      }
    }

    private void HandleInvalidate(TKey key)
    {
      Clear(key);
    }

    private void HandleInvalidateAll()
    {
      Clear();
    }

    public virtual TValue Get(TKey key)
    {
      if (Cache.TryGetFromCache(key, out var data))
      { return data; }

      // On a miss the value is built outside the cache lock and then stored. Later calls for the
      // key return it until a policy or Clear removes it.
      data = Create(key);
      Cache.Add(key, data);
      return data;
    }

    public virtual Async<TValue> GetAsync(TKey key)
    {
      if (Cache.TryGetFromCache(key, out var data))
      { return Async<TValue>.MakePrecompleted(data); }

      // The returned Async completes only after the continuation has stored the value, so a waiter
      // that then calls Get finds it cached.
      return CreateAsync(key).Then(data => { Cache.Add(key, data); });
    }

    public virtual void Clear(TKey key)
    {
      Cache.Clear(key);
    }

    public virtual void Clear()
    {
      Cache.Clear();
    }

    /// <summary>
    /// Subclasses that call GetAsync must override this, because the base throws.
    /// </summary>
    protected virtual Async<TValue> CreateAsync(TKey key)
    {
      throw new NotImplementedException("No override supplied for async calculation");
    }

    public void Dispose()
    {
      foreach (var keyPolicy in KeyPolicies)
      {
        keyPolicy.Invalidate -= HandleInvalidate;
        keyPolicy.InvalidateAll -= HandleInvalidateAll;
      }

      foreach (var anyKeyPolicy in Policies)
      {
        anyKeyPolicy.InvalidateAll -= HandleInvalidateAll;
      }

      Policies.Clear();
      KeyPolicies.Clear();
      Clear();

      // Nulling the fields makes any use of the instance after Dispose fail instead of reading
      // stale state.
      Policies = null;
      KeyPolicies = null;
      Cache = null;
    }
  }
}
